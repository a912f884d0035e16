/*
 * Lazily created singleton that sends a login request with loginID each time the main loop reports
 * a TCP connection. On a successful ack, it makes that id the current user in ClientDataManager,
 * picks that robot's data and team, and marks the login established. Handlers are registered once
 * in the private constructor, so Instance must be touched before the connect event for automatic
 * login to happen. Any result other than 1 is logged and leaves the client state unchanged.
 */
using System;

/// <summary>
/// 登录：TCP 连接成功后发送登录请求，收到登录回包后设置登录状态
/// </summary>
public class UILoginManager
{
    private static UILoginManager m_Ins;
    public static UILoginManager Instance
    {
        get
        {
            if (m_Ins == null)
            {
                m_Ins = new UILoginManager();
            }
            return m_Ins;
        }
    }

    //登录使用的机器人 id（设置 Config/ClientID.txt）
    public byte loginID;

    private INotifier notifier;
    private ClientDataManager m_data;

    private UILoginManager()
    {
        m_data = ClientDataManager.Instance;
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent((int)GameEvent.UI_Event_TcpConnect_Success, OnConnectSuccess);
        notifier.AddEvent(ProtoDef.LoginClientAck, OnLoginAck);
    }

    private void OnConnectSuccess(ConnectClientTcpSuccssEvent ev)
    {
        Login();
    }

    public void Login()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "登录 {0}", loginID);
        UINetManager.Instance.SendProto(ProtoDef.LoginClientReq, ProtoManager.StructToBytes(new ClientLoginReq { clientid = loginID }));
    }

    public void Logout()
    {
        UINetManager.Instance.CloseConnect();
    }

    private void OnLoginAck(RecvProtoEvent ev)
    {
        ClientLoginAck ack = (ClientLoginAck)ev.proto;
        if (ack.result != 1)
        {
            Debuger.LogError(DebugLogEnum.GAMESERVICE, "登录失败 {0}", ack.result);
            return;
        }
        m_data.ClientUserID = loginID;
        // Indexes robotsData with the raw loginID.
        m_data.rdata = m_data.robotsData[loginID];
        // The team follows the robot id: below 100 is red (0); for example, 103 gives blue (1).
        m_data.ClientTeamID = (byte)(m_data.rdata.robotID < 100 ? 0 : 1);
        m_data.LoginStatus = (int)LoginState.ESTABLISHED;
        Debuger.Log(DebugLogEnum.GAMESERVICE, "登录成功 {0}", loginID);
        ThreadPool.MainLoop.PostEvent(new UILoginStatusEvent("登录成功"));
    }
}
