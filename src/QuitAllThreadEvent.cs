/// <summary>
/// Event carrying EventDef.QuitAllThread; a RedundancyLinkThread that reads it leaves its loop
/// without dispatching it.
/// </summary>
public class QuitAllThreadEvent : BaseEvent
{
    public readonly int protoid = EventDef.QuitAllThread;
    public QuitAllThreadEvent() : base(EventDef.QuitAllThread)
    {
    }
}
