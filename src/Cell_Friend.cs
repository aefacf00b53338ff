/*
 * Drives one friend row in a scrolling list, where the friend has several class tiers in
 * _Arr_FriendInfo and each tier keeps its own saved level. Init works out the current tier and
 * level from saved data and fills the texts. InitButton then picks which of the buy, upgrade or
 * class-up buttons to show and stores that action's price in _Double_Cost. The click handlers and
 * GetIsCanUpgrade all read that stored price, so InitButton must have run since money or level
 * last changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell_Friend : Cell
{
    public GameManager _GameManager;
    public GetFriendView _GetFriendView;
    /// <summary>
    /// Tiers in order; entry 0 is the base tier, and its spoon requirement gates the whole row.
    /// </summary>
    public FriendInfo[] _Arr_FriendInfo;
    public Tap _Tap;

    public Text _Text_Cost;
    public Button _Btn_Buy;
    public Image _Image_BtnBuy;
    public Button _Btn_Upgrade;
    public Image _Image_BtnUpgrade;
    public Button _Btn_ClassUp;
    public Image _Image_BtnClassUp;
    public Text _Text_Name;
    public Text _Text_Income;
    public Text _Text_Level;
    public Text _Text_IncMPS;
    public Image _Imgae_BG;
    public Image _image_Icon;          // 캐릭터 사진
    /// <summary>
    /// One star per tier above the base, so star i-1 stands for tier i; needs at least
    /// _Arr_FriendInfo.Length - 1 entries.
    /// </summary>
    public Image[] _Arr_StarImage;

    public Sprite _Sprite_StartOff;
    public Sprite _Sprite_StartON;
    public Sprite _Sprite_Back;
    public Sprite _Sprite_BackLocked;

    private int _Int_Class;         // 현재 클래스 십의 자리 숫자
    private int _Int_Level;         //현재 레벨 레벨 숫자
    /// <summary>
    /// Price of whatever action the visible button performs; set only in InitButton and spent by
    /// the click handlers.
    /// </summary>
    private double _Double_Cost;
    private FriendInfo _info;

    public override void InitWithIndex(int index)
    {
        // The index is ignored; the row always shows the tiers assigned to this cell.
        Init();
    }

    public void Init()
    {
        // Locked row. _Int_Level is not reset here, so InitButton's first branch shows a disabled
        // buy button priced at whatever level the field still holds.
        if (_GameManager.GetSpoonIndex() < _Arr_FriendInfo[0]._Int_RequirementSpoonIndex)
        {
            _Btn_Buy.gameObject.SetActive(false);
            _Btn_ClassUp.gameObject.SetActive(false);
            _Btn_Upgrade.gameObject.SetActive(false);

            _image_Icon.gameObject.SetActive(false);
            _Imgae_BG.sprite = _Sprite_BackLocked;

            _Text_Level.text = "Lv 0/50";
            _Text_Name.text = _Arr_FriendInfo[0]._Str_Name;
            _Text_Income.text = "0 / s";
            _Text_Cost.gameObject.SetActive(false);
            _info = _Arr_FriendInfo[0];
            InitButton();
            return;
        }

        _Int_Class = 0;
        // The last tier with a saved level above zero becomes the current tier. For example, saved
        // levels 50, 12, 0 give _Int_Class 1, with the first star on and the second off. If no
        // tier has a level, class 0 at level 0 remains.
        for (int i = 0; i < _Arr_FriendInfo.Length; i++)
        {
            if (_GameManager.LoadFriendLevel(_Arr_FriendInfo[i]._Int_Index) > 0)
            {
                _Int_Class = i;
                if (i > 0)
                {
                    _Arr_StarImage[i - 1].sprite = _Sprite_StartON;
                }
            }
            else
            {
                if (i > 0)
                {
                    _Arr_StarImage[i - 1].sprite = _Sprite_StartOff;
                }
            }
        }

        _info = _Arr_FriendInfo[_Int_Class];
        _Int_Level = _GameManager.LoadFriendLevel(_info._Int_Index);

        _image_Icon.gameObject.SetActive(true);
        _image_Icon.sprite = _info._Srite_Basic;
        _Imgae_BG.sprite = _Sprite_Back;

        _Text_Level.text = "Lv " + _Int_Level + "/" + _info._Int_MaxLevel;
        _Text_Name.text = _info._Str_Name;
        _Text_Cost.gameObject.SetActive(true);
        _Text_Income.text = Util.GetMoenyString(_info.GetIncomeWithLevel(_Int_Level)) + "/" +  _info._Double_WorkDuration +"s";
        InitButton();
    }

    public void InitButton()
    {
        double moneyValue = _GameManager.GetMoney();

        // Branch order matters: the spoon lock is checked before the first-purchase case, and the
        // max-level case before the ordinary level-up.
        if (_GameManager.GetSpoonIndex() < _info._Int_RequirementSpoonIndex)
        {
            _Double_Cost = _info.GetCostWithLevel(_Int_Level);

            _Btn_Buy.gameObject.SetActive(true);
            _Btn_Buy.interactable = false;
            _Btn_ClassUp.gameObject.SetActive(false);
            _Btn_Upgrade.gameObject.SetActive(false);
        }
        else if(_info._Int_Class == 0 && _Int_Level == 0)
        {
            _Double_Cost = _info.GetCostWithLevel(_Int_Level);

            _Btn_Buy.gameObject.SetActive(true);
            _Btn_Buy.interactable =  moneyValue >= _Double_Cost;
            SetImageAlpaValue(_Image_BtnBuy, moneyValue >= _Double_Cost);

            _Btn_ClassUp.gameObject.SetActive(false);
            _Btn_Upgrade.gameObject.SetActive(false);
        }
        else if(_Int_Level >= _info._Int_MaxLevel)
        {
            if(_Int_Class < _Arr_FriendInfo.Length -1)
            {
                // Class-up is priced at the next tier's level-0 cost and also needs the spoon
                // index that tier requires.
                _Double_Cost = _Arr_FriendInfo[_Int_Class + 1].GetCostWithLevel(0);

                _Btn_ClassUp.gameObject.SetActive(true);
                _Btn_ClassUp.interactable = (moneyValue >= _Double_Cost) &&
               (_GameManager.GetSpoonIndex() >= _Arr_FriendInfo[_Int_Class+1]._Int_RequirementSpoonIndex);

                _Btn_Buy.gameObject.SetActive(false);
                _Btn_Upgrade.gameObject.SetActive(false);
            }
            else//최고레밸 최상위 클래스
            {
                _Double_Cost = 0.0d;

                _Btn_Buy.gameObject.SetActive(false);
                _Btn_ClassUp.gameObject.SetActive(true);
                _Btn_ClassUp.interactable = false;
                _Btn_Upgrade.gameObject.SetActive(false);
            }
        }
        else
        {//레벨 업
            _Double_Cost = _info.GetCostWithLevel(_Int_Level);

            _Btn_Upgrade.gameObject.SetActive(true);
            _Btn_Upgrade.interactable = moneyValue >= _Double_Cost;

            _Btn_Buy.gameObject.SetActive(false);
            _Btn_ClassUp.gameObject.SetActive(false);
        }

        // MAX is shown only when the current tier is at max level and is the last tier.
        if (_Int_Level >= _info._Int_MaxLevel && _Int_Class >= _Arr_FriendInfo.Length - 1)
        {
            _Text_Cost.text = "MAX";
        }
        else
        {
            _Text_Cost.text = Util.GetMoenyString(_Double_Cost);
        }

        // At max level the row previews the next tier's base income instead of a per-level gain.
        if(_Int_Level >= _info._Int_MaxLevel)
        {
            if(_info._Int_Class < _Arr_FriendInfo.Length - 1)
            {
                _Text_IncMPS.text = Util.GetMoenyString(_Arr_FriendInfo[_info._Int_Class + 1]._Double_BaseMPS) + "/s";
            }
            else
            {
                _Text_IncMPS.text = "MAX";
            }
        }
        else
        {
            // Shows the gain from one more level. For example, MPS 30 at level 4 and 36 at level 5
            // shows "+ 6/s" after Util formatting.
            _Text_IncMPS.text = "+ " + Util.GetMoenyString(_info.GetMPSWithLevl(_Int_Level+1) - _info.GetMPSWithLevl(_Int_Level))+"/s";
        }

        // Every button image is faded by its interactable flag, including hidden buttons, whose
        // flag keeps its last value.
        SetImageAlpaValue(_Image_BtnBuy, _Btn_Buy.interactable);
        SetImageAlpaValue(_Image_BtnClassUp, _Btn_ClassUp.interactable);
        SetImageAlpaValue(_Image_BtnUpgrade, _Btn_Upgrade.interactable);
    }

    public void OnClicked_Upgrade()
    {
        if(_GameManager.SubMoney(_Double_Cost))
        {
            // Level 0 means this is the first purchase: GetFriendView is opened for the friend
            // instead of this row being re-initialised.
            if (_Int_Level == 0)
            {
                _GameManager._SoundControl.PlayButtonSFX_Purchase();
                ++_Int_Level;
                _GameManager.SaveFriendLevel(_info._Int_Index, _Int_Level);
                _GetFriendView.InitWithFriendIndex(_info._Int_Index);
                _GameManager.CheckUpgrade();
            }
            else
            {
                _GameManager._SoundControl.PlayButtonSFX_Purchase();
                ++_Int_Level;
                _GameManager.SaveFriendLevel(_info._Int_Index, _Int_Level);
                _GameManager.InitFriend();
                Init();
                _GameManager.CheckUpgrade();
            }
        }
    }

    public void OnClicked_ClassUp()
    {
        if (_GameManager.SubMoney(_Double_Cost))
        {
            _GameManager._SoundControl.PlayButtonSFX_Purchase();
            // The next tier is saved at level 1. This row is not re-initialised here, but its next
            // Init picks that tier, because its saved level is now above zero.
            _GameManager.SaveFriendLevel(_Arr_FriendInfo[_Int_Class+1]._Int_Index, 1);
            _GetFriendView.InitWithFriendIndex(_Arr_FriendInfo[_Int_Class + 1]._Int_Index);
            _GameManager.CheckUpgrade();
        }
    }

    public override bool GetIsCanUpgrade()
    {
        // Returns false when the current or next tier is spoon-locked, or when the top tier is
        // maxed. Otherwise it compares money with the price InitButton last stored.
        if (_info._Int_RequirementSpoonIndex > _GameManager.GetSpoonIndex())
        {
            return false;
        }
        else if (_Int_Class < _Arr_FriendInfo.Length - 1 && _info._Int_MaxLevel <= _Int_Level
            && _Arr_FriendInfo[_Int_Class + 1]._Int_RequirementSpoonIndex > _GameManager.GetSpoonIndex())
        {
            return false;
        }
        else if (_Int_Class >= _Arr_FriendInfo.Length - 1 && _info._Int_MaxLevel <= _Int_Level)
        {
            return false;
        }

        return _Double_Cost <= _GameManager.GetMoney();
    }

    void SetImageAlpaValue(Image imageComp, bool isInteractable)
    {
        // Active buttons get full opacity and inactive ones 0.3; the other color channels are
        // kept.
        Color alpha = imageComp.color;
        if (isInteractable)
        {
            alpha.a = 1.0f;
        }
        else
        {
            alpha.a = 0.3f;
        }

        imageComp.color = alpha;
    }

    public override int GetTotalCellNum()
    {
        // Fixed row count, independent of _Arr_FriendInfo.
        return 4;
    }
    
}
