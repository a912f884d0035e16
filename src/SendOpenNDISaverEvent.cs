/// <summary>
/// Event with an isOpen flag and a path string, sent under VIDEO_OPEN_NDI_SAVER; protoid repeats
/// that id.
/// </summary>
public class SendOpenNDISaverEvent : BaseEvent
{
    public bool isOpen;
    public string path;
    public readonly int protoid = (int)VideoEventEnum.VIDEO_OPEN_NDI_SAVER;

    public SendOpenNDISaverEvent() : base((int)VideoEventEnum.VIDEO_OPEN_NDI_SAVER)
    {
    }
}
