using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class StartTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port.
    /// </summary>
    readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
    readonly Notifier m_notifier;
    readonly ClientDataManager m_data = ClientDataManager.Instance;

    public StartTests()
    {
        Harness.Start();
        // Handlers are added to the main loop through this notifier, and Dispose clears them so
        // they can't fire during later tests.
        m_notifier = new Notifier(ThreadPool.MainLoop);
        m_listener.Start();
    }

    public void Dispose()
    {
        m_notifier.Clear();
        m_listener.Stop();
    }

    [Fact]
    public void The_start_connects_logs_in_and_serves_server_frames_on_the_main_thread()
    {
        byte[] id = BitConverter.GetBytes((ushort)ProtoDef.LoginClientReq);
        // The request is 0xF1, two zero bytes, the login proto id as two little-endian bytes, then
        // 1, 0 and the user id 3.
        Assert.Equal(new byte[] { 0xF1, 0, 0, id[0], id[1], 1, 0, 3 }, Harness.StartLoginRequest);
        Assert.Equal(1, Harness.StartLoginStatus);
        Assert.Equal((3, 0), (m_data.ClientUserID, m_data.ClientTeamID));
        Assert.Same(m_data.robotsData[3], m_data.rdata);

        using TcpClient server = Harness.Connect(m_listener);
        int handledOn = -1;
        m_notifier.AddEvent(ProtoDef.HitNotify, (RecvProtoEvent ev) => handledOn = Thread.CurrentThread.ManagedThreadId);
        // HitNotify is sent with a 15-byte body of zeros.
        server.GetStream().Write(Harness.Frame(ProtoDef.HitNotify, new byte[15]));
        Assert.True(Harness.PumpUntil(() => handledOn != -1));
        // The handler has to run on the thread that pumps the main loop, which is the test thread.
        Assert.Equal(Thread.CurrentThread.ManagedThreadId, handledOn);
    }

    [Fact]
    public void Logout_closes_the_connection_and_resets_the_modules()
    {
        using TcpClient server = Harness.Connect(m_listener);
        // The login request is read and discarded before the ack of 1 is sent.
        Harness.ReadFrame(server);
        server.GetStream().Write(Harness.Frame(ProtoDef.LoginClientAck, new byte[] { 1 }));
        Assert.True(Harness.PumpUntil(() => m_data.LoginStatus == 1));
        bool reset = false;
        m_notifier.AddEvent(321, (ResetAllModuleEvent ev) => reset = true);

        UILoginManager.Instance.Logout();

        Assert.True(Harness.PumpUntil(() => reset));
        Assert.Equal((int)LoginState.UNLOGIN, m_data.LoginStatus);
        byte[] rest = new byte[4096];
        // Read returns 0 only once the client has closed, so this drains the remaining frames and
        // would block if the connection stayed open.
        while (server.GetStream().Read(rest, 0, rest.Length) > 0) { }     // frames sent before the close, then its end
    }

    [Fact]
    public void A_refused_login_leaves_the_client_logged_out()
    {
        // Logging out first makes the refused login start from status 0.
        UILoginManager.Instance.Logout();
        Assert.True(Harness.PumpUntil(() => m_data.LoginStatus == 0));
        string status = null;
        m_notifier.AddEvent(2503, (UILoginStatusEvent ev) => status = ev.msg);
        using TcpClient server = Harness.Connect(m_listener);
        Harness.ReadFrame(server);

        server.GetStream().Write(Harness.Frame(ProtoDef.LoginClientAck, new byte[] { 0 }));

        // Within 500 ms, an ack of 0 raises no status message and leaves the client logged out.
        Assert.False(Harness.PumpUntil(() => status != null, 500));
        Assert.Equal(0, m_data.LoginStatus);
    }

    [Fact]
    public void A_server_that_is_not_running_gives_the_connect_failure()
    {
        string status = null;
        m_notifier.AddEvent(2503, (UILoginStatusEvent ev) => status = ev.msg);
        // The port is taken and the listener stopped, so the connect is refused and the client
        // reports the TCP connect failure.
        int port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
        m_listener.Stop();

        UINetManager.Instance.Connect("127.0.0.1", port);

        Assert.True(Harness.PumpUntil(() => status != null));
        Assert.Equal("TCP连接失败", status);
    }
}
