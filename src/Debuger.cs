/// <summary>
/// 带标签的日志，可在任意线程调用
/// </summary>
public static class Debuger
{
    /// <summary>
    /// Every tagged overload ends in a line "[TAG] message" built from the enum member's name, e.g.
    /// "[GAMESERVICE] text".
    /// </summary>
    public static void Log(DebugLogEnum tag, string msg)
    {
        UnityEngine.Debug.Log("[" + tag + "] " + msg);
    }

    /// <summary>
    /// args go through string.Format, so a literal brace in format must be doubled or Format
    /// throws.
    /// </summary>
    public static void Log(DebugLogEnum tag, string format, params object[] args)
    {
        Log(tag, string.Format(format, args));
    }

    public static void Log(DebugLogEnum tag, string[] msgs)
    {
        // The parts are joined with no separator, and null entries count as empty.
        Log(tag, string.Concat(msgs));
    }

    public static void Log(string tag, string msg)
    {
        UnityEngine.Debug.Log("[" + tag + "] " + msg);
    }

    public static void Log(string tag, string[] msgs)
    {
        Log(tag, string.Concat(msgs));
    }

    public static void LogFormat(DebugLogEnum tag, string format, params object[] args)
    {
        Log(tag, string.Format(format, args));
    }

    public static void Warning(string tag, string format, params object[] args)
    {
        // Goes to Unity's warning channel, with args formatted the same way as the other
        // overloads.
        UnityEngine.Debug.LogWarning("[" + tag + "] " + string.Format(format, args));
    }

    public static void LogError(DebugLogEnum tag, string msg)
    {
        UnityEngine.Debug.LogError("[" + tag + "] " + msg);
    }

    public static void LogError(DebugLogEnum tag, string format, params object[] args)
    {
        LogError(tag, string.Format(format, args));
    }

    public static void LogError(string tag, string msg)
    {
        UnityEngine.Debug.LogError("[" + tag + "] " + msg);
    }

    /// <summary>
    /// Another name for LogError with an enum tag, with the same output.
    /// </summary>
    public static void Error(DebugLogEnum tag, string msg)
    {
        LogError(tag, msg);
    }
}
