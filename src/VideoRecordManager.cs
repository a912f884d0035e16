/*
 * Lazily created singleton that frames protocol bodies for UDP and hands them to other threads.
 * SendProto puts a ProtoClientHeader in front of the body. The header holds the message id, the
 * body length and this client's user id. The whole packet is then posted to the VideoRecordLoop,
 * where VideoRecordThread sends it. The listen methods only post start and stop events to the
 * UINetLoop.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using UnityEngine;

public class VideoRecordManager
{
    private ClientDataManager m_data;

    private VideoRecordManager()
    {
        m_data = ClientDataManager.Instance;
    }

    private static VideoRecordManager m_Ins;

    /// <summary>
    /// Creates the single instance on first access, without locking.
    /// </summary>
    public static VideoRecordManager Instance
    {
        get
        {
            if (m_Ins == null)
            {
                m_Ins = new VideoRecordManager();
            }
            return m_Ins;
        }
    }

    public void SendProto(int msgid, byte[] data)
    {
        ProtoClientHeader header = new ProtoClientHeader();
        header.prefix = 0xF1;
        header.protoid = (ushort)msgid;
        // The ushort cast keeps only the low 16 bits of the length, so a body must stay under
        // 65536 bytes for the receiver to read it back whole.
        header.datalen = (ushort)data.Length;
        header.sender_id = ClientDataManager.Instance.ClientUserID;
        header.receiver_id = 0;

        byte[] head = ProtoManager.StructToBytes(header);

        // The package is the header size plus the body length; the header goes at offset 0 and the
        // body starts at head.Length.
        byte[] package = new byte[data.Length + Marshal.SizeOf(typeof(ProtoClientHeader))];

        Array.Copy(head, 0, package, 0, head.Length);

        Array.Copy(data, 0, package, head.Length, data.Length);

        SendClientUDPProtoEvent sendEvent = new SendClientUDPProtoEvent();
        sendEvent.data = package;

        ThreadPool.VideoRecordLoop.PostEvent(sendEvent);
    }
    /// <summary>
    /// Same framing, but it sends only the first length bytes of data, so a larger reused buffer
    /// can be passed; length must not exceed data.Length or Array.Copy throws.
    /// </summary>
    public void SendProto(int msgid, byte[] data, int length)
    {
        ProtoClientHeader header = new ProtoClientHeader();
        header.prefix = 0xF1;
        header.protoid = (ushort)msgid;
        header.datalen = (ushort)length;
        header.sender_id = ClientDataManager.Instance.ClientUserID;
        header.receiver_id = 0;

        byte[] head = ProtoManager.StructToBytes(header);

        byte[] package = new byte[length + Marshal.SizeOf(typeof(ProtoClientHeader))];

        Array.Copy(head, 0, package, 0, head.Length);

        Array.Copy(data, 0, package, head.Length, length);

        SendClientUDPProtoEvent sendEvent = new SendClientUDPProtoEvent();
        sendEvent.data = package;

        ThreadPool.VideoRecordLoop.PostEvent(sendEvent);
    }

    /// <summary>
    /// 监听UDP端口
    /// </summary>
    public void StartListenUDPPort()
    {
        ThreadPool.UINetLoop.PostEvent(new StartClientUdpListenEvent());
    }
    /// <summary>
    /// 关闭UDP端口
    /// </summary>
    public void StopListenUDPPort()
    {
        ThreadPool.UINetLoop.PostEvent(new StopClientUdpListenEvent());
    }
}
