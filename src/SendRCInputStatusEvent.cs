//发射机串口：发送键鼠状态
public class SendRCInputStatusEvent : BaseEvent
{
    public Input_Device_Status_RC input;
    /// <summary>
    /// Holds the same id passed to the base constructor, so both read EventDef.SendRCInputStatus.
    /// </summary>
    public readonly int protoid = EventDef.SendRCInputStatus;
    public SendRCInputStatusEvent(Input_Device_Status_RC _input) : base(EventDef.SendRCInputStatus)
    {
        input = _input;
    }
}
