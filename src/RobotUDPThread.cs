/*
 * Runs a worker thread that exchanges UDP datagrams with a robot host. Robot_SendUDPProto events
 * are sent from a socket bound to local port 60000 to ServerIP on port 62102, and every received
 * datagram is handed to the redundancy downlink loop as a RedundancyDownLinkEvent. The loop
 * dispatches queued events first and polls the socket only when the queue is empty, sleeping 1 ms
 * when nothing arrived; an ExitThread event ends the loop and closes the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using System.Threading;

// 监听机器人回传数据，下发udp数据包
public class RobotUDPThread : WorkerThread
{
    const int Listen_SERVER_PORT = 60000;   //监听服务器位置


    public RobotUDPThread(EventLoop loop)
        : base(loop)
    {
        
    }

    UdpClient m_udpclient;
    IPEndPoint m_udpEndPoint;   //机器人服务器位置
    byte[] m_udpcache = new byte[10240];
    int m_udpcacheLen;
    bool m_bConnecting;
    protected override void WorkerProc()
    {
        Debuger.Log("RobotUDPThread", "RobotUDPThread Start");
        // Queued events are dispatched only further down in this loop, after the endpoint is set,
        // so the send handler never runs before the endpoint exists.
        EventLoop eventloop = ThreadPool.RobotUDPLoop;
        eventloop.AddEvent((int)GameEvent.Robot_SendUDPProto, OnSendProto);
        StartListenUDP();

        //机器人主机IP与端口
        m_udpEndPoint = new IPEndPoint(
            IPAddress.Parse(ServerIPConfig.Instance.ServerIP), 62102);

        while (true)
        {
            BaseEvent ev = eventloop.GetEvent();
            if (ev == null)
            {
                try
                {
                    if (!OnReceiveUDPProto())
                    {
                        Thread.Sleep(1);
                    }
                }
                catch (Exception ex)
                {
                    // A receive failure is only logged; the loop keeps running with the same
                    // socket.
                    Debuger.LogError("RobotUDPThread", "Recv TCP or UDP Error\n");
                    Debuger.LogError("RobotUDPThread", ex.Message + ex.StackTrace);
                }

                continue;
            }
            if (ev.id == (int)GameEvent.ExitThread)
            {
                break;
            }
            eventloop.SendEvent(ev);
        }
        OnDestroy();
        Debuger.Log("RobotUDPThread","Exit RobotUDPThread");
    }

    private void OnDestroy()
    {
        StopListenUDP();
    }



    bool OnReceiveUDPProto()
    {
        if (null == m_udpclient)
        {
            return false;
        }

        if (m_udpclient.Available == 0)
        {
            return false;
        }

        IPEndPoint remotePoint = null;
        byte[] cache = m_udpclient.Receive(ref remotePoint);
        // An empty datagram posts nothing but still counts as received, so the caller polls again
        // without sleeping.
        if (cache.Length > 0)
        {
            byte[] flow = new byte[cache.Length];
            Array.Copy(cache, flow, cache.Length);
            RedundancyDownLinkEvent ev = new RedundancyDownLinkEvent();
            ev.data = flow;
            ThreadPool.RedundancyDownLinkLoop.PostEvent( ev );

        }
        return true;
    }


    void StopListenUDP()
    {
        try
        {
            if (m_udpclient != null)
            {
                m_udpclient.Close();
                m_udpclient = null;
                Debuger.Log("RobotUDPThread","Udp Closed");
            }
        }
        catch (Exception e)
        {
            Debuger.Log("RobotUDPThread", e.Message);
        }
    }


    void OnSendProto(SendRobotUDPProtoEvent ev)
    {
        byte[] buf = ev.data;
        try
        {
            // Sends are dropped without notice when the socket failed to open or was already
            // closed.
            if (m_udpclient != null)
            {
                m_udpclient.Send(buf, buf.Length, m_udpEndPoint);
            }
        }
        catch (Exception e)
        {
            Debuger.Log("RobotUDPThread", "发送UDP包异常");
            Debuger.Log("RobotUDPThread", e.Message + e.StackTrace);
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

            // 本机机器人端口为60000
            m_udpclient = new UdpClient(Listen_SERVER_PORT);


            // SIO_UDP_CONNRESET with a false argument stops Windows from reporting ICMP
            // port-unreachable replies as connection-reset errors on later receives from this
            // socket.
            const uint IOC_IN = 0x80000000;
            const uint IOC_VENDOR = 0x18000000;
            uint SIO_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;
            if (OperatingSystem.IsWindows()) //SIO_UDP_CONNRESET 仅 Windows 支持
            m_udpclient.Client.IOControl((int)SIO_UDP_CONNRESET, new byte[] { Convert.ToByte(false) }, null);

            Debuger.Log("RobotUDPThread", "VideoRecord Udp Ready");
        }
        catch (System.Exception e)
        {
            // On failure the client is closed and cleared, so later sends and receives become
            // no-ops.
            m_udpclient?.Close();
            m_udpclient = null;

            Debuger.Log("RobotUDPThread", e.Message);
        }
    }

}
