/// <summary>
/// Event posted by VideoSerialPortManager.OpenPort to the VideoPortLoop, carrying the name of the
/// port to open.
/// </summary>
public class VideoOpenSerialPortEvent : BaseEvent
{
    public string portname;
    public readonly int protoid = (int)VideoEventEnum.VIDEO_OPEN_SERIAL_PORT;
    public VideoOpenSerialPortEvent() : base((int)VideoEventEnum.VIDEO_OPEN_SERIAL_PORT)
    {
    }
}
