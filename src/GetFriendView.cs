/*
 * Runs the view shown when a new friend is gained: it plays that friend's animation, types "Class
 * Up !!" one letter at a time, can hide the friend's sprite in the scene, and on close rebuilds
 * friends, items and the tap view before the player's first prize.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetFriendView : MonoBehaviour
{
    public GameManager _GameManager;

    public Image _Image_Frame;
    public Text _Text_Get;
    public Image _Image_Friend;
    public Image _Image_OldFriend;
    public Image _Image_Player;
    public int _Int_GetItemFrame;
    public int _Int_BackFrameRate;
    public int _Int_TextFrameRate;

    public Animator _Animator;

    // 현재 친구 인덱스
    private int _Int_Index;
    
    public void InitWithFriendIndex(int Index)
    {
        gameObject.SetActive(true);

        // Stores the friend's type, not the index, as the key into _Arr_Friends that HideFirend
        // uses; the animation name still uses the raw index.
        _Int_Index = _GameManager._Arr_FriendInfo[Index]._Int_Type;

        _Image_OldFriend.gameObject.SetActive(false);
        _Image_Player.gameObject.SetActive(false);

        _GameManager._TaskControl.Count_FriendBuy();
        _Animator.Play("GetFriend_" + Index);
    }

    public void ShowFriendText()
    {
        _Text_Get.text = string.Empty;
        StartCoroutine(FriendTextAnim());
    }

    IEnumerator FriendTextAnim()
    {
        int frameRate = _Int_TextFrameRate;
        int index = 0;
        char[] charArr = "Class Up !!".ToCharArray();
        string tempText = null;

        while (index < charArr.Length)
        {
            // A letter is added when the countdown drops below 1, so the first shows after
            // _Int_TextFrameRate + 1 frames and each next one after _Int_TextFrameRate frames.
            if(frameRate < 1)
            {
                frameRate = _Int_TextFrameRate;
                tempText += charArr[index];
                _Text_Get.text = tempText;
                index++;
            }
            frameRate--;
            yield return null;
        }
    }

    public void HideFirend()
    {
        _GameManager._Arr_Friends[_Int_Index]._SpriteRenderer.enabled = false;
    }

    public void CloseView()
    {
        _GameManager._SoundControl.PlaySuccessSFX();
        gameObject.SetActive(false);
        _GameManager.InitFriend();
        _GameManager.InitItems();
        _GameManager.InitTapView();

        _GameManager._Player.GetFirstPrize();
    }
}
