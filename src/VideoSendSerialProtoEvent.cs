/// <summary>
/// Event pairing a caller-given proto_id with proto bytes, sent under VIDEO_SEND_SERIAL_PROTO.
/// </summary>
public class VideoSendSerialProtoEvent : BaseEvent
{
    public int proto_id;
    public byte[] proto;

    public VideoSendSerialProtoEvent(int _protoid) : base((int)VideoEventEnum.VIDEO_SEND_SERIAL_PROTO)
    {
        proto_id = _protoid;
    }
}
