using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Play.DeleteSaves]

/// <summary>
/// Starts the game as the start does: the scenes come from the same builder, the save from a
/// file of the test's own.
/// </summary>
public static class Play
{
    static bool _Registered;
    static readonly List<string> _Saves = new List<string>();
    static readonly string[] _StringKeys = { "KEY_0", "TASK_VALUE", "TASK_DATE", "LAST_TIME", "_KEY_8" };

    /// <summary>
    /// Removes the save files that a test wrote when it ends.
    /// </summary>
    public class DeleteSavesAttribute : BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            _Saves.ForEach(File.Delete);
            _Saves.Clear();
        }
    }

    public static string NewSave()
    {
        string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".save");
        _Saves.Add(save);
        return save;
    }

    /// <summary>
    /// A save past the first launch (lottery 0 at level 1, item 0 owned) with these "key=value"
    /// lines: money, the task's value and date and the saved times are strings, the rest ints.
    /// </summary>
    public static string Saved(params string[] prefs)
    {
        string save = NewSave();
        PlayerPrefs.FilePath = save;
        foreach (string p in prefs.Prepend("KEY_20=1").Prepend("KEY_10=1"))
        {
            string[] kv = p.Split('=', 2);
            if (_StringKeys.Contains(kv[0])) PlayerPrefs.SetString(kv[0], kv[1]);
            else PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
        }
        PlayerPrefs.Save();
        return save;
    }

    /// <summary>
    /// "key=value" lines that own items first to last.
    /// </summary>
    public static IEnumerable<string> Owned(int first, int last)
    {
        return Enumerable.Range(first, last - first + 1).Select(i => "KEY_2" + i + "=1");
    }

    /// <summary>
    /// Loads scene 0 on the given save (a new one when null) and runs its first frame.
    /// </summary>
    public static GameManager Start(string save = null)
    {
        if (!_Registered)
        {
            SceneBuilder.Register(Path.Combine(AppContext.BaseDirectory, "../../../../data"));
            _Registered = true;
        }
        PlayerPrefs.FilePath = save ?? NewSave();
        Util._LASTSCENE = -1;
        Host.QuitRequested = false;
        Host.Errors.Clear();
        Host.LoadScene(0);
        Host.Frame();
        return Game();
    }

    public static GameManager Game()
    {
        return UnityEngine.Object.FindObjectOfType<GameManager>();
    }

    public static string Do(string line)
    {
        return Program.Execute(line);
    }

    /// <summary>
    /// Opens the items tab and buys the item through the buy popup.
    /// </summary>
    public static void BuyItem(int item, bool withGems = false)
    {
        Do("TapView OnClicked_TapButton 3");
        Do("Item_" + item + " OnClicked_BuyButton");
        Do(withGems ? "BuyItemPopUp OnClicked_BuyWithCrystal" : "BuyItemPopUp OnClicked_BuyWithMoney");
    }

    /// <summary>
    /// The visible text of the object at that path, as `show` prints it.
    /// </summary>
    public static string Text(string path)
    {
        string line = Program.Show().Split(Environment.NewLine).FirstOrDefault(l => l.StartsWith(path + ": "));
        return line?.Substring(path.Length + 2);
    }
}
