/// <summary>
/// Tags for Debuger log lines, printed inside brackets before the message.
/// </summary>
public enum DebugLogEnum
{
    GAMESERVICE,
}
