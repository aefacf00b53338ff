using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds money (PlayerPrefs string KEY_0) and gems (int KEY_GEM), saves every change and shows
/// both.
/// </summary>
public class MoneyControl : MonoBehaviour
{
    public Text _Text_Money;
    public Text _Text_Gem;

    const string _KEY_MONEY = "KEY_0";
    const string _KEY_GEM = "KEY_GEM";

    private double _Double_Money;
    private int _Int_Gem;

    public void Load()
    {
        _Double_Money = double.Parse(PlayerPrefs.GetString(_KEY_MONEY, "0"), CultureInfo.InvariantCulture);
        _Int_Gem = PlayerPrefs.GetInt(_KEY_GEM, 0);
        Show();
    }

    /// <summary>
    /// Adds value to the money.
    /// </summary>
    public void AddMoney(double value)
    {
        _Double_Money += value;
        SaveMoney();
    }

    /// <summary>
    /// Adds value to the gems.
    /// </summary>
    public void AddGem(int value)
    {
        _Int_Gem += value;
        SaveGem();
    }

    /// <summary>
    /// Takes the amount only when it is there; returns whether it was taken.
    /// </summary>
    public bool Sub_Money(double value)
    {
        if (_Double_Money < value)
        {
            return false;
        }
        _Double_Money -= value;
        SaveMoney();
        return true;
    }

    public bool Sub_Gem(int value)
    {
        if (_Int_Gem < value)
        {
            return false;
        }
        _Int_Gem -= value;
        SaveGem();
        return true;
    }

    public double GetMoney()
    {
        return _Double_Money;
    }

    public int GetGem()
    {
        return _Int_Gem;
    }

    void SaveMoney()
    {
        PlayerPrefs.SetString(_KEY_MONEY, _Double_Money.ToString("R", CultureInfo.InvariantCulture));
        SaveManager.Save();
        Show();
    }

    void SaveGem()
    {
        PlayerPrefs.SetInt(_KEY_GEM, _Int_Gem);
        SaveManager.Save();
        Show();
    }

    void Show()
    {
        _Text_Money.text = Util.GetMoenyString(_Double_Money);
        _Text_Gem.text = _Int_Gem.ToString();
    }
}
