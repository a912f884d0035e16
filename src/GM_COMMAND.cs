/*
 * Holds the command words as string constants, each value spelling its constant's name without the
 * GM_CMD_ prefix.
 */
using UnityEngine;

/// <summary>
/// 指令枚举
/// </summary>
public class GM_COMMAND
{
	/// <summary>
	/// These are const, so their values are compiled into calling code. Assemblies built against an
	/// old value keep it until they are rebuilt.
	/// </summary>
	public const string GM_CMD_STARTGAME = "STARTGAME";
    public const string GM_CMD_RESETGAME = "RESETGAME";
	public const string GM_CMD_SELFCHECK = "SELFCHECK";
	public const string GM_CMD_PREPAREGAME = "PREPAREGAME";

    public const string GM_CMD_RESETALLROBOTS = "RESETALLROBOTS";
    public const string GM_CMD_KILLALLROBOTS = "KILLALLROBOTS";

    public const string GM_CMD_WIN = "WIN";
    public const string GM_CMD_WARNING = "WARNING";
    public const string GM_CMD_PENALTY = "PENALTY";

    public const string GM_CMD_ADDBUFF = "ADDBUFF";
    public const string GM_CMD_REMOVEBUFF = "REMOVEBUFF";
    public const string GM_CMD_REMOVEALLBUFF = "REMOVEALLBUFF";
}
