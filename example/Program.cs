using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds scene 0 and runs the frame loop. Each typed line stands in for a tap:
/// `object method [args]` taps a button on screen that sends that handler to the named object,
/// `wait seconds` runs the game, `show` prints every visible text. End of input pauses the game
/// (it saves) and quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : "data";
        PlayerPrefs.FilePath = args.Length > 1 ? args[1] : "game.save";
        SceneBuilder.Register(data);
        Host.LoadScene(0);
        Host.Frame();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Execute(line));
        }
        Host.Pause(true);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Carries out one typed line and says what it did.
    /// </summary>
    public static string Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        if (words[0] == "wait")
        {
            Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return "> " + line;
        }
        if (words[0] == "show")
        {
            return Show();
        }
        string result = Tap(words[0], words.Length > 1 ? words[1] : "", words.Skip(2).ToArray());
        Host.Frame();
        return result;
    }

    /// <summary>
    /// Every visible text, with the path of its object: the stand-in for the screen.
    /// </summary>
    public static string Show()
    {
        var texts = Resources.FindObjectsOfTypeAll<GameObject>().Where(go => go.transform.parent == null)
            .SelectMany(go => go.GetComponentsInChildren<Text>(false))
            .Where(t => t.enabled && !string.IsNullOrEmpty(t.text));
        return string.Join(Environment.NewLine, texts.Select(t => Path(t.transform) + ": " + t.text.Replace("\n", " / ")));
    }

    static string Path(Transform t)
    {
        return t.parent == null || t.parent.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
    }

    static string Tap(string objectName, string method, string[] args)
    {
        try
        {
            if (!SceneBuilder.Click(objectName, method, args))
            {
                return "not tappable now: " + objectName + " " + method;
            }
        }
        catch (TargetInvocationException e)
        {
            return "error: " + e.InnerException;
        }
        return "> " + objectName + " " + method + (args.Length > 0 ? " " + string.Join(" ", args) : "");
    }
}
