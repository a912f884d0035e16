/// <summary>
/// Gives TCP, UDP and thread-quit names to EventDef ids: each member equals its EventDef constant,
/// so a cast to int yields the id that EventLoop handlers are registered under.
/// </summary>
public enum EventEnum
{
    QUIT_THIRDPARTY_THREAD = EventDef.QuitAllThread,
    START_TCP_CONNECT = EventDef.StartClientTcpConnect,
    SEND_TCP_PROTO = EventDef.SendClientTcpProto,
    CLOSE_TCP = EventDef.CloseClientTcp,
    START_UDP_LISTEN = EventDef.StartClientUdpListen,
    STOP_UDP_LISTEN = EventDef.StopClientUdpListen,
    ASYNC_TCP_RESULT = EventDef.ClientConnectIAsyncResult,
    UDP_START_CONNECT = EventDef.StartClientUDPConnect,
    SEND_UDP_PROTO = EventDef.SendClientUDPProto,
}
