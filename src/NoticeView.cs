/*
 * Shows a localized notice popup. ShowNoticeViewWithIndex applies language settings to both
 * labels, fills them from keys built from the index, and activates the view. The OK button plays a
 * sound and closes it; subclasses can override showing and closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeView : MonoBehaviour
{
    public LanguageControl _LanguageControl;
    public SoundControl _SoundControl;

    public Text _Text_Title;
    public Text _Text_Description;

    public virtual void ShowNoticeViewWithIndex(int index)
    {
        _LanguageControl.SetLanguageToTextComp(_Text_Title, 4);
        _LanguageControl.SetLanguageToTextComp(_Text_Description, 4);
        // Keys are the prefix plus the index: index 3 reads NOTI_T3 and NOTI_D3.
        SetTitle(_LanguageControl.getCurrentLanguageText("NOTI_T"+index));
        SetDescription(_LanguageControl.getCurrentLanguageText("NOTI_D" + index));
        this.gameObject.SetActive(true);
    }

    public virtual void CloseNoticeView()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClicked_OKButton()
    {
        _SoundControl.PlayButtonSFX_OK();
        CloseNoticeView();
    }

    public void SetTitle(string str)
    {
        _Text_Title.text = str;
    }

    public void SetDescription(string str)
    {
        _Text_Description.text = str;
    }
}
