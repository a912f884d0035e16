/// <summary>
/// 收到的协议：id 为协议号，proto 为按 ProtoDef.GetType 解出的协议对象（未知协议为 null）
/// </summary>
public class RecvProtoEvent : BaseEvent
{
    public ProtoClientHeader header;
    public object proto;

    public RecvProtoEvent(int protoid) : base(protoid)
    {
    }
}
