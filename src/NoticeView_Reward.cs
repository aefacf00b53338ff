/*
 * Reward popup that reuses NoticeView's labels. The override reacts only to index 1, showing the
 * gem icon and the localized text; any other index leaves the view as it was. ShowReward_Gem and
 * ShowResard_Coin bypass localization, set _Index to -1, store the amount and write the text
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeView_Reward : NoticeView
{ 
    public Image _Image_Icon;
    public Sprite _Sprite_IconSprite;
    public Sprite _Sprite_Gem;
    public Sprite _SPrite_Coin;
    int _Index;

    int _Int_Gem;
    double _Double_Coin;

    public override void ShowNoticeViewWithIndex(int index)
    {
        _Index = index;
        //get gem
        if (index == 1)
        {
            _Image_Icon.gameObject.SetActive(true);
            _Image_Icon.sprite = _Sprite_Gem;
            base.ShowNoticeViewWithIndex(index);
        }
    }

    public void ShowReward_Gem(int gem)
    {
        _Index = -1;
        _Int_Gem = gem;
        _Double_Coin = 0;
        this.gameObject.SetActive(true);
        _Image_Icon.sprite = _Sprite_Gem;
        _Text_Title.text = "GET REWARD!!";
        // Gem count 5 produces the text "5GEM GET !!".
        _Text_Description.text = _Int_Gem.ToString() + "GEM GET !!";
    }

    public void ShowResard_Coin(double coin)
    {
        _Index = -1;
        _Int_Gem = 0;
        _Double_Coin = coin;
        this.gameObject.SetActive(true);
        _Image_Icon.sprite = _SPrite_Coin;
        _Text_Title.text = "GET REWARD!!";
        // The coin amount is formatted by Util.GetMoenyString before the suffix is appended.
        _Text_Description.text = Util.GetMoenyString(_Double_Coin)+ "GET !!";
    }
}
