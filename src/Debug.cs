/*
 * Mirrors UnityEngine.Debug with the same static names and signatures: the two properties forward
 * straight to the engine, while each drawing and logging method is marked Conditional on
 * ENABLE_LOG. Code compiled without that symbol drops the calls entirely, including evaluation of
 * their arguments, so message strings are not built.
 */
using System;

// Logging calls are stripped out of builds unless ENABLE_LOG is defined.
public class Debug
{
    /// <summary>
    /// Both accessors pass through to UnityEngine.Debug, so this property works whether or not
    /// ENABLE_LOG is defined.
    /// </summary>
    public static bool developerConsoleVisible
    {
        get { return UnityEngine.Debug.developerConsoleVisible; }
        set { UnityEngine.Debug.developerConsoleVisible = value; }
    }

    /// <summary>
    /// Read-only, matching the engine property it forwards.
    /// </summary>
    public static bool isDebugBuild
    {
        get { return UnityEngine.Debug.isDebugBuild; }
    }

    /// <summary>
    /// The Conditional attribute applies at each call site: whether a call survives depends on
    /// ENABLE_LOG in the caller's compilation, not in this file.
    /// </summary>
    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void Break()
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void ClearDeveloperConsole()
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void DebugBreak()
    {
    }

    /// <summary>
    /// The DrawLine and DrawRay overloads take the same parameter lists as the engine's, so calls
    /// written against those lists compile against this class.
    /// </summary>
    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color, float duration)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end, UnityEngine.Color color, float duration, bool depthTest)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void DrawRay(UnityEngine.Vector3 start, UnityEngine.Vector3 dir)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void DrawRay(UnityEngine.Vector3 start, UnityEngine.Vector3 dir, UnityEngine.Color color)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void DrawRay(UnityEngine.Vector3 start, UnityEngine.Vector3 dir, UnityEngine.Color color, float duration)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void DrawRay(UnityEngine.Vector3 start, UnityEngine.Vector3 dir, UnityEngine.Color color, float duration, bool depthTest)
    {
    }

    /// <summary>
    /// Log, LogWarning, LogError and LogException each have a context overload taking a
    /// UnityEngine.Object, as in the engine API.
    /// </summary>
    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void Log(object message)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void Log(object message, UnityEngine.Object context)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void LogError(object message)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void LogError(object message, UnityEngine.Object context)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void LogException(Exception exception)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void LogException(Exception exception, UnityEngine.Object context)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void LogWarning(object message)
    {
    }

    [System.Diagnostics.Conditional("ENABLE_LOG")]
    public static void LogWarning(object message, UnityEngine.Object context)
    {
    }
}
