/*
 * Runs the client's network thread, which owns one TCP connection and one multicast UDP listener
 * and touches them only from its own loop. Queued events are dispatched first; when the queue is
 * empty both sockets are polled, and the thread sleeps 1 ms if neither had data. Incoming bytes
 * are cut into frames of a ProtoClientHeader plus datalen payload bytes, decoded through ProtoDef
 * and posted as RecvProtoEvent: TCP protoids 502 to 506 go to the redundancy downlink loop and all
 * others to the main loop. Connecting is asynchronous; the BeginConnect callback posts its result
 * back onto this loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.InteropServices;

public class UINetThread : WorkerThread
{
    TcpClient m_tcpclient;
    NetworkStream m_tcpstream;
    /// <summary>
    /// Holds TCP bytes not yet parsed; m_tcpcacheLen counts the valid bytes from index 0, and a
    /// partial frame waits here for the next read.
    /// </summary>
    byte[] m_tcpcache = new byte[20000];
    int m_tcpcacheLen;

    UdpClient m_udpclient;
    byte[] m_udpcache = new byte[10240];
    int m_udpcacheLen;

    /// <summary>
    /// True from BeginConnect until its result is handled, so connect requests arriving in between
    /// are ignored.
    /// </summary>
    bool m_bConnecting;

    public UINetThread(EventLoop loop) : base(loop)
    {
    }

    protected override void WorkerProc()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "NetThread Start");
        EventLoop eventloop = ThreadPool.UINetLoop;

        eventloop.AddEvent((int)EventEnum.SEND_TCP_PROTO, OnSendProto);
        eventloop.AddEvent((int)EventEnum.START_TCP_CONNECT, OnStartConnect);
        eventloop.AddEvent((int)EventEnum.CLOSE_TCP, OnCloseConnect);
        eventloop.AddEvent((int)EventEnum.START_UDP_LISTEN, OnStartListenUDP);
        eventloop.AddEvent((int)EventEnum.STOP_UDP_LISTEN, OnStopListenUDP);
        eventloop.AddEvent((int)EventEnum.ASYNC_TCP_RESULT, OnConnectResult);

        while (true)
        {
            BaseEvent ev = eventloop.GetEvent();
            if (ev == null)
            {
                try
                {
                    // The single & evaluates both calls, so UDP is polled even when TCP had data
                    // on this pass.
                    if (OnReceiveTCPProto() == false & OnReceiveUDPProto() == false)
                    {
                        Thread.Sleep(1);
                    }
                }
                catch (System.Exception e)
                {
                    // Any receive error throws away both caches, including any partly received
                    // frame.
                    m_udpcacheLen = 0;
                    m_tcpcacheLen = 0;
                    Debuger.LogError(DebugLogEnum.GAMESERVICE, "Recv TCP or UDP Error\n");
                    Debuger.LogError(DebugLogEnum.GAMESERVICE, e.Message + e.StackTrace + e.Source);
                }
            }
            else
            {
                if (ev.id == (int)EventEnum.QUIT_THIRDPARTY_THREAD)
                {
                    break;
                }

                eventloop.SendEvent(ev);
            }
        }

        OnDestroy();
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Exit NetThread");
    }

    void OnDestroy()
    {
        if (m_tcpclient != null)
        {
            m_tcpclient.Close();
            m_tcpclient = null;
        }
        if (m_tcpstream != null)
        {
            m_tcpstream.Close();
            m_tcpstream = null;
        }
    }
    void OnConnectResult(ClientConnectIAsyncResultEvent ev)
    {
        // A callback that arrives after the client was closed falls into the failure branch,
        // because m_tcpclient is then null.
        if (ev.result.IsCompleted == true && m_tcpclient != null && m_tcpclient.Connected == true)
        {
            // Writes give up after 50 ms, and a write failure then closes the connection in
            // OnSendProto.
            m_tcpclient.SendTimeout = 50;
            m_tcpstream = m_tcpclient.GetStream();
            ThreadPool.MainLoop.PostEvent(new ConnectClientTcpSuccssEvent(m_tcpclient));
            Debuger.Log(DebugLogEnum.GAMESERVICE, "Tcp Ready");
        }
        else
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, "Tcp Failed");
            ThreadPool.MainLoop.PostEvent(new UILoginStatusEvent("TCP连接失败"));
        }
        // Cleared on both outcomes so the next connect request is accepted.
        m_bConnecting = false;
    }
    void OnStartConnect(StartTcpConnectEvent ev)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "发起tcp连接，当前连接状态为{0}", m_bConnecting == true ? "连接" : "未连接");

        try
        {
            if (m_bConnecting)
            {
                Debuger.Log(DebugLogEnum.GAMESERVICE, "TCP为连接状态");
                // A pending connect reports its own result when it completes.
                if (m_tcpclient != null && m_tcpclient.Connected)
                {
                    ThreadPool.MainLoop.PostEvent(new ConnectClientTcpSuccssEvent(m_tcpclient));
                }
                return;
            }

            // Any previous client is torn down before a new one is made, so at most one TcpClient
            // is alive; the stream reference is dropped with it.
            if (m_tcpclient != null)
            {
                if (m_tcpclient.Connected)
                {
                    m_tcpclient.Client.Disconnect(false);
                }
                m_tcpclient.Close();
                m_tcpclient = null;
                m_tcpstream = null;
                Debuger.LogError(DebugLogEnum.GAMESERVICE, "开始连接，tcp不为空，主动断开连接");
            }
            m_tcpclient = new TcpClient();
            m_tcpclient.BeginConnect(ev.ip, ev.port, OnConnectCallback, null);
            // Set only after BeginConnect returns, so a throwing BeginConnect leaves the flag
            // false.
            m_bConnecting = true;
        }
        catch (ArgumentNullException e)
        {
            if (m_tcpclient != null)
            {
                if (m_tcpclient.Connected)
                {
                    m_tcpclient.Client.Disconnect(false);
                }
                m_tcpclient.Close();
                m_tcpclient = null;
                m_tcpstream = null;
            }
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "关闭或开启TCP捕获到异常");
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "ArgumentNullException: {0}", e);
            // Besides tearing the client down, this drops every event still queued on this loop,
            // including any pending sends.
            m_loop.ClearEventQueue();
        }
        catch (SocketException e)
        {
            if (m_tcpclient != null)
            {
                if (m_tcpclient.Connected)
                {
                    m_tcpclient.Client.Disconnect(false);
                }
                m_tcpclient.Close();
                m_tcpclient = null;
                m_tcpstream = null;
            }
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "关闭或开启TCP捕获到异常");
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "SocketException: {0}", e);
            m_loop.ClearEventQueue();
        }
    }

    void OnConnectCallback(IAsyncResult ar)
    {
        // Runs on a thread-pool thread, so it only posts the result back instead of touching the
        // socket.
        m_loop.PostEvent(new ClientConnectIAsyncResultEvent(ar));
    }

    void OnCloseConnect(CloseClientTcpEvent ev)
    {
        CloseTcpConnection();
    }

    void CloseTcpConnection()
    {
        try
        {
            if (m_tcpclient != null)
            {
                // After a failed or pending connect there is no connection to end and no stream.
                if (m_tcpclient.Connected)
                {
                    m_tcpclient.Client.Disconnect(false);
                }
                m_tcpstream?.Close();
                m_tcpclient.Close();
                m_tcpstream = null;
                m_tcpclient = null;
                // The close notice is posted only when a client existed; UINetManager answers it
                // by stopping UDP listening and resetting the login state.
                ThreadPool.MainLoop.PostEvent(new CloseClientTcpSuccess());
                Debuger.Log(DebugLogEnum.GAMESERVICE, "Close Tcp successful");
            }
        }
        catch
        {
            m_tcpclient.Client.Disconnect(false);
            m_tcpstream.Close();
            m_tcpclient.Close();
            m_tcpstream = null;
            m_tcpclient = null;
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "Tcp close fail");
        }
    }

    void OnSendProto(SendClientTcpProtoEvent ev)
    {
        byte[] data = ev.data;
        try
        {
            if (m_tcpstream != null)
            {
                // Data is dropped without error while there is no stream, that is, before a
                // connect completes or after a close.
                m_tcpstream.Write(data, 0, data.Length);
            }            
        }
        catch (Exception e)
        {
            // A failed write closes the connection, which in turn posts CloseClientTcpSuccess to
            // the main loop.
            CloseTcpConnection();
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "[func OnSendProto]TCP 写入失败导致手动关闭tcp 连接");
            Debuger.LogError(DebugLogEnum.GAMESERVICE, e.Message + e.StackTrace);
        }
    }

    // tcp recv package to main thread
    bool OnReceiveTCPProto()
    {
        if (m_tcpstream == null || m_tcpclient == null)
        {
            return false;
        }

        if (m_tcpstream.DataAvailable == false)
        {
            return false;
        }

        // Reads only into the free tail of the cache. A total of 0 after the read means Read
        // returned nothing while the cache was empty, as it does when the peer has closed, and the
        // throw is handled by the worker loop's catch.
        m_tcpcacheLen += m_tcpstream.Read(m_tcpcache, m_tcpcacheLen, m_tcpcache.Length - m_tcpcacheLen);
        if (m_tcpcacheLen == 0)
        {
            throw new System.Exception("OnReceiveProto No Data\n");
        }

        SearchTCPPackage();

        return true;
    }

    void SearchTCPPackage()
    {
        int headerLen = Marshal.SizeOf(typeof(ProtoClientHeader));

        while (true)
        {
            if (m_tcpcacheLen < 0)
            {
                throw new System.Exception("SearchPackage m_index < 0");
            }

            if (m_tcpcacheLen == 0)
            {
                return;
            }

            if (m_tcpcacheLen < headerLen)
            {
                return;
            }

            // check prefix
            if (m_tcpcache[0] != 0xF1)
            {
                // Drops bytes up to the next 0xF1; the length check after it is needed because
                // this can shrink the cache below a header or to zero.
                RelocateTcpHeader();
            }

            if (m_tcpcacheLen < headerLen)
            {
                return;
            }

            ProtoClientHeader h = (ProtoClientHeader)ProtoManager.BytesToStruct(m_tcpcache, 0, typeof(ProtoClientHeader));

            // Waits for the whole frame. With header length H and datalen 10, a cache of H + 15
            // bytes yields one event here, and the 5 leftover bytes move to index 0 for the next
            // pass.
            if (m_tcpcacheLen < headerLen + h.datalen)
            {
                return;
            }
            // 接收到数据包
            byte[] data = new byte[h.datalen];
            Array.Copy(m_tcpcache, headerLen, data, 0, data.Length);

            Type proto_type = ProtoDef.GetType(h.protoid);
            object proto = null;
            // Unknown protoids still produce an event, with proto left null and the header kept.
            if (proto_type != null)
            {
                proto = ProtoManager.BytesToStruct(data, 0, proto_type);
            }

            RecvProtoEvent ev = new RecvProtoEvent(h.protoid);
            ev.header = h;
            ev.proto = proto;

            if (h.protoid==502|| h.protoid==503 || h.protoid==504|| h.protoid==505|| h.protoid==506)
            {
                ThreadPool.RedundancyDownLinkLoop.PostEvent(ev);
            }
            else
            {
                ThreadPool.MainLoop.PostEvent(ev);
            }


            // When the frame used every buffered byte the cache is simply emptied; otherwise the
            // rest is shifted to the front and the loop looks for another frame.
            if (m_tcpcacheLen == data.Length + headerLen)
            {
                m_tcpcacheLen = 0;
                return;
            }

            Array.Copy(m_tcpcache, headerLen + data.Length, m_tcpcache, 0, m_tcpcacheLen - data.Length - headerLen);
            m_tcpcacheLen = m_tcpcacheLen - data.Length - headerLen;
        }
    }

    // udp port

    void OnStartListenUDP(StartClientUdpListenEvent ev)
    {
        try
        {
            // Starting again first closes the current listener, so this thread never holds two
            // sockets on the port.
            if (m_udpclient != null)
            {
                StopListenUDP();
            }

            m_udpclient = new UdpClient(53628); // 接收广播的端口
            m_udpclient.JoinMulticastGroup(IPAddress.Parse("239.255.43.22"));// 组播地址
            Debuger.Log(DebugLogEnum.GAMESERVICE, "Udp Ready");
        }
        catch (Exception e)
        {
            m_udpclient = null;
            Debuger.Log(DebugLogEnum.GAMESERVICE, e.Message);
        }
    }
    void OnStopListenUDP(StopClientUdpListenEvent ev)
    {
        StopListenUDP();
    }
    void StopListenUDP()
    {
        try
        {
            if (m_udpclient != null)
            {
                m_udpclient.Close();
                m_udpclient = null;
                Debuger.Log(DebugLogEnum.GAMESERVICE, "Udp Closed");
            }
        }
        catch (Exception e)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, e.Message);
        }
    }

    bool OnReceiveUDPProto()
    {
        if (m_udpclient == null)
        {
            return false;
        }

        if (m_udpclient.Available == 0)
        {
            return false;
        }

        IPEndPoint point = null;
        byte[] data = m_udpclient.Receive(ref point);
        // Each datagram is parsed on its own; one larger than the 10240-byte cache is discarded
        // whole, and returning true still counts as activity.
        if (data.Length > m_udpcache.Length)
        {
            m_udpcacheLen = 0;
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "Recv UDP package too large: {0}", data.Length);
            return true;
        }
        Array.Copy(data, m_udpcache, data.Length);
        m_udpcacheLen = data.Length;
        // An empty datagram throws, and the worker loop's catch handles it.
        if (m_udpcacheLen == 0)
        {
            throw new System.Exception("OnReceiveProto No Data\n");
        }

        SearchUDPPackage();
        // Leftover bytes of an incomplete frame are discarded, so a frame cannot span two
        // datagrams.
        m_udpcacheLen = 0;

        return true;
    }

    void SearchUDPPackage()
    {
        int headerLen = Marshal.SizeOf(typeof(ProtoClientHeader));

        while (true)
        {
            if (m_udpcacheLen < 0)
            {
                throw new System.Exception("SearchPackage m_index < 0");
            }

            if (m_udpcacheLen == 0)
            {
                return;
            }

            if (m_udpcacheLen < headerLen)
            {
                return;
            }

            // Unlike the TCP path there is no 0xF1 check here, and every UDP frame goes to the
            // main loop regardless of protoid.
            ProtoClientHeader h = (ProtoClientHeader)ProtoManager.BytesToStruct(m_udpcache, 0, typeof(ProtoClientHeader));

            if (m_udpcacheLen < headerLen + h.datalen)
            {
                return;
            }
            // 接收到数据包
            byte[] data = new byte[h.datalen];
            Array.Copy(m_udpcache, headerLen, data, 0, data.Length);

            Type proto_type = ProtoDef.GetType(h.protoid);
            object proto = null;
            if (proto_type != null)
            {
                proto = ProtoManager.BytesToStruct(data, 0, proto_type);
            }

            RecvProtoEvent ev = new RecvProtoEvent(h.protoid);
            ev.header = h;
            ev.proto = proto;
            ThreadPool.MainLoop.PostEvent(ev);

            if (m_udpcacheLen == data.Length + headerLen)
            {
                m_udpcacheLen = 0;
                return;
            }

            Array.Copy(m_udpcache, headerLen + data.Length, m_udpcache, 0, m_udpcacheLen - data.Length - headerLen);
            m_udpcacheLen -= data.Length + headerLen;
        }
    }

    void RelocateTcpHeader()
    {
        // Starts at 1 since index 0 is already known not to be 0xF1. For a cache starting 00 07 F1
        // with 10 valid bytes, i becomes 2 and 8 bytes remain; with no 0xF1 at all, i equals the
        // length and the cache empties.
        int i = 1;
        for (; i < m_tcpcacheLen; ++i)
        {
            if (m_tcpcache[i] == 0xF1)
            {
                break;
            }
        }
        Array.Copy(m_tcpcache, i, m_tcpcache, 0, m_tcpcacheLen - i);
        m_tcpcacheLen -= i;
    }
}
