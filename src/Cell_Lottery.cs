/*
 * Drives one lottery row. Init reads the lottery entry for _Int_Index and its saved level, then
 * fills the prize texts and decides whether the row is unlocked. It also stores the next upgrade
 * price in _Double_Cost. InitButton and the upgrade click use that stored price. The click saves
 * the new level and asks GameManager and the tab to refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell_Lottery : Cell
{
    public Tap _Tap;
    public Text _Text_Level;
    public Text _Text_Name;
    public Text _Text_Cost;
    public Text _Text_1stPrize;
    public Text _Text_MPSInc;
    public Button _Btn_Upgrade;
    public Image _Image_Frame;
    public Image _Image_Icon;
    public GameObject _Gmobj_Cover;

    public GameManager _GamaManager;        // 게임 메니져
    public Sprite[] _Arr_FrameSprite;       // 프레임 스프라이트 1 : 바, 2: 버스, 3: 비행기, 4:UFO

    private LotteryInfo _info;              // 로또 정보
    private int _Int_Level;                 // 로또 레밸
    private int _Int_MaxLevel;              // 로또 최대 레밸
    private int _Int_LotteryIndex;          // 로또 번호
    private double _Double_Cost;            // 로또 업그레이드 비용   
    private bool _IsActive;                 // 로또 잠금 시스템

    public void Init()
    {
        _info = _GamaManager._Arr_LotteryInfo[_Int_Index];
        _Image_Frame.sprite = _Arr_FrameSprite[_info._Int_LotteryType];
        _Image_Icon.sprite = _info._Sprite_Icon;
        _Int_LotteryIndex = _info._Int_LotteryIndex;
        _Int_MaxLevel = _info._Int_MAXLevel;
        _Int_Level = _GamaManager.LoadLotteryLevel(_Int_Index);
        _info.InitWithLevel(_Int_Level);
        _GamaManager._LanguageControl.SetLanguageToTextComp(_Text_Name, 4);
        _Text_Name.text = _GamaManager._LanguageControl.getCurrentLanguageText("LOTTERY_" + _info._Int_LotteryIndex);
        _Text_Level.text = "Lv "+ _Int_Level;

        // Levels 0 and 1 both show the level-1 prize, so a lottery not yet bought still shows what
        // it will pay.
        if (_Int_Level <= 1)
        {
            _Text_1stPrize.text = "1st Prize - "+Util.GetMoenyString(_info.GetFirstPrizeWithLevel(0, 1));
        }
        else
        {
            _Text_1stPrize.text = "1st Prize - " + Util.GetMoenyString(_info.GetFirstPrizeWithLevel(0, _Int_Level));
        }

        if (_Int_Level < _Int_MaxLevel)
        {
            // Gain from the next level. For example, prizes of 1000 at level 3 and 1500 at level 4
            // show "+ 500" after formatting.
            _Text_MPSInc.text = "+ "+Util.GetMoenyString(_info.GetFirstPrizeWithLevel(0, _Int_Level +1) - _info.GetFirstPrizeWithLevel(0, _Int_Level));
        }
        else
        {
            _Text_MPSInc.text = "MAX";
        }

        // A level-0 lottery unlocks only when its required item is owned and the previous lottery
        // is at its max level.
        if(_Int_Level == 0)
        {
            //요구 아이템을 획득 했는가
            if(_GamaManager.LoadItem(_info._Int_RequireItemIndex))
            {
                //이전 로또가 Max 레밸인가
                if(_GamaManager.LoadLotteryLevel(_Int_LotteryIndex -1) == _GamaManager._Arr_LotteryInfo[_Int_Index - 1]._Int_MAXLevel)
                {
                    //로또 언락됨
                    SetEnable(true);
                }
                else
                {
                    SetEnable(false);
                }
            }
            else
            {
                SetEnable(false);
            }

            _Double_Cost = _info.GetCostWithLevel(0);
        }
        else
        {
            SetEnable(true);
            if(_Int_Level >= _info._Int_MAXLevel)
            {
                // At max level the price is zero, and GetIsCanUpgrade returns false by the level
                // check.
                _Double_Cost = 0.0d;
            }
            else
            {
                _Double_Cost = _info.GetCostWithLevel(_Int_Level);
            }
        }


        _Text_Cost.text = Util.GetMoenyString(_Double_Cost);
        // Called again here because SetEnable(true) runs InitButton before _IsActive is set and
        // before _Double_Cost is updated.
        InitButton();
    }

    public override void InitWithIndex(int index)
    {
        _Int_Index = index;
        Init();
    }
    public void InitButton()
    {
        if(_IsActive)
        {
            _Btn_Upgrade.interactable = GetIsCanUpgrade();
        }
        else
        {
            _Btn_Upgrade.interactable = false;
        }
    }

    public void SetEnable(bool value)
    {
        if(value)
        {
            InitButton();
            _Gmobj_Cover.SetActive(false);
            _IsActive = true;
        }
        else
        {
            _Gmobj_Cover.SetActive(true);
            _IsActive = false;
        }
    }

    public override bool GetIsCanUpgrade()
    {
        // Doesn't look at _IsActive; InitButton adds that check.
        if (_Int_Level < _Int_MaxLevel)
        {
            return _GamaManager.GetMoney() >= _Double_Cost;
        }

        return false;
    }
    public void OnClickedUpgrade()
    {
        // The upgrade applies only when SubMoney succeeds. The row's texts are not rebuilt
        // directly here; _Tap.InitCell is called at the end.
        if (_GamaManager.SubMoney(_Double_Cost))
        {
            _GamaManager._SoundControl.PlayButtonSFX_ClassUp();
            ++_Int_Level;
            _GamaManager.SaveLotteryLevel(_Int_LotteryIndex, _Int_Level);
            _GamaManager.SetCurrentLotteryIndex(_info._Int_LotteryIndex);
            _GamaManager.InitLottery();
            _GamaManager.CheckUpgrade();
            _GamaManager._TaskControl.Count_LotteryUpgrade();
            _Tap.InitCell();
        }
       
    }

    public bool GetIsActive()
    {
        return _IsActive;
    }

    public override int GetTotalCellNum()
    {
        return _GamaManager._Arr_LotteryInfo.Length;
    }
}
