using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does: the scenes come from the same builder, the save from a
/// file of the test's own.
/// </summary>
public static class Play
{
    static bool _Registered;

    public static string NewSave()
    {
        return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".save");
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
    /// The visible text of the object at that path, as `show` prints it.
    /// </summary>
    public static string Text(string path)
    {
        string line = Program.Show().Split(Environment.NewLine).FirstOrDefault(l => l.StartsWith(path + ": "));
        return line?.Substring(path.Length + 2);
    }
}
