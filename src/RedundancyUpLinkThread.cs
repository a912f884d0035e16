/*
 * Takes robot data posted on its loop and wraps it in the smallest transfer proto that holds it.
 * It sends that to the server and counts the bytes for vtm_up_speed.
 */
using System;

/// <summary>
/// 冗余上行链路：机器人回传的数据装进能放下它的最小 ClientTransferRobotProto，经 TCP 发往服务器
/// </summary>
public class RedundancyUpLinkThread : RedundancyLinkThread
{
    // ClientTransferRobotProto32..512 的容量，依次对应协议号 502..506
    static readonly int[] PROTO_SIZES = { 32, 64, 128, 256, 512 };

    public RedundancyUpLinkThread(EventLoop loop) : base(loop)
    {
    }

    protected override void RegisterEvents(EventLoop eventloop)
    {
        eventloop.AddEvent((int)VideoEventEnum.REDUNDANCY_UP_REPLY_PROTO, OnUpLink);
    }

    protected override void SetSpeed(UInt32 bytesPerSecond)
    {
        ClientDataManager.Instance.vtm_up_speed = bytesPerSecond;
    }

    void OnUpLink(RedundancyUpLinkEvent ev)
    {
        byte[] data = ev.data;
        // Picks the first capacity not below the length: 100 bytes gives index 2, the 128 proto,
        // sent as id 502 + 2 = 504.
        int i = Array.FindIndex(PROTO_SIZES, size => data.Length <= size);
        // More than 512 bytes fits no size, so the data is logged and dropped.
        if (i < 0)
        {
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "Robot data too large for the up link: {0}", data.Length);
            return;
        }
        // Fits in UInt16 because the length here is at most 512.
        UInt16 len = (UInt16)data.Length;
        // Only index 4 reaches the default arm, which builds the 512 proto.
        object proto = i switch
        {
            0 => new ClientTransferRobotProto32 { robot_protodata_len = len, robot_protodata = data },
            1 => new ClientTransferRobotProto64 { robot_protodata_len = len, robot_protodata = data },
            2 => new ClientTransferRobotProto128 { robot_protodata_len = len, robot_protodata = data },
            3 => new ClientTransferRobotProto256 { robot_protodata_len = len, robot_protodata = data },
            _ => new ClientTransferRobotProto512 { robot_protodata_len = len, robot_protodata = data },
        };
        UINetManager.Instance.SendProto(502 + i, ProtoManager.StructToBytes(proto));
        m_bytes += len;
    }
}
