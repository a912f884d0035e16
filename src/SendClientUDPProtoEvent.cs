/// <summary>
/// Carries a finished header-plus-body packet that VideoRecordThread.OnSendProto sends as one
/// datagram.
/// </summary>
public class SendClientUDPProtoEvent : BaseEvent
{
    public byte[] data;
    public readonly int protoid = (int)EventEnum.SEND_UDP_PROTO;
    public SendClientUDPProtoEvent() : base((int)EventEnum.SEND_UDP_PROTO)
    {
    }
}
