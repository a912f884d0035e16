/// <summary>
/// Event with no payload, posted by VideoSerialPortManager.ClosePort to the VideoPortLoop under
/// VIDEO_CLOSE_SERIAL_PORT.
/// </summary>
public class VideoCloseSerialPortEvent : BaseEvent
{
    public readonly int protoid = (int)VideoEventEnum.VIDEO_CLOSE_SERIAL_PORT;
    public VideoCloseSerialPortEvent() : base((int)VideoEventEnum.VIDEO_CLOSE_SERIAL_PORT)
    {

    }
}
