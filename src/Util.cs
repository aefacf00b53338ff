using System;

/// <summary>
/// Shared helpers: the scene last started and money formatting.
/// </summary>
public static class Util
{
    // -1 until the first scene has started, so GameManager can tell a cold start.
    public static int _LASTSCENE = -1;

    static readonly string[] _Arr_Unit = { "", "K", "M", "B", "T" };

    /// <summary>
    /// Whole number below 1000; above it three figures and a unit, e.g. 1234 -> "1.23K",
    /// 12345 -> "12.3K", 123456 -> "123K". After T come aa, ab, ... az, ba, ...
    /// </summary>
    public static string GetMoenyString(double money)
    {
        if (money < 1000)
        {
            return Math.Floor(money).ToString("0");
        }

        int digits = (int)Math.Floor(Math.Log10(money)) + 1;
        // Three leading figures, cut rather than rounded so 999999 stays "999K"; the tiny
        // allowance keeps a division that lands just under a whole number (1e27 / 1e25) from
        // losing a figure.
        double figures = Math.Floor(money / Math.Pow(10, digits - 3) * (1 + 1e-12));
        if (figures >= 1000)
        {
            digits++;
            figures = Math.Floor(money / Math.Pow(10, digits - 3) * (1 + 1e-12));
        }
        else if (figures < 100)
        {
            digits--;
            figures = Math.Floor(money / Math.Pow(10, digits - 3) * (1 + 1e-12));
        }

        string str = ((int)figures).ToString();
        int unitIndex = (digits - 1) / 3;
        int intDigits = (digits - 1) % 3 + 1;
        if (intDigits < 3)
        {
            str = str.Substring(0, intDigits) + "." + str.Substring(intDigits);
        }
        return str + GetUnit(unitIndex);
    }

    static string GetUnit(int unitIndex)
    {
        if (unitIndex < _Arr_Unit.Length)
        {
            return _Arr_Unit[unitIndex];
        }
        int n = unitIndex - _Arr_Unit.Length;
        return ((char)('a' + n / 26)).ToString() + (char)('a' + n % 26);
    }
}
