/*
 * Worker that relays data both ways on the redundancy link. Server protos 502 to 506 are unwrapped
 * and posted to the robot UDP loop, and their byte count is added to the tally. Robot data
 * arriving on this loop is reposted to the up-link loop. The base class runs the loop and
 * publishes the tally each second as vtm_down_speed.
 */
using System;

/// <summary>
/// 冗余下行链路：服务器转发的机器人数据（502..506）经 UDP 发给机器人，机器人回传的数据交给上行链路
/// </summary>
public class RedundancyDownLinkThread : RedundancyLinkThread
{
    public RedundancyDownLinkThread(EventLoop loop) : base(loop)
    {
    }

    protected override void RegisterEvents(EventLoop eventloop)
    {
        // Ids 502 to 506 are the five ClientTransferRobotProto sizes, 32 up to 512, the same
        // numbering the up link sends with.
        for (int id = 502; id <= 506; id++)
        {
            eventloop.AddEvent(id, OnServerProto);
        }
        eventloop.AddEvent((int)VideoEventEnum.REDUNDANCY_DOWN_RECEIVED_PROTO, OnRobotProto);
    }

    protected override void SetSpeed(UInt32 bytesPerSecond)
    {
        ClientDataManager.Instance.vtm_down_speed = bytesPerSecond;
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
        // Only len bytes are sent: a 32-byte buffer with len 10 gives a 10-byte packet.
        send.data = new byte[len];
        Array.Copy(buf, send.data, len);
        ThreadPool.RobotUDPLoop.PostEvent(send);
        // Only this direction adds to the tally; robot replies below are not counted here.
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
