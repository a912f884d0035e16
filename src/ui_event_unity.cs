/// <summary>
/// Each event passes its id to BaseEvent and repeats the same number in protoid, so the two must be
/// changed together.
/// </summary>
public class UIShowMessageEvent : BaseEvent
{
	public string msg;
	public readonly int protoid = 2502;

	public UIShowMessageEvent() : base(2502) { }
	public UIShowMessageEvent(string _msg) : base(2502)
	{
		msg = _msg;
	}
}

/// <summary>
/// 连接仿真机的Event
/// </summary>
public class UILoginStatusEvent : BaseEvent
{
	public string msg;
	public readonly int protoid = 2503;
	public UILoginStatusEvent() : base(2503) { }

	public UILoginStatusEvent(string _msg) : base(2503)
	{
		msg = _msg;
	}
}

/// <summary>
/// 基地防御状态改变event
/// </summary>
public class UIBaseDefenceStatusEvent : BaseEvent
{
	public int shieldTeamID;          // 护盾队伍Id
	public int isShield;              // 是否开启护盾
	public readonly int protoid = 2504;

	public UIBaseDefenceStatusEvent() : base(2504) { }
}

/// <summary>
/// 基地被击中状态改变event
/// </summary>
public class UIBaseBeHitEvent : BaseEvent
{
	public int teamid;                // 被击中的队伍ID
	public readonly int protoid = 2505;

	public UIBaseBeHitEvent() : base(2505) { }
	public UIBaseBeHitEvent(int _teamid) : base(2505)
	{
		teamid = _teamid;
	}
}

/// <summary>
/// 机器人buff状态变化
/// </summary>
public class UIBuffChangeEvent : BaseEvent
{
	public int robotid;               // 机器人ID
	public int op;                    // 操作码
	public BuffData buffdata;
	public readonly int protoid = 2506;

	/// <summary>
	/// The parameterless constructor leaves buffdata null and robotid and op at 0.
	/// </summary>
	public UIBuffChangeEvent() : base(2506) { }
	public UIBuffChangeEvent(BuffData _buffdata) : base(2506)
	{
		buffdata = _buffdata;
	}
}
