using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Game clock in Unix seconds. The time server is stood in for by the machine's clock. Measures
/// the time away since the last run or scene and offers it as offline income, and keeps the
/// free-coin ad's wait.
/// </summary>
public class Clock : MonoBehaviour
{
    public static Clock Instance;

    public GameManager _GameManager;
    public GameObject _Btn_OfflineIncome;
    public double _Double_OffLineTime_MAX;
    public double _Double_AdCoolTime;

    const string _KEY_LASTTIME = "LAST_TIME";
    const string _KEY_SCENETIME = "_KEY_8";
    const string _KEY_ADTIME = "AD_TIME";

    private double _Double_ServerTime;
    private float _Float_InitTime;
    private bool _IsTimeSet = false;
    private bool _IsFail = false;
    private double _Double_AwaySecond;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Saves the time on pause so the next run can measure the time away; measures it again on
    /// resume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveLastTime();
        }
        else if (_IsTimeSet)
        {
            InitWithServerTime();
        }
    }

    public void InitWithServerTime()
    {
        TakeServerTime();

        _Double_AwaySecond = 0;
        double lastTime = Math.Max(LoadSecond(_KEY_LASTTIME), LoadSecond(_KEY_SCENETIME));
        if (!_IsFail && lastTime > 0)
        {
            _Double_AwaySecond = Math.Floor(_Double_ServerTime - lastTime);
            if (_Double_AwaySecond < 0)
            {
                _Double_AwaySecond = 0;
            }
        }
        _Btn_OfflineIncome.SetActive(_Double_AwaySecond > 0 && _GameManager.GetTotalFriendsMPS() > 0);
    }

    public bool GetIsFail()
    {
        return _IsFail;
    }

    /// <summary>
    /// Server seconds when taken plus the game time since.
    /// </summary>
    public double GetTotalSecond()
    {
        if (!_IsTimeSet)
        {
            TakeServerTime();
        }
        return _Double_ServerTime + (Time.time - _Float_InitTime);
    }

    public void SaveLastTime()
    {
        PlayerPrefs.SetString(_KEY_LASTTIME, GetTotalSecond().ToString("R", CultureInfo.InvariantCulture));
        SaveManager.SaveImd();
    }

    /// <summary>
    /// Seconds until the free-coin ad may be shown again; 0 or less means it may.
    /// </summary>
    public double GetAdRemainTime()
    {
        return _Double_AdCoolTime - (GetTotalSecond() - LoadSecond(_KEY_ADTIME));
    }

    public void ResetAdTime()
    {
        PlayerPrefs.SetString(_KEY_ADTIME, GetTotalSecond().ToString("R", CultureInfo.InvariantCulture));
        SaveManager.SaveImd();
    }

    public void OnClicked_OfflineIncome()
    {
        _GameManager._SoundControl.PlayButtonSFX_OK();
        _Btn_OfflineIncome.SetActive(false);
        _GameManager._PupUpView_OffLine.InitOffLineIncome(Math.Min(_Double_AwaySecond, _Double_OffLineTime_MAX));
    }

    /// <summary>
    /// The machine's clock stands in for the time server, which cannot be reached without the
    /// network; a failed clock keeps the machine's time.
    /// </summary>
    void TakeServerTime()
    {
        _IsFail = Application.internetReachability == NetworkReachability.NotReachable;
        _Double_ServerTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        _Float_InitTime = Time.time;
        _IsTimeSet = true;
    }

    /// <summary>
    /// Seconds saved as a string; ours are invariant, GameManager writes _KEY_8 in the current
    /// culture. Missing or unreadable is 0.
    /// </summary>
    double LoadSecond(string key)
    {
        string str = PlayerPrefs.GetString(key, "0");
        double value;
        if (double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        if (double.TryParse(str, out value))
        {
            return value;
        }
        return 0;
    }
}
