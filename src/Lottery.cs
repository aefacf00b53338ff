using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ticket on screen: HP taken by scratches, a grade drawn by the lottery's weights and the
/// prize for that grade at the lottery's level. A paid ticket is replaced by a new one on the
/// first scratch after its prize banner has ended.
/// </summary>
public class Lottery : MonoBehaviour
{
    public GameManager _GameManager;
    public PrizeEffect _PrizeEffect;
    public Image _Image_Ticket;
    public Sprite _Sprite_Normal;
    public Sprite _Sprite_Golden;

    private LotteryInfo _Info;
    private int _Int_HP;
    private int _Int_Grade;
    private double _Double_Prize;
    private bool _IsPaid;

    public void InitWithLotteryInfo(LotteryInfo info)
    {
        _Info = info;
        _Info.InitWithLevel(GetLevel());
        DrawTicket();
    }

    /// <summary>
    /// Takes one HP and returns what is left. While the paid ticket's banner plays it stays at 0.
    /// </summary>
    public int Scratch()
    {
        if (_IsPaid && !GetIsAnmating())
        {
            DrawTicket();
        }
        if (!_IsPaid && _Int_HP > 0)
        {
            _Int_HP--;
        }
        return _Int_HP;
    }

    /// <summary>
    /// Shows the banner with the untaxed prize (PrizeEffect applies double and tax itself) and
    /// marks the ticket paid.
    /// </summary>
    public void SetPrizeText()
    {
        _IsPaid = true;
        _PrizeEffect.SetPrizeText(_Int_Grade, _Double_Prize);
    }

    public bool GetIsAnmating()
    {
        return _PrizeEffect.GetIsAnimating();
    }

    public int GetMaxHp()
    {
        return _Info._Int_MAXHP;
    }

    public int GetGrade()
    {
        return _Int_Grade;
    }

    public double GetPrize()
    {
        return _Double_Prize;
    }

    public double GetCurrentMPS()
    {
        return _Info.GetMPS(GetLevel());
    }

    public void SetGoldenLottery(bool value)
    {
        _Image_Ticket.sprite = value ? _Sprite_Golden : _Sprite_Normal;
    }

    int GetLevel()
    {
        return _GameManager.LoadLotteryLevel(_Info._Int_LotteryIndex);
    }

    /// <summary>
    /// Grade 0 is the first prize. Luk multiplies the weight of every grade but the last by
    /// (1 + Luk%), so better grades come more often.
    /// </summary>
    void DrawTicket()
    {
        _Int_HP = _Info._Int_MAXHP;
        _IsPaid = false;

        int[] weights = _Info._Arr_probabilty;
        int last = weights.Length - 1;
        double lukRate = 1 + _GameManager.GetLuk() * 0.01;
        double total = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            total += i < last ? weights[i] * lukRate : weights[i];
        }

        double rand = Random.Range(0f, (float)total);
        _Int_Grade = last;
        for (int i = 0; i < weights.Length; i++)
        {
            rand -= i < last ? weights[i] * lukRate : weights[i];
            if (rand < 0)
            {
                _Int_Grade = i;
                break;
            }
        }
        _Double_Prize = _Info.GetFirstPrizeWithLevel(_Int_Grade, GetLevel());
    }
}
