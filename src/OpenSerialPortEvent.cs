//发射机串口：打开串口
public class OpenSerialPortEvent : BaseEvent
{
    /// <summary>
    /// GameManager fills this from the SerialPort setting before posting the event.
    /// </summary>
    public string portname;
    public readonly int protoid = EventDef.OpenSerialPort;
    public OpenSerialPortEvent() : base(EventDef.OpenSerialPort)
    {
    }
}
