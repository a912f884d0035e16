using System;
using System.Threading;

/// <summary>
/// 冗余下行链路：服务器转发的机器人数据（502..506）经 UDP 发给机器人，机器人回传的数据交给上行链路
/// </summary>
public class RedundancyDownLinkThread : WorkerThread
{
    UInt32 m_bytes;      //本秒转发的字节数
    long m_speedTime;    //上次写入速率的时刻（毫秒）

    public RedundancyDownLinkThread(EventLoop loop) : base(loop)
    {
    }

    protected override void WorkerProc()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "RedundancyDownLinkThread Start");
        EventLoop eventloop = ThreadPool.RedundancyDownLinkLoop;
        for (int id = 502; id <= 506; id++)
        {
            eventloop.AddEvent(id, OnServerProto);
        }
        eventloop.AddEvent((int)VideoEventEnum.REDUNDANCY_DOWN_RECEIVED_PROTO, OnRobotProto);
        m_speedTime = Environment.TickCount64;

        while (true)
        {
            // 每秒写一次下行速率
            if (Environment.TickCount64 - m_speedTime >= 1000)
            {
                ClientDataManager.Instance.vtm_down_speed = m_bytes;
                m_bytes = 0;
                m_speedTime = Environment.TickCount64;
            }

            BaseEvent ev = eventloop.GetEvent();
            if (ev == null)
            {
                Thread.Sleep(1);
                continue;
            }
            if (ev.id == EventDef.QuitAllThread)
            {
                break;
            }
            eventloop.SendEvent(ev);
        }
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Exit RedundancyDownLinkThread");
    }

    // 服务器发来的机器人数据：取前 robot_protodata_len 字节发给机器人
    void OnServerProto(RecvProtoEvent ev)
    {
        (int len, byte[] buf) = ev.proto switch
        {
            ClientTransferRobotProto32 p => (p.robot_protodata_len, p.robot_protodata),
            ClientTransferRobotProto64 p => (p.robot_protodata_len, p.robot_protodata),
            ClientTransferRobotProto128 p => (p.robot_protodata_len, p.robot_protodata),
            ClientTransferRobotProto256 p => (p.robot_protodata_len, p.robot_protodata),
            ClientTransferRobotProto512 p => (p.robot_protodata_len, p.robot_protodata),
            _ => (0, null),
        };
        SendRobotUDPProtoEvent send = new SendRobotUDPProtoEvent();
        send.data = new byte[len];
        Array.Copy(buf, send.data, len);
        ThreadPool.RobotUDPLoop.PostEvent(send);
        m_bytes += (UInt32)len;
    }

    // 机器人回传的数据交给上行链路
    void OnRobotProto(RedundancyDownLinkEvent ev)
    {
        RedundancyUpLinkEvent up = new RedundancyUpLinkEvent();
        up.data = ev.data;
        ThreadPool.RedundancyUpLinkLoop.PostEvent(up);
    }
}
