using System;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.InteropServices;
using System.Net;

public class VideoRecordThread : WorkerThread
{
    UdpClient m_udpclient;
    /// <summary>
    /// Receive buffer; a datagram longer than 10240 bytes is dropped instead of copied in.
    /// </summary>
    byte[] m_udpcache = new byte[10240];
    /// <summary>
    /// Count of valid bytes in m_udpcache; it is reset to 0 after each datagram is parsed and after
    /// any receive error.
    /// </summary>
    int m_udpcacheLen;

    /// <summary>
    /// Destination of every outgoing packet: local port 60237, set once when the thread starts.
    /// </summary>
    IPEndPoint m_udpEndPoint;

    bool m_bConnecting;

    public const int Listen_VIDEO_PORT = 60238;

    public VideoRecordThread(EventLoop loop) : base(loop)
    {
    }

    protected override void WorkerProc()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "VideoRecordThread Start");
        EventLoop eventloop = ThreadPool.VideoRecordLoop;

        // Routes the packets posted by VideoRecordManager.SendProto to OnSendProto.
        eventloop.AddEvent((int)EventEnum.SEND_UDP_PROTO, OnSendProto);

        m_udpEndPoint = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 60237);
        // If binding fails, m_udpclient stays null and the loop keeps running: sends are skipped
        // and each poll returns false.
        StartListenUDP();

        while (true)
        {
            // A null result means no event is queued, so this pass polls the socket instead.
            BaseEvent ev = eventloop.GetEvent();
            if (ev == null)
            {
                try
                {
                    if (OnReceiveUDPProto() == false)
                    {
                        // Sleeps only when nothing was read, so a burst of datagrams drains on
                        // back-to-back passes while an idle socket is polled about once per
                        // millisecond.
                        Thread.Sleep(1);
                    }
                }
                catch (System.Exception e)
                {
                    // Drops any half-parsed buffer so the next datagram starts clean; the loop
                    // carries on after logging.
                    m_udpcacheLen = 0;
                    Debuger.LogError(DebugLogEnum.GAMESERVICE, "Recv TCP or UDP Error\n");
                    Debuger.LogError(DebugLogEnum.GAMESERVICE, e.Message + e.StackTrace);
                }
            }
            else
            {
                if (ev.id == (int)EventEnum.QUIT_THIRDPARTY_THREAD)
                {
                    break;
                }
                // Hands the event back to the loop to run its registered handler, such as
                // OnSendProto.
                eventloop.SendEvent(ev);
            }
        }

        // Reached only after the quit event, so the socket is closed on the way out.
        OnDestroy();
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Exit VideoRecordThread");
    }

    void OnDestroy()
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
                // Nulling the field lets the send and receive paths test m_udpclient to see
                // whether a socket is open.
                m_udpclient = null;
                Debuger.Log("VideoRecordThread", "Udp Closed");
            }

        }
        catch (Exception e)
        {
            Debuger.Log("VideoRecordThread", e.Message);
        }
    }

    void OnSendProto(SendClientUDPProtoEvent ev)
    {
        byte[] data = ev.data;
        try
        {
            if (m_udpclient != null)
            {
                // Each package goes out as one datagram; while no socket is open, the package is
                // dropped without notice.
                m_udpclient.Send(data, data.Length, m_udpEndPoint);
            }
        }
        catch (Exception e)
        {
            Debuger.Log("VideoRecordThread", "发送UDP包异常");
            Debuger.Log("VideoRecordThread", e.Message + e.StackTrace);
        }
    }

    /// <summary>
    /// Same steps as StartListenUDP, taking a StartClientUdpListenEvent; a failure is written with
    /// Log rather than Error.
    /// </summary>
    void OnStartListenUDP(StartClientUdpListenEvent ev)
    {
        try
        {
            if (m_udpclient != null)
            {
                StopListenUDP();
            }

            // Binding a port that is already in use throws, and the catch block then leaves
            // m_udpclient null.
            m_udpclient = new UdpClient(Listen_VIDEO_PORT);

            //官方解决方案成功 修复接收10054 错误
            const uint IOC_IN = 0x80000000;
            const uint IOC_VENDOR = 0x18000000;
            // Builds the Windows SIO_UDP_CONNRESET control code; passing false stops an ICMP
            // port-unreachable from surfacing as connection-reset error 10054 on later receives.
            uint SIO_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;
            if (OperatingSystem.IsWindows()) //SIO_UDP_CONNRESET 仅 Windows 支持
            m_udpclient.Client.IOControl((int)SIO_UDP_CONNRESET, new byte[] { Convert.ToByte(false) }, null);

            Debuger.Log(DebugLogEnum.GAMESERVICE, "VideoRecord Udp Ready");
        }
        catch (Exception e)
        {
            m_udpclient?.Close();
            m_udpclient = null;
            Debuger.Log(DebugLogEnum.GAMESERVICE, e.Message);
        }
    }


    void StartListenUDP()
    {
        try
        {
            if (m_udpclient != null)
            {
                StopListenUDP();
            }

            // Any earlier socket was closed just above, so this port is free to rebind.
            m_udpclient = new UdpClient(Listen_VIDEO_PORT);

            //官方解决方案成功 修复接收10054 错误
            const uint IOC_IN = 0x80000000;
            const uint IOC_VENDOR = 0x18000000;
            uint SIO_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;
            if (OperatingSystem.IsWindows()) //SIO_UDP_CONNRESET 仅 Windows 支持
            m_udpclient.Client.IOControl((int)SIO_UDP_CONNRESET, new byte[] { Convert.ToByte(false) }, null);

            Debuger.Log(DebugLogEnum.GAMESERVICE, "VideoRecord Udp Ready");
        }
        catch (Exception e)
        {
            // Closes a socket that was created before IOControl threw, so the port is released.
            m_udpclient?.Close();
            m_udpclient = null;
            Debuger.Error(DebugLogEnum.GAMESERVICE, e.Message);
        }
    }

    // udp package to main thread
    bool OnReceiveUDPProto()
    {
        if (m_udpclient == null)
        {
            return false;
        }

        // Checking Available first keeps the Receive below from blocking the event loop.
        if (m_udpclient.Available == 0)
        {
            return false;
        }

        IPEndPoint point = null;
        // Receive returns exactly one whole datagram; point gets the sender's address, which is
        // not used.
        byte[] data = m_udpclient.Receive(ref point);

        if (data.Length > m_udpcache.Length)
        {
            m_udpcacheLen = 0;
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "Recv UDP package too large: {0}", data.Length);
            // Returning true skips the sleep even though the oversized datagram was dropped.
            return true;
        }

        Array.Copy(data, m_udpcache, data.Length);
        m_udpcacheLen = data.Length;
        if (m_udpcacheLen == 0)
        {
            // A zero-length datagram throws here, and WorkerProc's catch logs it and resets the
            // buffer length.
            throw new System.Exception("OnReceiveProto No Data\n");
        }

        SearchUDPPackage();
        // Bytes left over that don't form a full packet are discarded, because each datagram is
        // parsed on its own.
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

            // The header is always read from offset 0, because each handled packet's bytes are
            // shifted out of the buffer.
            ProtoClientHeader h = (ProtoClientHeader)ProtoManager.BytesToStruct(m_udpcache, 0, typeof(ProtoClientHeader));

            // A packet whose body runs past the datagram is left unhandled, and the caller then
            // discards it.
            if (m_udpcacheLen < headerLen + h.datalen)
            {
                return;
            }
            // 接收到数据包
            byte[] data = new byte[h.datalen];
            Array.Copy(m_udpcache, headerLen, data, 0, data.Length);

            // Protocol ids with no registered type are still posted, with proto left null, so
            // handlers have to allow for null.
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

            // Shifts the rest to the front: if the buffer holds headerLen + 40 bytes and the first
            // body is 15 bytes, 25 bytes move to offset 0 and the length becomes 25.
            Array.Copy(m_udpcache, headerLen + data.Length, m_udpcache, 0, m_udpcacheLen - data.Length - headerLen);
            m_udpcacheLen = m_udpcacheLen - data.Length - headerLen;
        }
    }
}
