/// <summary>
/// Event with an isOpen flag and a path string, sent under VIDEO_OPEN_AUTO_IP; protoid repeats that
/// id.
/// </summary>
public class SendOpenAutoIPEvent : BaseEvent
{
    public bool isOpen;
    public string path;
    public readonly int protoid = (int)VideoEventEnum.VIDEO_OPEN_AUTO_IP;
    public SendOpenAutoIPEvent() : base((int)VideoEventEnum.VIDEO_OPEN_AUTO_IP)
    {
    }
}
