//界面事件号
public enum WorldEventType
{
    /// <summary>
    /// The only member, fixed at 2506 rather than counted from zero.
    /// </summary>
    WorldEventTypeBuffChange = 2506,
}
