// Stand-in for the sign-in service (achievements, leaderboards, cloud save). Nothing leaves the
// machine: unlocked achievements, each board's last score and a cloud copy of the saved money and
// gems are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialControl : MonoBehaviour
{
    public static SocialControl Instance;

    public static HashSet<string> _Set_Achievement = new HashSet<string>();
    public static Dictionary<string, double> _Dic_Leaderboard = new Dictionary<string, double>();
    public static string _Str_CloudSave = null;

    void Awake()
    {
        Instance = this;
    }

    public static void AchievementComplete(string id)
    {
        _Set_Achievement.Add(id);
        Console.WriteLine("SocialControl: achievement " + id);
    }

    public static void LeaderboardRegister(double score, string id)
    {
        _Dic_Leaderboard[id] = score;
        Console.WriteLine("SocialControl: leaderboard " + id + " " + score);
    }

    public void Coroutine_SaveCloudWithSavedData()
    {
        _Str_CloudSave = "KEY_0=" + PlayerPrefs.GetString("KEY_0", "0") + ";KEY_GEM=" + PlayerPrefs.GetInt("KEY_GEM", 0);
        Console.WriteLine("SocialControl: cloud save " + _Str_CloudSave);
    }

    public void DeleteCloudSave()
    {
        _Str_CloudSave = null;
        Console.WriteLine("SocialControl: cloud save deleted");
    }
}
