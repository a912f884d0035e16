//发往机器人主机的UDP数据包
public class SendRobotUDPProtoEvent : BaseEvent
{
    /// <summary>
    /// Not set by the constructor, so it stays null until assigned.
    /// </summary>
    public byte[] data;
    public readonly int protoid = (int)GameEvent.Robot_SendUDPProto;
    public SendRobotUDPProtoEvent() : base((int)GameEvent.Robot_SendUDPProto)
    {
    }
}
