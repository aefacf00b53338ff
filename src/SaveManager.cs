using UnityEngine;

/// <summary>
/// Writes PlayerPrefs to disk. SaveImd writes now; Save writes at most once every few seconds,
/// and a save held back by that limit is written by the next write after the window.
/// </summary>
public static class SaveManager
{
    const float _Float_Interval = 3f;

    static float _Float_LastSaveTime;
    static bool _HasSaved = false;
    static bool _IsDirty = false;

    public static void Save()
    {
        _IsDirty = true;
        Flush();
    }

    public static void SaveImd()
    {
        PlayerPrefs.Save();
        _IsDirty = false;
        _HasSaved = true;
        _Float_LastSaveTime = Time.time;
    }

    /// <summary>
    /// Writes a held-back save once the window has passed; Clock calls it every frame.
    /// </summary>
    public static void Flush()
    {
        if (_IsDirty && (!_HasSaved || Time.time - _Float_LastSaveTime >= _Float_Interval))
        {
            SaveImd();
        }
    }
}
