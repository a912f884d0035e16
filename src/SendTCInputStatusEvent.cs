/// <summary>
/// Event carrying an Input_Device_Status_TC value under SEND_TC_INPUT_STATUS; the parameterless
/// constructor leaves input at its default, while the other one sets it.
/// </summary>
public class SendTCInputStatusEvent : BaseEvent
{
    public Input_Device_Status_TC input;
    public readonly int protoid = (int)VideoEventEnum.SEND_TC_INPUT_STATUS;
    public SendTCInputStatusEvent() : base((int)VideoEventEnum.SEND_TC_INPUT_STATUS)
    {
    }

    public SendTCInputStatusEvent(Input_Device_Status_TC _input) : base((int)VideoEventEnum.SEND_TC_INPUT_STATUS)
    {
        input = _input;
    }
}
