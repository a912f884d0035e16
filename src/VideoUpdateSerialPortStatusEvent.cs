/// <summary>
/// Status text about the serial port; VideoSerialPortManager treats text starting with "Connected :
/// " plus a port name as connected and any other text as disconnected.
/// </summary>
public class VideoUpdateSerialPortStatusEvent : BaseEvent
{
    public string msg;
    public readonly int protoid = (int)VideoEventEnum.VIDEO_UPDATE_SERIAL_STATUS;
    public VideoUpdateSerialPortStatusEvent() : base((int)VideoEventEnum.VIDEO_UPDATE_SERIAL_STATUS)
    {

    }

    public VideoUpdateSerialPortStatusEvent(string _msg) : base((int)VideoEventEnum.VIDEO_UPDATE_SERIAL_STATUS)
    {
        msg = _msg;
    }
}
