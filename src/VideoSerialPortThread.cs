/*
 * Runs a polling loop on ThreadPool.VideoPortLoop that interleaves event handling with serial
 * reads. When no event is queued, it reads any waiting bytes into m_cache, cuts out complete
 * frames and posts each decoded one to the main loop, sleeping 1 ms when nothing arrived. Opening,
 * closing and read errors each post a status event to the main loop. A QuitAllThread event ends
 * the loop and closes the port. m_cache and m_cacheLen are touched only from this thread.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// 图传串口线程：开关串口并回报状态，写入键鼠状态，收到的 A5 帧校验后解析投递到主线程
/// </summary>
public class VideoSerialPortThread : SerialWorkerThread
{
    // 最长一帧：帧头 + 命令号 + 65535 字节数据 + CRC16
    byte[] m_cache = new byte[5 + 2 + 65535 + 2];
    /// <summary>
    /// Count of valid bytes at the start of m_cache; frames are always parsed from index 0.
    /// </summary>
    int m_cacheLen;

    public VideoSerialPortThread(EventLoop loop) : base(loop)
    {
    }

    protected override void WorkerProc()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "VideoSerialPortThread Start");
        EventLoop eventloop = ThreadPool.VideoPortLoop;
        eventloop.AddEvent((int)VideoEventEnum.VIDEO_OPEN_SERIAL_PORT, OnOpenPort);
        eventloop.AddEvent((int)VideoEventEnum.VIDEO_CLOSE_SERIAL_PORT, OnClosePort);
        eventloop.AddEvent((int)VideoEventEnum.SEND_TC_INPUT_STATUS, OnSendTCInputStatus);

        while (true)
        {
            BaseEvent ev = eventloop.GetEvent();
            if (ev == null)
            {
                try
                {
                    // False means no bytes were waiting, so the thread sleeps 1 ms instead of
                    // spinning.
                    if (OnReceiveSerialData() == false)
                    {
                        Thread.Sleep(1);
                    }
                }
                catch (Exception e)
                {
                    // 设备断开等读错误：关闭串口并通知主线程
                    Debuger.LogError(DebugLogEnum.GAMESERVICE, "Video serial port read error: " + e.Message);
                    ClosePort();
                    ThreadPool.MainLoop.PostEvent(new VideoUpdateSerialPortStatusEvent("Read error : " + e.Message));
                }
                continue;
            }
            if (ev.id == EventDef.QuitAllThread)
            {
                break;
            }
            eventloop.SendEvent(ev);
        }

        ClosePort();
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Exit VideoSerialPortThread");
    }

    void OnOpenPort(VideoOpenSerialPortEvent ev)
    {
        // Clears the cache so that leftover bytes from a previous port are not mixed into new
        // frames.
        m_cacheLen = 0;
        string msg = OpenPort(ev.portname) ? "Connected : " + ev.portname : "Open failed : " + ev.portname;
        ThreadPool.MainLoop.PostEvent(new VideoUpdateSerialPortStatusEvent(msg));
    }

    void OnClosePort(VideoCloseSerialPortEvent ev)
    {
        ClosePort();
        ThreadPool.MainLoop.PostEvent(new VideoUpdateSerialPortStatusEvent("Closed"));
    }

    void OnSendTCInputStatus(SendTCInputStatusEvent ev)
    {
        // Unlike SerialPortThread, a successful write posts nothing back to the main loop.
        WriteFrame(ProtoDef.CMD_ID_INPUT_DEVICE_STATUS, ProtoManager.StructToBytes(ev.input));
    }

    bool OnReceiveSerialData()
    {
        if (m_port == null || m_port.BytesToRead == 0)
        {
            return false;
        }
        // Appends after the bytes kept from earlier reads, up to the space left, so a frame split
        // across reads is reassembled.
        m_cacheLen += m_port.Read(m_cache, m_cacheLen, m_cache.Length - m_cacheLen);
        SearchFrame();
        return true;
    }

    // 帧：FrameHeader（0xA5, datalen, seq, CRC8）+ UInt16 命令号 + datalen 字节数据 + CRC16
    void SearchFrame()
    {
        // headerLen is the marshaled FrameHeader size; the CRC8 covers every header byte except
        // the last, which holds the CRC8 itself.
        int headerLen = Marshal.SizeOf(typeof(FrameHeader));
        while (m_cacheLen >= headerLen)
        {
            // 帧头不对则丢一个字节重新找
            if (m_cache[0] != 0xA5 || CRCCheck_StudentSerialPort.GetCRC8(m_cache, headerLen - 1) != m_cache[headerLen - 1])
            {
                Drop(1);
                continue;
            }
            // The data length sits at offsets 1 and 2; for example, with a 5-byte header and
            // length 10, the frame is 5 + 2 + 10 + 2 = 19 bytes.
            int frameLen = headerLen + 2 + BitConverter.ToUInt16(m_cache, 1) + 2;
            if (m_cacheLen < frameLen)
            {
                // Incomplete frame: keep the bytes and wait for the next read.
                return;
            }
            // The CRC16 covers header, command id and data, and is compared with the two bytes
            // that follow them.
            if (CRCCheck_StudentSerialPort.GetCRC16(m_cache, frameLen - 2) == BitConverter.ToUInt16(m_cache, frameLen - 2))
            {
                int cmdid = BitConverter.ToUInt16(m_cache, headerLen);
                // Leaves out the 2-byte command id and the 2-byte CRC: 19 − 5 − 4 = 10 data bytes.
                byte[] data = new byte[frameLen - headerLen - 4];
                Array.Copy(m_cache, headerLen + 2, data, 0, data.Length);

                RecvProtoEvent ev = new RecvProtoEvent(cmdid);
                Type proto_type = ProtoDef.GetType(cmdid);
                // Unknown command ids are still posted, with proto not assigned.
                if (proto_type != null)
                {
                    ev.proto = ProtoManager.BytesToStruct(data, 0, proto_type);
                }
                ThreadPool.MainLoop.PostEvent(ev);
            }
            else
            {
                Debuger.LogError(DebugLogEnum.GAMESERVICE, "Video serial frame CRC16 error, dropped");
            }
            // A bad CRC16 drops the whole declared frame, not one byte, so the search for the next
            // header starts after it.
            Drop(frameLen);
        }
    }

    void Drop(int n)
    {
        // Moves the remaining bytes to the front; Array.Copy handles an overlapping copy within
        // the same array correctly.
        Array.Copy(m_cache, n, m_cache, 0, m_cacheLen - n);
        m_cacheLen -= n;
    }
}
