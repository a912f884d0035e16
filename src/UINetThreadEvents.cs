/*
 * Defines the events passed between the main loop, UINetManager and UINetThread for TCP connect,
 * send and close and for UDP listening. Each class hands its GameEvent id to BaseEvent and repeats
 * the same id in a readonly protoid field; some also carry a payload.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

public class StartTcpConnectEvent : BaseEvent
{
    /// <summary>
    /// Passed unchanged to TcpClient.BeginConnect, which also accepts a host name; a null ip ends
    /// in the ArgumentNullException branch of OnStartConnect.
    /// </summary>
    public string ip;
    public int port;
    public readonly int protoid = (int)GameEvent.UI_Event_StartTcpConnect;
    public StartTcpConnectEvent() : base((int)GameEvent.UI_Event_StartTcpConnect)
    {
    }
}

//发送Tcp协议数据包
public class SendClientTcpProtoEvent : BaseEvent
{
    /// <summary>
    /// A complete frame, header included, written to the TCP stream as it is.
    /// </summary>
    public byte[] data;
    public readonly int protoid = (int)GameEvent.UI_Event_SendTcpProto;
    public SendClientTcpProtoEvent() : base((int)GameEvent.UI_Event_SendTcpProto)
    {
    }
}

//关闭Tcp连接
public class CloseClientTcpEvent : BaseEvent
{
    public readonly int protoid = (int)GameEvent.UI_Event_CloseTcpConnectFromClient;
    public CloseClientTcpEvent() : base((int)GameEvent.UI_Event_CloseTcpConnectFromClient)
    {
    }
}

//连接Tcp成功
public class ConnectClientTcpSuccssEvent : BaseEvent
{
    /// <summary>
    /// The same TcpClient object that UINetThread keeps using and closes later.
    /// </summary>
    public TcpClient client;
    public readonly int protoid = (int)GameEvent.UI_Event_TcpConnect_Success;
    public ConnectClientTcpSuccssEvent() : base((int)GameEvent.UI_Event_TcpConnect_Success)
    {
    }

    public ConnectClientTcpSuccssEvent(TcpClient _tcp) : base((int)GameEvent.UI_Event_TcpConnect_Success)
    {
        client = _tcp;
    }
}

//关闭Tcp连接成功
public class CloseClientTcpSuccess : BaseEvent
{
    public readonly int protoid = (int)GameEvent.UI_Event_Close_TcpConnect_Success;
    public CloseClientTcpSuccess() : base((int)GameEvent.UI_Event_Close_TcpConnect_Success)
    {
    }
}

//开启Udp广播监听
public class StartClientUdpListenEvent : BaseEvent
{
    public readonly int protoid = (int)GameEvent.UI_Event_StartListenUDP;
    public StartClientUdpListenEvent() : base((int)GameEvent.UI_Event_StartListenUDP)
    {
    }
}

//关闭Udp广播监听
public class StopClientUdpListenEvent : BaseEvent
{
    public readonly int protoid = (int)GameEvent.UI_Event_StopListenUDP;
    public StopClientUdpListenEvent() : base((int)GameEvent.UI_Event_StopListenUDP)
    {
    }
}

//连接tcp回调
public class ClientConnectIAsyncResultEvent : BaseEvent
{
    /// <summary>
    /// OnConnectResult reads result.IsCompleted, so events built for it need this set through the
    /// second constructor.
    /// </summary>
    public IAsyncResult result;
    public readonly int protoid = (int)GameEvent.UI_Event_TcpConnectFinished;
    public ClientConnectIAsyncResultEvent() : base((int)GameEvent.UI_Event_TcpConnectFinished)
    {
    }

    public ClientConnectIAsyncResultEvent(IAsyncResult _res) : base((int)GameEvent.UI_Event_TcpConnectFinished)
    {
        result = _res;
    }
}
