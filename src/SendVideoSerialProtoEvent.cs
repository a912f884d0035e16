/// <summary>
/// Event carrying raw bytes in data under VIDEO_SEND_SERIAL_PROTO; protoid repeats the id given to
/// the base.
/// </summary>
public class SendVideoSerialProtoEvent : BaseEvent
{
    public byte[] data;
    public readonly int protoid = (int)VideoEventEnum.VIDEO_SEND_SERIAL_PROTO;
    public SendVideoSerialProtoEvent() : base((int)VideoEventEnum.VIDEO_SEND_SERIAL_PROTO)
    {
    }
}
