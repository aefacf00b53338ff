using UnityEngine;

/// <summary>
/// Writes PlayerPrefs to disk. SaveImd writes now; Save writes when a few seconds have passed
/// since the last write (what it holds back goes with the next write, or the pause at exit).
/// </summary>
public static class SaveManager
{
    const float _Float_Interval = 3f;

    static float _Float_LastSaveTime = -_Float_Interval;

    public static void Save()
    {
        if (Time.time - _Float_LastSaveTime >= _Float_Interval)
        {
            SaveImd();
        }
    }

    public static void SaveImd()
    {
        PlayerPrefs.Save();
        _Float_LastSaveTime = Time.time;
    }
}
