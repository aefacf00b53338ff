/*
 * Offers money earned while offline and can double it through an ad. InitOffLineIncome works out
 * the amount once and shows the popup. The No button grants it as is. The Yes button shows ad 3
 * when the network is reachable, and a notice otherwise. Both the grant paths save the current
 * time through Clock.
 */
using UnityEngine;
using UnityEngine.UI;
public class PopUpView_OffLineIncome : MonoBehaviour
{
    public GameManager _GameManager;
    public ADControl _AdControl;
    public NoticeView _NoticeView;
    public Text _Text_Title;
    public Text _Text_Description;
    public Text _Text_No;
    public Text _Text_Yes;

    private double _money;

    public void InitOffLineIncome(double rate)
    {
        // The amount is the total friends MPS times the given rate. For example, 20 times 300
        // gives 6000.
        _money = _GameManager.GetTotalFriendsMPS() * rate;
        _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Title, 3);
        _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Description, 3);
        _Text_Title.text = _GameManager._LanguageControl.getCurrentLanguageText("OFFLINE_T");
        _Text_Description.text = Util.GetMoenyString(_money) + _GameManager._LanguageControl.getCurrentLanguageText("OFFLINE_D");

        _GameManager._LanguageControl.SetLanguageToTextComp(_Text_No, 3);
        _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Yes, 3);
        _Text_No.text = _GameManager._LanguageControl.getCurrentLanguageText("AD_NO");
        _Text_Yes.text = _GameManager._LanguageControl.getCurrentLanguageText("AD_YES");
        ShowPopUpView();
    }

    public void ShowPopUpView()
    {
        gameObject.SetActive(true);
    }

    public void ClosePupUpView()
    {
        gameObject.SetActive(false);
    }

    public void OnClicked_YesButton()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        // Without network access the ad is skipped and notice 0 is shown.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _NoticeView.ShowNoticeViewWithIndex(0);
        }
        else
        {
            _AdControl.ShowAd(3);
        }
    }

    public void OnClicked_NoButton()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        _GameManager.AddMoney(_money);
        _GameManager.ShowMoneyAnimOnPlayer(_money);
        ClosePupUpView();
        // The time is saved after the money is granted.
        Clock.Instance.SaveLastTime();
    }

    public void AdIsFinish(bool isSuccess)
    {
        if (isSuccess)
        {
            // The amount is doubled only when granted, so _money keeps the base value.
            _GameManager.AddMoney(_money * 2);
            _GameManager.ShowMoneyAnimOnPlayer(_money * 2);
            ClosePupUpView();
        }
        else
        {
            OnClicked_NoButton();
        }
        // This runs after both outcomes, so the last time is saved whether the ad succeeded or
        // not.
        Clock.Instance.SaveLastTime();
    }
}
