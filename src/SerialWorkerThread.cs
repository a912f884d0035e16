/*
 * Base for serial-port worker threads: it holds at most one open SerialPort at 115200 baud and
 * writes command frames to it. OpenPort closes any current port first and leaves m_port null if
 * opening fails. ClosePort nulls m_port even when Close throws. WriteFrame refuses to write while
 * m_port is null. Errors are logged rather than thrown, so callers see only bool results.
 */
using System;
using System.IO.Ports;

/// <summary>
/// 串口线程基类：打开、关闭一个串口，向它写入 A5 帧
/// </summary>
public class SerialWorkerThread : WorkerThread
{
    const int BAUD_RATE = 115200;

    /// <summary>
    /// Null means no port is open; subclasses read it directly and must treat null as closed.
    /// </summary>
    protected SerialPort m_port;

    protected SerialWorkerThread(EventLoop loop) : base(loop)
    {
    }

    // 打开串口，已打开的先关闭
    protected bool OpenPort(string portname)
    {
        ClosePort();
        try
        {
            m_port = new SerialPort(portname, BAUD_RATE);
            // 设备不读时写入不会一直卡住线程
            m_port.WriteTimeout = 500;
            m_port.Open();
            Debuger.Log(DebugLogEnum.GAMESERVICE, "Serial port opened: " + portname);
            return true;
        }
        catch (Exception e)
        {
            m_port = null;
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "Open serial port {0} failed: {1}", portname, e.Message);
            return false;
        }
    }

    protected void ClosePort()
    {
        if (m_port == null)
        {
            return;
        }
        try
        {
            m_port.Close();
            Debuger.Log(DebugLogEnum.GAMESERVICE, "Serial port closed: " + m_port.PortName);
        }
        catch (Exception e)
        {
            Debuger.LogError(DebugLogEnum.GAMESERVICE, e.Message);
        }
        m_port = null;
    }

    // 写入一帧：命令号 + 数据，由 CommunicationCompiler 加帧头与 CRC16 尾；串口未打开或写失败时返回 false
    protected bool WriteFrame(int cmdid, byte[] data)
    {
        if (m_port == null)
        {
            return false;
        }
        // The payload is a two-byte command id followed by the data; for example, 10 data bytes
        // give a 12-byte payload.
        byte[] payload = new byte[2 + data.Length];
        // The cast keeps only the low 16 bits of cmdid, written in BitConverter's machine byte
        // order.
        BitConverter.GetBytes((UInt16)cmdid).CopyTo(payload, 0);
        data.CopyTo(payload, 2);
        byte[] frame = CommunicationCompiler.Encoder_A5_WithTail(payload);
        try
        {
            m_port.Write(frame, 0, frame.Length);
            return true;
        }
        catch (Exception e)
        {
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "Serial port write failed: " + e.Message);
            return false;
        }
    }
}
