/*
 * Sets the three completion badges of the moon section. The lottery badge depends on lottery 27
 * reaching its max level, the item badge on owning every item from 45 down to 0, and the friend
 * badge on friends 12 to 15 all reaching max level. Each badge uses sprite [1] when its condition
 * holds and sprite [0] otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSection : MonoBehaviour
{
    public RectTransform _Rtr;
    public int _Int_TargeIndex;
    public float _Float_SectionHight;
    public GameManager _GameManager;
    public Image _Image_LotteryMax;
    public Image _Image_FriendMax;
    public Image _Image_ItemMax;

    public Sprite[] _Arr_LotterySprite;
    public Sprite[] _Arr_FriendSprite;
    public Sprite[] _Arr_ItemSprite;
    public void Init_MoonSection()
    {
        if(_GameManager.LoadLotteryLevel(27) >= _GameManager._Arr_LotteryInfo[27]._Int_MAXLevel)
        {
            _Image_LotteryMax.sprite = _Arr_LotterySprite[1];
        }
        else
        {
            _Image_LotteryMax.sprite = _Arr_LotterySprite[0];
        }

        bool isMax = true;
        // Stops at the first missing item; items 0 through 45 must all load as owned.
        for(int i = 45; i>=0; i--)
        {
            if(_GameManager.LoadItem(i) == false)
            {
                isMax = false;
                break;
            }
        }
        if (isMax)
        {
            _Image_ItemMax.sprite = _Arr_ItemSprite[1];
        }
        else
        {
            _Image_ItemMax.sprite = _Arr_ItemSprite[0];
        }

        isMax = true;
        // Only friends 12 to 15 are checked; one of them below its max level clears the badge.
        for (int i = 12; i < 16; i++)
        {
            if(_GameManager.LoadFriendLevel(i) < _GameManager._Arr_FriendInfo[i]._Int_MaxLevel)
            {
                isMax = false;
                break;
            }
        }
        if (isMax)
        {
            _Image_FriendMax.sprite = _Arr_FriendSprite[1];
        }
        else
        {
            _Image_FriendMax.sprite = _Arr_FriendSprite[0];
        }
    }
}
