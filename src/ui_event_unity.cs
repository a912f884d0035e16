/// <summary>
/// Each event passes its EventDef id to BaseEvent and repeats the same id in protoid.
/// </summary>
public class UIShowMessageEvent : BaseEvent
{
	public string msg;
	public readonly int protoid = EventDef.UIShowMessage;

	public UIShowMessageEvent() : base(EventDef.UIShowMessage) { }
	public UIShowMessageEvent(string _msg) : base(EventDef.UIShowMessage)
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
	public readonly int protoid = EventDef.UILoginStatus;
	public UILoginStatusEvent() : base(EventDef.UILoginStatus) { }

	public UILoginStatusEvent(string _msg) : base(EventDef.UILoginStatus)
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
	public readonly int protoid = EventDef.UIBaseDefenceStatus;

	public UIBaseDefenceStatusEvent() : base(EventDef.UIBaseDefenceStatus) { }
}

/// <summary>
/// 基地被击中状态改变event
/// </summary>
public class UIBaseBeHitEvent : BaseEvent
{
	public int teamid;                // 被击中的队伍ID
	public readonly int protoid = EventDef.UIBaseBeHit;

	public UIBaseBeHitEvent() : base(EventDef.UIBaseBeHit) { }
	public UIBaseBeHitEvent(int _teamid) : base(EventDef.UIBaseBeHit)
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
	public readonly int protoid = EventDef.UIBuffChange;

	/// <summary>
	/// The parameterless constructor leaves buffdata null and robotid and op at 0.
	/// </summary>
	public UIBuffChangeEvent() : base(EventDef.UIBuffChange) { }
	public UIBuffChangeEvent(BuffData _buffdata) : base(EventDef.UIBuffChange)
	{
		buffdata = _buffdata;
	}
}
