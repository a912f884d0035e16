/*
 * Gives main-thread code a front end to the client network thread. It frames payloads with a
 * ProtoClientHeader and queues them on the uiNet loop, and it queues connect, close and UDP listen
 * requests there. It also reacts on the main loop to connect-success and disconnect notices. The
 * instance is built on first access without a lock, and its constructor is what registers those
 * two main-loop handlers.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;


public class UINetManager
{
    ClientDataManager m_data;

    string m_ip;
    int m_port;

    private static UINetManager m_Ins;
    private UINetManager()
    {
        m_data = ClientDataManager.Instance;
        ThreadPool.MainLoop.AddEvent((int)GameEvent.UI_Event_TcpConnect_Success, OnConnectSuccess);
        ThreadPool.MainLoop.AddEvent((int)GameEvent.UI_Event_Close_TcpConnect_Success, OnDisconnectSuccess);
    }

    public static UINetManager Instance
    {
        get
        {
            if (m_Ins == null)
            {
                m_Ins = new UINetManager();
            }
            return m_Ins;

        }
    }

    public string GetLocalIP()
    {
        string res = "";
        IPHostEntry ipEntry = Dns.GetHostEntry(Dns.GetHostName());
        // Keeps overwriting the result, so it returns the last IPv4 address the host lookup lists,
        // or an empty string when there is none.
        foreach (IPAddress addrIP in ipEntry.AddressList)
        {
            if (addrIP.AddressFamily == AddressFamily.InterNetwork)
            {
                res = addrIP.ToString();
            }
        }
        return res;
    }

    public void SendProto(int msgid, byte[] data)
    {
        ProtoClientHeader header = new ProtoClientHeader();

        // Frames start with 0xF1, which UINetThread's TCP parser scans for when resynchronising.
        header.prefix = 0xF1;
        header.protoid = (UInt16)msgid;
        // datalen is 16 bits, so a payload longer than 65535 bytes wraps; 70000 bytes would be
        // announced as 4464 while all 70000 are still sent.
        header.datalen = (UInt16)data.Length;

        header.sender_id = ClientDataManager.Instance.ClientUserID; //当前用户自己
        header.receiver_id = 0;

        byte[] headinfo = ProtoManager.StructToBytes(header);
        byte[] flow = new byte[data.Length + Marshal.SizeOf(typeof(ProtoClientHeader))];

        Array.Copy(headinfo, 0, flow, 0, headinfo.Length);
        Array.Copy(data, 0, flow, headinfo.Length, data.Length);

        SendClientTcpProtoEvent ev = new SendClientTcpProtoEvent();
        ev.data = flow;
        ThreadPool.UINetLoop.PostEvent(ev);
    }

    /// <summary>
    /// Frames only the first length bytes of data; a length above data.Length makes Array.Copy
    /// throw.
    /// </summary>
    public void SendProto(int msgid, byte[] data, int length)
    {
        ProtoClientHeader header = new ProtoClientHeader();

        header.prefix = 0xF1;
        header.protoid = (UInt16)msgid;
        header.datalen = (UInt16)length;

        header.sender_id = ClientDataManager.Instance.ClientUserID; //当前用户自己
        header.receiver_id = 0;

        byte[] headinfo = ProtoManager.StructToBytes(header);
        byte[] flow = new byte[length + Marshal.SizeOf(typeof(ProtoClientHeader))];

        Array.Copy(headinfo, 0, flow, 0, headinfo.Length);
        Array.Copy(data, 0, flow, headinfo.Length, length);

        SendClientTcpProtoEvent ev = new SendClientTcpProtoEvent();
        ev.data = flow;
        ThreadPool.UINetLoop.PostEvent(ev);
    }

    public void Connect(string serverIp, int port)
    {
        StartTcpConnectEvent ev = new StartTcpConnectEvent();
        ev.ip = serverIp;
        ev.port = port;
        ThreadPool.UINetLoop.PostEvent(ev);
        Debuger.Log(DebugLogEnum.GAMESERVICE, string.Format("ev.ip {0}，ev.port{1}", serverIp, port));
    }

    private void OnConnectSuccess(ConnectClientTcpSuccssEvent ev)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Connect Server Success");
    }

    public void CloseConnect()
    {
        // The close is only queued on the network thread; the not-logged-in message is raised
        // right away without waiting for it.
        Debuger.Log(DebugLogEnum.GAMESERVICE, "这里会主动关闭连接");
        //停止tcp连接
        ThreadPool.UINetLoop.PostEvent(new CloseClientTcpEvent());

        //UI显示未登录
        ThreadPool.MainLoop.SendEvent(new UIShowMessageEvent("未登录"));
    }

    //处理服务器断开后的通知
    private void OnDisconnectSuccess(CloseClientTcpSuccess ev)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Disconnect Server");
        //停止对接收在线名单
        ThreadPool.UINetLoop.PostEvent(new StopClientUdpListenEvent());

        // Only an established login drops to UNLOGIN; any other state is left as it is.
        if (m_data.LoginStatus == (int)LoginState.ESTABLISHED)
        {
            m_data.LoginStatus = (int)LoginState.UNLOGIN;
        }

        //UI重置所有解析器
        ThreadPool.MainLoop.SendEvent(new ResetAllModuleEvent());

    }
    public void StartListenUDPPort()
    {
        // On the network thread, starting to listen replaces any existing UDP listener.
        ThreadPool.UINetLoop.PostEvent(new StartClientUdpListenEvent());
    }

    public void StopListenUDPPort()
    {
        ThreadPool.UINetLoop.PostEvent(new StopClientUdpListenEvent());
    }
}
