/// <summary>
/// Names event ids for the loops: each member takes its value from an EventDef constant, so casting
/// a GameEvent to int gives the same id, such as ExitThread matching the QuitAllThread id that
/// stops worker loops.
/// </summary>
public enum GameEvent
{
    ExitThread = EventDef.QuitAllThread,
    UI_Event_StartTcpConnect = EventDef.StartClientTcpConnect,
    UI_Event_SendTcpProto = EventDef.SendClientTcpProto,
    UI_Event_CloseTcpConnectFromClient = EventDef.CloseClientTcp,
    UI_Event_TcpConnect_Success = EventDef.ConnectClientTcpSuccess,
    UI_Event_Close_TcpConnect_Success = EventDef.DisconnectClientTcpSuccess,
    UI_Event_StartListenUDP = EventDef.StartClientUdpListen,
    UI_Event_StopListenUDP = EventDef.StopClientUdpListen,
    UI_Event_TcpConnectFinished = EventDef.ClientConnectIAsyncResult,
    Robot_SendUDPProto = EventDef.SendRobotUDProto,
}
