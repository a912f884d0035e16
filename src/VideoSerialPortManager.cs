/*
 * Lazily created singleton that tracks the video serial link and stores the values the device
 * reports. Open and close requests are posted to the VideoPortLoop. Results come back on MainLoop
 * through a Notifier. Status messages set the connection flag and the port name. Received protocol
 * events write the country code, frequency, temperature, link state and rate into
 * ClientDataManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class VideoSerialPortManager
{
    private bool m_isConnected;
    /// <summary>
    /// 获得当前连接状态
    /// </summary>
    public bool IsConnected
    {
        get
        {
            return m_isConnected;
        }
    }

    private string m_curPortName;
    public string CurPortName
    {
        get
        {
            return m_curPortName;
        }
    }

    private INotifier notifier;
    private ClientDataManager m_data;

    private VideoSerialPortManager()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "VideoSerialPortManager");
        m_isConnected = false;
        m_data = ClientDataManager.Instance;

        // Handlers are keyed by id on MainLoop, the loop where VideoRecordThread posts each parsed
        // RecvProtoEvent.
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.CMD_ID_QUERY_COUNTRY_CODE, OnRecvCountryCode);
        notifier.AddEvent(ProtoDef.CMD_ID_SET_COUNTRY_CODE, OnSetCountryCodeAck);
        notifier.AddEvent(ProtoDef.CMD_ID_SET_FREQ_ID, OnSetFreqAck);
        notifier.AddEvent(ProtoDef.CMD_ID_RESTART, OnRestart);
        notifier.AddEvent(ProtoDef.CMD_ID_HEART_BEAT, OnHeartBeat);
        notifier.AddEvent(ProtoDef.CMD_ID_RECV_CUSTOM_DATA, OnRecvCustomData);
        notifier.AddEvent((int)VideoEventEnum.VIDEO_UPDATE_SERIAL_STATUS, OnUpdatePortStatus);
    }

    private static VideoSerialPortManager m_Ins;

    public static VideoSerialPortManager Instance
    {
        get
        {
            if (m_Ins == null)
            {
                m_Ins = new VideoSerialPortManager();
            }
            return m_Ins;
        }
    }


    /// <summary>
    /// Latest 16-bit value for each channel number from 1 to 18, taken from heartbeats; an entry
    /// stays until a later heartbeat overwrites it.
    /// </summary>
    private Dictionary<int,ushort> channel_info=new Dictionary<int,ushort>();
    /// <summary>
    /// 开启串口
    /// </summary>
    /// <param name="portname"></param>
    public void OpenPort(string portname)
    {
        VideoOpenSerialPortEvent ev = new VideoOpenSerialPortEvent();
        ev.portname = portname;
        ThreadPool.VideoPortLoop.PostEvent(ev);
    }
    /// <summary>
    /// 关闭串口
    /// </summary>
    public void ClosePort()
    {
        VideoCloseSerialPortEvent ev = new VideoCloseSerialPortEvent();
        ThreadPool.VideoPortLoop.PostEvent(ev);
    }
    /// <summary>
    /// 串口开启状态发生变化
    /// </summary>
    /// <param name="ev"></param>
    void OnUpdatePortStatus(VideoUpdateSerialPortStatusEvent ev)
    {
        string msg = ev.msg;
        // Expects the form "Connected : <port>", so "Connected : COM3" stores "COM3"; senders must
        // include the full prefix, since Substring skips its 12 characters, and any other text
        // counts as disconnected.
        if (msg.StartsWith("Connected"))
        {
            m_isConnected = true;
            int length = "Connected : ".Length;
            m_curPortName = msg.Substring(length);
        }
        else
        {
            m_isConnected = false;
            m_curPortName = "";
        }
    }
    void OnRecvCountryCode(RecvProtoEvent ev)
    {
        COUNTRY_CODE_ACK proto;
        try
        {
            // A proto of some other type makes the cast throw, and the event is then ignored, so
            // the stored country code is left unchanged.
            proto = (COUNTRY_CODE_ACK)ev.proto;            
        }
        catch (Exception)
        {
            return;
        }
        m_data.current_country_code = proto.country_code;
    }

    void OnSetCountryCodeAck(RecvProtoEvent ev)
    {

    }

    void OnSetFreqAck(RecvProtoEvent ev)
    {

    }
    void OnRestart(RecvProtoEvent ev)
    {
    }
    void OnHeartBeat(RecvProtoEvent ev)
    {
        int frequency_id = 0;
        VideoHeartBeat proto = (VideoHeartBeat)ev.proto;  

        // Reads heart_beat_data as 18 triples of a channel byte followed by a 16-bit value in
        // BitConverter's machine byte order; on a little-endian machine, bytes 7, 0x10, 0x00 store
        // 16 for channel 7.
        for (int i = 0; i < 54; i += 3)
        {
            // Only channel numbers from 1 to 18 are stored; other bytes, including 0xFF, are
            // skipped.
            if (proto.heart_beat_data[i] != 0xFF && proto.heart_beat_data[i] >= 1 && proto.heart_beat_data[i] <= 18)
            {
                channel_info[proto.heart_beat_data[i]] = BitConverter.ToUInt16(new byte[] { proto.heart_beat_data[i + 1], proto.heart_beat_data[i + 2] }, 0);
            }
        }
        // Channel 15's value is looked up among the values of VideoRobotIDChannel.videoFreq; if it
        // is missing, 0, or not found, the frequency id is 0.
        if (!channel_info.ContainsKey(15) || channel_info[15] == 0)
        {
            frequency_id = 0;
        }
        else
        {
            foreach (var key in VideoRobotIDChannel.videoFreq.Keys)
            {
                // If several keys share the value, the last one enumerated wins.
                if (VideoRobotIDChannel.videoFreq[key] == channel_info[15])
                {
                    frequency_id = key;
                }
            }
        }
        // Because channel_info keeps old entries, a channel that is absent from this heartbeat
        // keeps feeding its previous value into ClientDataManager.
        if (channel_info.ContainsKey(12))
        {
            m_data.current_tx_temperature = channel_info[12];
        }

        if (frequency_id != m_data.current_freq)
        {
            m_data.current_freq = frequency_id;
        }

        if (channel_info.ContainsKey(6) && channel_info[6] != m_data.tx_connect)
        {
            m_data.tx_connect = channel_info[6];
        }

        if (channel_info.ContainsKey(7) && channel_info[7] != m_data.current_speed_rate)
        {
            m_data.current_speed_rate = channel_info[7];
        }


    }
    void OnRecvCustomData(RecvProtoEvent ev)
    {

    }
}
