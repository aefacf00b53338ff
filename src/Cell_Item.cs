/*
 * Drives one row of the item shop. InitWithIndex picks the item entry, and Init sets the localised
 * name and lets InitButton choose the owned, locked or purchasable look. Init also shows a cover
 * when requirements fail. Buying opens a popup, and a coroutine waits for the player's choice of
 * money or crystals before rebuilding the row. CheckRequirement decides the locked state and, for
 * one special item, also writes the reason text itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cell_Item : Cell
{
    public GameManager _GameManager;
    public GetItemView _GetItemView;
    public Text _Text_Name;
    public Button _Btn_Buy;
    public Text _Text_Cost;
    public Text _Text_Requirement;
    public Image _Image_BG;
    public Image _Image_IconBack;
    public Image _Image_Item;
    public GameObject _Gobj_Cover;
    public PopUpView_BuyItem _PopUpView;

    public Sprite[] _Arr_BGSprite;
    public Sprite[] _Arr_IconBackSprite;

    private ItemInfo _Info;

    public override void InitWithIndex(int index)
    {
        // Entry 0 is never shown: list index 0 maps to entry 1, which matches GetTotalCellNum
        // returning Length - 1.
        _Info = _GameManager._Arr_ItemInfo[index + 1];
        _Image_Item.sprite = _Info._Sprite_Item;
        _Image_Item.rectTransform.localScale = new Vector3(_Info._Float_IconScale, _Info._Float_IconScale, 1.0f);
        // The background sprite is chosen by the spoon requirement, so _Arr_IconBackSprite needs
        // an entry for every requirement value used.
        _Image_IconBack.sprite = _Arr_IconBackSprite[_Info._Int_RequireSpoonIndex];
        Init();
    }


    public void Init()
    {
        _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Name, 6);
        // The text key is "ITEM_" plus the item index; for example, item 7 reads "ITEM_7".
        _Text_Name.text = _GameManager._LanguageControl.getCurrentLanguageText("ITEM_" + _Info._Int_Index);
        InitButton();
        // The cover follows CheckRequirement alone, regardless of ownership.
        _Gobj_Cover.SetActive(!CheckRequirement());        
    }

    public void InitButton()
    {
        //이미 구매 한 아이템인가
        if (_GameManager.LoadItem(_Info._Int_Index))
        {
            _Text_Cost.gameObject.SetActive(true);
            _Text_Name.gameObject.SetActive(true);
            _Text_Requirement.gameObject.SetActive(false);
            _Image_Item.gameObject.SetActive(true);

            _Text_Cost.text = "Owned";
            _Btn_Buy.interactable = false;
            // Background sprites: 1 means owned, 2 locked, 0 purchasable.
            _Image_BG.sprite = _Arr_BGSprite[1];
        }
        //요구 조건을 만족 하지 못함
        else if(!CheckRequirement())
        {
            _Text_Cost.gameObject.SetActive(false);
            _Text_Name.gameObject.SetActive(false);
            _Text_Requirement.gameObject.SetActive(true);
            _Image_Item.gameObject.SetActive(true);

            _Image_BG.sprite = _Arr_BGSprite[2];

            //요구 차수에 도달했는가
            if (_GameManager.GetSpoonIndex() < _Info._Int_RequireSpoonIndex)
            {
                _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Requirement, 6);
                // Spoon requirements 1 to 6 each map to a fixed requirement-text id; any other
                // value leaves the text unchanged.
                if (_Info._Int_RequireSpoonIndex == 1)
                {
                    _Text_Requirement.text = _GameManager._LanguageControl.GetCurrentLanguageItemRequireText(5);
                }
                else if (_Info._Int_RequireSpoonIndex == 2)
                {
                    _Text_Requirement.text = _GameManager._LanguageControl.GetCurrentLanguageItemRequireText(11);
                }
                else if (_Info._Int_RequireSpoonIndex == 3)
                {
                    _Text_Requirement.text = _GameManager._LanguageControl.GetCurrentLanguageItemRequireText(18); 
                }
                else if (_Info._Int_RequireSpoonIndex == 4)
                {
                    _Text_Requirement.text = _GameManager._LanguageControl.GetCurrentLanguageItemRequireText(26); 
                }
                else if (_Info._Int_RequireSpoonIndex == 5)
                {
                    _Text_Requirement.text = _GameManager._LanguageControl.GetCurrentLanguageItemRequireText(36); 
                }
                else if (_Info._Int_RequireSpoonIndex == 6)
                {
                    _Text_Requirement.text = _GameManager._LanguageControl.GetCurrentLanguageItemRequireText(46);
                }
            }
            //요구 로또 레밸에 도달했는가
            else if(_Info._Int_RequirementLottery > -1 && _GameManager.LoadLotteryLevel(_Info._Int_RequirementLottery) < _GameManager._Arr_LotteryInfo[_Info._Int_RequirementLottery]._Int_MAXLevel)
            {
                _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Requirement, 6);
                _Text_Requirement.text = _GameManager._Arr_LotteryInfo[_Info._Int_RequirementLottery]._Str_Name +"\nMAX Lv";
            }
            //요구 아이템을 획득 했는가
            else if(_Info._Int_RequirementItem > -1 && !_GameManager.LoadItem(_Info._Int_RequirementItem))
            {
                _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Requirement, 6);
                _Text_Requirement.text = _GameManager._LanguageControl.GetCurrentLanguageItemRequireText(_Info._Int_RequirementItem);
            }
            //입주 vip pop 조건이 충족 되었는가
            else if(_Info._Int_RequirePop > 0 && _GameManager.GetPop() < _Info._Int_RequirePop)
            {
                // This message is not passed through the language control, unlike the branches
                // above.
                _Text_Requirement.text = "POP "+ _Info._Int_RequirePop;
            }
        }
        else
        {
            _Text_Cost.gameObject.SetActive(true);
            _Text_Name.gameObject.SetActive(true);
            _Text_Requirement.gameObject.SetActive(false);
            _Image_Item.gameObject.SetActive(true);

            _Image_BG.sprite = _Arr_BGSprite[0];

            _Text_Cost.text = Util.GetMoenyString(_Info._Double_Cost);

            _Btn_Buy.interactable = true;
        }
        
    }

    public void OnClicked_BuyButton()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        _PopUpView.InitWithItem(_Info);
        _PopUpView.ShowPopUpView();
        StartCoroutine(WaitAnswer());
    }

    IEnumerator WaitAnswer()
    {
        // Polls once per frame until the popup reports something other than -1.
        while(_PopUpView.GetAnswerIndex() == -1)
        {
            yield return null;
        }
        int index = _PopUpView.GetAnswerIndex();
        // Answer 0 pays with money and 1 with crystals. Any other answer buys nothing, but the row
        // is still rebuilt.
        if (index == 0)
        {
            BuyItem();            
        }
        else if (index == 1)
        {
            BuyItem_Crystal();
        }
        Init();
    }

    public void BuyItem()
    {
        // Ownership is saved only when SubMoney returns true. The crystal path below differs only
        // in currency and an added cloud save.
        if (_GameManager.SubMoney(_Info._Double_Cost))
        {
            _GameManager.SaveItem(_Info._Int_Index, true);
            _GameManager.CheckUpgrade();
            _GetItemView.InitWithItemIndex(_Info._Int_Index);
        }
    }

    public void BuyItem_Crystal()
    {
        if (_GameManager.SubCrystal(_Info._Int_CrystalCost))
        {
            _GameManager.SaveItem(_Info._Int_Index, true);
            _GameManager.CheckUpgrade();
            _GetItemView.InitWithItemIndex(_Info._Int_Index);
            SocialControl.Instance.Coroutine_SaveCloudWithSavedData();
        }
    }

    public bool CheckRequirement() 
    {
        // Item 46 has its own rule set. It writes the reason into _Text_Requirement as it goes and
        // stops at the first failure.
        if(_Info._Int_Index == 46)
        {
            //lottey Max lv 체크
            if(_GameManager.LoadLotteryLevel(_Info._Int_RequirementLottery) < _GameManager._Arr_LotteryInfo[_Info._Int_RequirementLottery]._Int_MAXLevel)
            {
                _Text_Requirement.text = _GameManager._LanguageControl.getCurrentLanguageText("TAB_0") + " MAX";
                return false;
            }

            //45~1까지 아이템 모두 가지고 잇는가
            for(int i= _Info._Int_Index - 1; i> 0;i--)
            {
                if(!_GameManager.LoadItem(i))
                {
                    _Text_Requirement.text = _GameManager._LanguageControl.getCurrentLanguageText("TAB_3") + " MAX";
                    return false;
                }
            }

            //요리조리 4명 다 MaxLv가 되어야함
            for(int j= 0; j<4 ;j++)
            {
                if(_GameManager.LoadFriendLevel(j + 12)< _GameManager._Arr_FriendInfo[j+12]._Int_MaxLevel)
                {
                    _Text_Requirement.text = _GameManager._LanguageControl.getCurrentLanguageText("TAB_2") + " MAX";
                    return false;
                }
            }

            return true;
        }
        else
        {
            //로또 레밸 체크
            bool result_Lottery = true;
            //이전 아이템 체크
            bool result_Item = true;
            //팝 체크
            bool result_Pop = true;

            if(_Info._Int_RequirementItem > -1)
            {
                result_Item = _GameManager.LoadItem(_Info._Int_RequirementItem);
            }

            if(_Info._Int_RequirementLottery > -1)
            {
                LotteryInfo lotteryInfo = _GameManager._Arr_LotteryInfo[_Info._Int_RequirementLottery];
                // The saved level is looked up by the lottery entry's own index field.
                result_Lottery = _GameManager.LoadLotteryLevel(lotteryInfo._Int_LotteryIndex) >= lotteryInfo._Int_MAXLevel;
            }

            if(_Info._Int_RequirePop > 0)
            {
                result_Pop = _GameManager.GetPop() >= _Info._Int_RequirePop;
            }
            return result_Lottery && result_Item && _GameManager.GetSpoonIndex() >= _Info._Int_RequireSpoonIndex && result_Pop;
        }
        
    }

    public override bool GetIsCanUpgrade()
    {
        // An item whose scene object is already active is not purchasable. Otherwise only money is
        // compared; requirements are not checked here.
        if (_GameManager._Arr_Items[_Info._Int_ObjectIndex].GetIsActive())
            return false;

        return _GameManager.GetMoney() >= _Info._Double_Cost;
    }

    public override int GetTotalCellNum()
    {
        return _GameManager._Arr_ItemInfo.Length - 1;
    }
}
