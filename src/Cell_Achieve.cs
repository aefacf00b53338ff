/*
 * Sets up one achievement cell from the game manager's item table and chooses one of two looks. If
 * the item is already owned, the cell shows the name with background sprite 1. Otherwise, if the
 * requirement check fails, it shows the requirement text with background sprite 2. The cover
 * object is shown whenever the requirement check fails.
 */
using UnityEngine;
using UnityEngine.UI;


public class Cell_Achieve : Cell
{
    public GameManager _GameManager;

    public Text _Text_Name;
    public Button _Btn_Reward;
    public Text _Text_Requirement;
    public Image _Image_BG;
    public Image _Image_IconBack;
    public Image _Image_Icon;
    public GameObject _Gobj_Cover;

    public Sprite[] _Arr_BGSprite;
    public Sprite[] _Arr_IconBackSprite;

    ItemInfo _Info;

    public override void InitWithIndex(int index)
    {
        // Reads the item one slot past the cell index, so cell 0 shows item 1; the icon back
        // sprite is chosen by that item's required spoon index.
        _Info = _GameManager._Arr_ItemInfo[index+1];
        _Image_IconBack.sprite = _Arr_IconBackSprite[_Info._Int_RequireSpoonIndex];
        Init();
    }

    public void Init()
    {
        _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Name, 6);
        InitButton();
        _Gobj_Cover.SetActive(!CheckRequirement());
    }

    public void InitButton()
    {
        // Ownership is checked first, so an owned item never shows its requirement text even when
        // the requirement check fails.
        if(_GameManager.LoadItem(_Info._Int_Index))
        {
            _Text_Name.gameObject.SetActive(true);
            _Text_Requirement.gameObject.SetActive(false);
            _Image_BG.sprite = _Arr_BGSprite[1];
        }

        else if (!CheckRequirement())
        {
            _Text_Name.gameObject.SetActive(false);
            _Text_Requirement.gameObject.SetActive(true);
            _Image_BG.sprite = _Arr_BGSprite[2];
        }
    }

    public void OnClicked_RewardButton()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
    }



    public bool CheckRequirement()
    {
        return false;
    }
}
