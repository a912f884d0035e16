/// <summary>
/// Event carrying an ip string and a port number under UDP_START_CONNECT; protoid repeats the base
/// id.
/// </summary>
public class StartUDPConnectEvent : BaseEvent
{
    public string ip;
    public int port;
    public readonly int protoid = (int)EventEnum.UDP_START_CONNECT;
    public StartUDPConnectEvent() : base((int)EventEnum.UDP_START_CONNECT)
    {
    }
}
