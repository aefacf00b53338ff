/*
 * Offers a lucky-event reward that can be doubled by watching an ad. InitLuckyCatEvent must run
 * first, because it picks the LuckyCatEventInfo by index and fixes the money and gem amounts in
 * fields. The button handlers and AdIsFinish all read those fields. The description is typed out
 * one character at a time by a coroutine. The No button grants the base reward. The Yes button
 * shows an ad, and AdIsFinish grants double on success or falls back to the No path on failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PopUpView_LuckyCat : MonoBehaviour
{
    public GameManager _GameManager;
    public ADControl _AdControl;
    public NoticeView _NoticeView;
    public Text _Text_Title;
    public Text _Text_Description;
    public Text _Text_No;
    public Text _Text_Yes;

    public float _Float_TextAnimDuration;

    public LuckyCatEventInfo[] _Arr_LuckyCatEventInfo;

    private string _Str_Description;
    private int _Int_Index;

    private double _money;
    private int _gem;

    public void InitLuckyCatEvent(int index)
    {
        _Int_Index = index;
        string str_Title, str_Description;
        // Scene 1 uses RABBIT keys and every other scene uses CAT keys. For example, index 2 in
        // scene 0 reads "CAT_T2" and "CAT_D2".
        if (_GameManager._Int_SceneNum != 1)
        {
            str_Title = "CAT_T" + _Int_Index;
            str_Description = "CAT_D" + _Int_Index;
        }
        else
        {
            str_Title = "RABBIT_T" + _Int_Index;
            str_Description = "RABBIT_D" + _Int_Index;
        }
        var Info = _Arr_LuckyCatEventInfo[index];
        // The money reward scales with the current MPS. For example, an MPS of 50 and a
        // Reward_Money of 10 give 500.
        _money = (_GameManager._Lottery.GetCurrentMPS() * Info.Reward_Money);
        _gem = Info.Reward_Cash;

        _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Title, 3);
        _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Description, 3);
        _Text_Title.text = _GameManager._LanguageControl.getCurrentLanguageText(str_Title);

        // Index 0 puts the coin amount before the text, index 1 puts the gem count, and other
        // indices show the text alone. Money and gems are still granted for every index.
        if (index == 0)
        {
            _Str_Description = Util.GetMoenyString(_money) + "Coin" + _GameManager._LanguageControl.getCurrentLanguageText(str_Description);
        }
        else if (index == 1)
        {
            _Str_Description = _gem + "Gem" + _GameManager._LanguageControl.getCurrentLanguageText(str_Description);
        }
        else
        {
            _Str_Description = _GameManager._LanguageControl.getCurrentLanguageText(str_Description);
        }

        _GameManager._LanguageControl.SetLanguageToTextComp(_Text_No, 3);
        _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Yes, 3);
        _Text_No.text = _GameManager._LanguageControl.getCurrentLanguageText("AD_NO");
        _Text_Yes.text = _GameManager._LanguageControl.getCurrentLanguageText("AD_YES");

        ShowPopUpView();
    }

    public void ShowPopUpView()
    {
        gameObject.SetActive(true);
        // The object is activated first, because Unity cannot start a coroutine on an inactive
        // GameObject.
        StartCoroutine(TextAnimation());
    }

    public void ClosePupUpView()
    {
        gameObject.SetActive(false);
    }

    IEnumerator TextAnimation()
    {
        // A null description ends the animation before any text is written.
        if (_Str_Description == null) yield break;
        int len = _Str_Description.Length;
        // The duration is spread evenly over the characters. For example, 2 seconds over 40
        // characters waits 0.05 seconds per character.
        float time = _Float_TextAnimDuration / len;
        int count = 0;
        char[] str = _Str_Description.ToCharArray();
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        while (count < len)
        {
            sb.Append(str[count++]);
            _Text_Description.text = sb.ToString();
            yield return new WaitForSeconds(time);
        }
    }

    public void OnClicked_YesButton()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        // When the clock reports a failure, notice 0 is shown instead of the ad.
        if (_GameManager._Clock.GetIsFail())
        {
            _NoticeView.ShowNoticeViewWithIndex(0);
        }
        else
        {
            _AdControl.ShowAd(2);
        }
    }

    public void OnClicked_NoButton()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        LuckyCatEventInfo Info = _Arr_LuckyCatEventInfo[_Int_Index];
        _GameManager.AddMoney(_money);
        _GameManager.AddCrystal(_gem);
        _GameManager._CoinAnimation.ShowCoinAnimation(_GameManager._Player.transform.position, _money);
        _GameManager._CoinAnimation.ShowGemAnimation(_GameManager._Player.transform.position, _gem);
        // A negative Reward_Buf means no buff. Zero and above start one, with false here and true
        // after a successful ad.
        if (Info.Reward_Buf >= 0)
        {
            _GameManager.StartBuf(Info.Reward_Buf,false);
        }
        ClosePupUpView();
    }

    public void AdIsFinish(bool isSuccess)
    {
        if (isSuccess)
        {
            LuckyCatEventInfo Info = _Arr_LuckyCatEventInfo[_Int_Index];
            // Doubling changes the fields themselves. For example, 500 becomes 1000, and the
            // fields stay doubled until the next InitLuckyCatEvent.
            _money *= 2;
            _gem *= 2;
            _GameManager.AddMoney(_money);
            _GameManager._CoinAnimation.ShowCoinAnimation(_GameManager._Player.transform.position, _money);
            _GameManager.AddCrystal(_gem);
            _GameManager._CoinAnimation.ShowGemAnimation(_GameManager._Player.transform.position, _gem);
            if (Info.Reward_Buf >= 0)
            {
                _GameManager.StartBuf(Info.Reward_Buf,true);
            }
            ClosePupUpView();
        }
        else
        {
            // After a failed ad, the base reward is granted and the popup closes through the No
            // path.
            OnClicked_NoButton();
        }
    }
}
