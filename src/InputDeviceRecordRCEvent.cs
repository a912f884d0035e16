//发射机串口：已发送（或置零）的键鼠状态，供界面显示
public class InputDeviceRecordRCEvent : BaseEvent
{
    /// <summary>
    /// Input is a struct, so the event holds its own copy of the state.
    /// </summary>
    public Input_Device_Status_RC input;
    public readonly int protoid = EventDef.InputDeviceRecordRC;
    public InputDeviceRecordRCEvent(Input_Device_Status_RC _input) : base(EventDef.InputDeviceRecordRC)
    {
        input = _input;
    }
}
