/*
 * Fills a purchase popup from an ItemInfo and records which button the player pressed.
 * InitWithItem shows the money and crystal costs and the icon, and enables each buy button only
 * when the GameManager balance covers that cost. It then shows one of two layouts: a localized
 * description for items with a positive spoon index, or a list of stat panels for every other
 * item. Each button handler plays a sound, stores an answer code and hides the popup.
 * GetAnswerIndex reads back that code.
 */
using UnityEngine;
using UnityEngine.UI;
public class PopUpView_BuyItem : MonoBehaviour
{
    public GameManager _GameManager;

    public Text _Text_Title;
    public Text _Text_CostMoney;
    public Text _Text_CostCrystal;
    public Text _Text_Discription;
    public Image _Image_ItemIcon;
    public Button _Btn_BuyMoney;
    public Button _Btn_BuyGem;

    public Sprite[] _Arr_StatsSprite;
    public Color[] _Arr_StatsColor;
    public GameObject[] _Arr_StatsPanel;
    public Image[] _Arr_StatsImage;
    public Text[] _Arr_StatsText;

    public float _Float_TextAnimDuration;

    private ItemInfo _Info;
    private int _Int_AnswerIndex;

    public void InitWithItem(ItemInfo Info)
    {
        _Info = Info;
        // Resets the answer to -1, meaning no choice yet, so a code from an earlier item does not
        // carry over.
        _Int_AnswerIndex = -1;
        _Text_Title.text = "BUY ITEM";
        _Text_CostMoney.text = Util.GetMoenyString(_Info._Double_Cost);
        _Text_CostCrystal.text = _Info._Int_CrystalCost.ToString();
        _Image_ItemIcon.sprite = _Info._Sprite_Item;

        // Both checks use <=, so a balance exactly equal to the cost enables the button.
        _Btn_BuyGem.interactable = _Info._Int_CrystalCost <= _GameManager.GetCrystal();
        _Btn_BuyMoney.interactable = _Info._Double_Cost <= _GameManager.GetMoney();

        // A spoon index of 0 or below takes the stat-panel branch instead.
        if (Info._Int_SpoonIndex > 0) //국자일 경우
        {
            // Hides every stat panel, because only the description is shown for this item.
            for (int i = 0; i < _Arr_StatsPanel.Length; i++)
            {
                _Arr_StatsPanel[i].SetActive(false);
            }
            _Text_Discription.gameObject.SetActive(true);
            _GameManager._LanguageControl.SetLanguageToTextComp(_Text_Discription, 4);
            _Text_Discription.text = _GameManager._LanguageControl.getCurrentLanguageText("BUYSPOON");
        }
        else
        {
            // index is the next free panel slot. Each positive stat fills that slot and moves it
            // on, so panels stay packed from 0. Sprites and colors are picked by stat kind (0 INT
            // to 4 WILL), not by slot. For example, LUK 3 and WILL 2 with the rest 0 put LUK in
            // panel 0 and WILL in panel 1. There must be at least as many panels as positive
            // stats, up to five.
            int index = 0;
            if (Info._Int_Int > 0)
            {
                _Arr_StatsPanel[index].SetActive(true);
                _Arr_StatsImage[index].sprite = _Arr_StatsSprite[0];
                _Arr_StatsText[index].text = "INT + " + _Info._Int_Int.ToString();
                _Arr_StatsText[index].color = _Arr_StatsColor[0];
                index++;
            }
            if (Info._Int_Luk > 0)
            {
                _Arr_StatsPanel[index].SetActive(true);
                _Arr_StatsImage[index].sprite = _Arr_StatsSprite[1];
                _Arr_StatsText[index].text = "LUK + " + _Info._Int_Luk.ToString();
                _Arr_StatsText[index].color = _Arr_StatsColor[1];
                index++;
            }
            if (Info._Int_Mood > 0)
            {
                _Arr_StatsPanel[index].SetActive(true);
                _Arr_StatsImage[index].sprite = _Arr_StatsSprite[2];
                _Arr_StatsText[index].text = "MOOD + " + _Info._Int_Mood.ToString();
                _Arr_StatsText[index].color = _Arr_StatsColor[2];
                index++;
            }
            if (Info._Int_Pop > 0)
            {
                _Arr_StatsPanel[index].SetActive(true);
                _Arr_StatsImage[index].sprite = _Arr_StatsSprite[3];
                _Arr_StatsText[index].text = "POP + " + _Info._Int_Pop.ToString();
                _Arr_StatsText[index].color = _Arr_StatsColor[3];
                index++;
            }
            if (Info._Int_Will > 0)
            {
                _Arr_StatsPanel[index].SetActive(true);
                _Arr_StatsImage[index].sprite = _Arr_StatsSprite[4];
                _Arr_StatsText[index].text = "WILL + " + _Info._Int_Will.ToString();
                _Arr_StatsText[index].color = _Arr_StatsColor[4];
                index++;
            }
            _Text_Discription.gameObject.SetActive(false);

            // Keeps the filled panels on and hides the rest, which may still be active from an
            // earlier item. With index 2, panels 0 and 1 stay on and the others go off.
            for (int i = 0; i < _Arr_StatsPanel.Length; i++)
            {
                if (i < index)
                {
                    _Arr_StatsPanel[i].SetActive(true);
                }
                else
                {
                    _Arr_StatsPanel[i].SetActive(false);
                }
            }
        }
    }

    public void ShowPopUpView()
    {
        gameObject.SetActive(true);
    }

    public void ClosePupUpView()
    {
        gameObject.SetActive(false);
    }

    public void OnClicked_BuyWithMoney()
    {
        _GameManager._SoundControl.PlayButtonSFX_Purchase();
        // Answer codes are 0 for money, 1 for crystal and 2 for close.
        _Int_AnswerIndex = 0;
        ClosePupUpView();
    }

    public void OnClicked_BuyWithCrystal()
    {
        _GameManager._SoundControl.PlayButtonSFX_Purchase();
        _Int_AnswerIndex = 1;
        ClosePupUpView();
    }

    public void OnClicked_CloseButton()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        _Int_AnswerIndex = 2;
        ClosePupUpView();
    }

    /// <summary>
    /// Returns -1 until a button is pressed after the last InitWithItem.
    /// </summary>
    public int GetAnswerIndex()
    {
        return _Int_AnswerIndex;
    }
}
