/*
 * Each switch flips a value saved through GameManager, passes it to SoundControl where that
 * applies, then InitSwitch redraws every label from the saved values. Reset and quit do nothing
 * themselves; they open the yes/no notice with index 1 or 2. The free-coin panel shows a reward
 * taken from the lottery's current MPS, and the ad button checks Clock before playing an ad.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings (BGM, SFX, notification switches, reset, quit) and the free-coin popup. This object
/// stays active; its two panels open and close.
/// </summary>
public class PopUpView : MonoBehaviour
{
    public GameManager _GameManager;
    public ADControl _ADControl;
    public NoticeView _NoticeView;
    public NoticeView_YorN _NoticeView_YorN;
    public GameObject _Gobj_SettingView;
    public GameObject _Gobj_FreeCoinView;
    public Text _Text_FreeCoin;
    public Text _Text_BGM;
    public Text _Text_SFX;
    public Text _Text_Noti;

    public void ShowSettingView()
    {
        // Hides the other panel first, so only one of the two shows at a time.
        _Gobj_FreeCoinView.SetActive(false);
        _Gobj_SettingView.SetActive(true);
        InitSwitch();
    }

    public void ShowFreeCoinPopUp()
    {
        _Gobj_SettingView.SetActive(false);
        _Gobj_FreeCoinView.SetActive(true);
        // The amount is worked out when the panel opens, e.g. MPS 12.5 gives 1250, shown as
        // "1.25K".
        _Text_FreeCoin.text = Util.GetMoenyString(GetAdReward());
    }

    public void CloseView()
    {
        _Gobj_SettingView.SetActive(false);
        _Gobj_FreeCoinView.SetActive(false);
    }

    /// <summary>
    /// The free-coin ad pays the current lottery's MPS times 100.
    /// </summary>
    public double GetAdReward()
    {
        return _GameManager._Lottery.GetCurrentMPS() * 100;
    }

    public void OnClicked_BGM()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        // Flips the saved value, not the label, and saves it before InitSwitch reads it back.
        bool isOn = !_GameManager.LoadBGMIsOn();
        _GameManager.SaveBGMIsOn(isOn);
        _GameManager._SoundControl.SetOn_BGM(isOn);
        InitSwitch();
    }

    public void OnClicked_SFX()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        bool isOn = !_GameManager.LoadSFXIsOn();
        _GameManager.SaveSFXIsOn(isOn);
        _GameManager._SoundControl.SetOn_SFX(isOn);
        InitSwitch();
    }

    public void OnClicked_Noti()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        // Only saved; nothing else is told here.
        _GameManager.SaveNotiIsOn(!_GameManager.LoadNotiIsOn());
        InitSwitch();
    }

    public void OnClicked_Reset()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        _NoticeView_YorN.InitWithIndex(1);
        _NoticeView_YorN.Show();
    }

    public void OnClicked_Quit()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        _NoticeView_YorN.InitWithIndex(2);
        _NoticeView_YorN.Show();
    }

    /// <summary>
    /// Notice 0 when the clock failed or the ad is still waiting; otherwise the wait restarts and
    /// ad 1 plays (GameManager.GetADReward pays it).
    /// </summary>
    public void OnClicked_WatchAd()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        Clock clock = _GameManager._Clock;
        // E.g. a wait of 300 with the last ad at 1000 and now 1200 leaves 100, so the notice
        // shows.
        if (clock.GetIsFail() || clock.GetAdRemainTime() > 0)
        {
            _NoticeView.ShowNoticeViewWithIndex(0);
        }
        else
        {
            // Restarts the wait before the ad plays, so the wait counts from the ad's start.
            clock.ResetAdTime();
            _ADControl.ShowAd(1);
        }
    }

    void InitSwitch()
    {
        _Text_BGM.text = _GameManager.LoadBGMIsOn() ? "ON" : "OFF";
        _Text_SFX.text = _GameManager.LoadSFXIsOn() ? "ON" : "OFF";
        _Text_Noti.text = _GameManager.LoadNotiIsOn() ? "ON" : "OFF";
    }
}
