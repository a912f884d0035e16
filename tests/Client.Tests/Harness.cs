using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scene as the player builds it, started once per test run against a listener on the
/// configured server port that answers the first login; frames are run by the tests.
/// </summary>
static class Harness
{
    public static readonly byte[] StartLoginRequest;
    public static readonly int StartLoginStatus;

    static Harness()
    {
        TcpListener server = new TcpListener(IPAddress.Loopback, int.Parse(GameManager.ReadSetting("ServerPort")));
        server.Start();
        Program.BuildScene();
        EngineHost.RunFrame(0.02f);
        TcpClient first = server.AcceptTcpClient();
        server.Stop();
        PumpUntil(() => first.Available > 0);
        StartLoginRequest = ReadFrame(first);
        first.GetStream().Write(Frame(ProtoDef.LoginClientAck, new byte[] { 1 }));
        PumpUntil(() => ClientDataManager.Instance.LoginStatus == 1);
        StartLoginStatus = ClientDataManager.Instance.LoginStatus;
    }

    public static void Start() { }

    /// <summary>Runs frames until cond holds or the time is up.</summary>
    public static bool PumpUntil(Func<bool> cond, int ms = 5000)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (sw.ElapsedMilliseconds < ms)
        {
            EngineHost.RunFrame(0.02f);
            if (cond())
            {
                return true;
            }
            Thread.Sleep(5);
        }
        return false;
    }

    /// <summary>Runs frames for the given game time (0.02 s a frame).</summary>
    public static void RunFrames(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.02f)
        {
            EngineHost.RunFrame(0.02f);
        }
    }

    /// <summary>Holds a key for one frame, then lets it go.</summary>
    public static void Press(KeyCode key)
    {
        EngineHost.SetKey(key, true);
        EngineHost.RunFrame(0.02f);
        EngineHost.SetKey(key, false);
        EngineHost.RunFrame(0.02f);
    }

    /// <summary>
    /// Logs the client in as robot id against a new server connection (through UILoginManager, as
    /// the start does) and returns the server's side.
    /// </summary>
    public static TcpClient LoginAs(byte id)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        UILoginManager.Instance.loginID = id;
        ClientDataManager.Instance.LoginStatus = 0;
        TcpClient server = Connect(listener);
        listener.Stop();
        ReadFrame(server);
        // A heartbeat first: the HUD's 3 s watchdog counts the frames of every earlier login.
        server.GetStream().Write(Frame(ProtoDef.ClientHeartBeatAck, new byte[1]));
        Send(server, ProtoDef.LoginClientAck, new ClientLoginAck { result = 1 });
        PumpUntil(() => ClientDataManager.Instance.LoginStatus == 1);
        return server;
    }

    /// <summary>Sends a proto as the server does and runs frames until the client has it.</summary>
    public static void Send(TcpClient server, int protoid, object proto)
    {
        bool handled = false;
        Action<RecvProtoEvent> seen = ev => handled = true;
        ThreadPool.MainLoop.AddEvent(protoid, seen);
        server.GetStream().Write(Frame(protoid, ProtoManager.StructToBytes(proto) ?? new byte[0]));
        PumpUntil(() => handled);
        ThreadPool.MainLoop.RemoveEvent(protoid, seen);
    }

    /// <summary>Connects the client to listener; returns the server's side once the login request is there.</summary>
    public static TcpClient Connect(TcpListener listener)
    {
        UINetManager.Instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        TcpClient server = listener.AcceptTcpClient();
        PumpUntil(() => server.Available > 0);
        return server;
    }

    public static byte[] Frame(int protoid, byte[] payload)
    {
        byte[] frame = new byte[7 + payload.Length];
        frame[0] = 0xF1;
        BitConverter.GetBytes((ushort)protoid).CopyTo(frame, 3);
        BitConverter.GetBytes((ushort)payload.Length).CopyTo(frame, 5);
        payload.CopyTo(frame, 7);
        return frame;
    }

    /// <summary>The next whole frame the client sends with this id; others (the 2 Hz reports) skipped.</summary>
    public static byte[] ReadFrame(TcpClient client, int protoid)
    {
        byte[] frame;
        while (BitConverter.ToUInt16(frame = ReadFrame(client), 3) != protoid) { }
        return frame;
    }

    /// <summary>One whole client frame, header included.</summary>
    public static byte[] ReadFrame(TcpClient client)
    {
        NetworkStream s = client.GetStream();
        s.ReadTimeout = 5000;
        byte[] header = ReadExactly(s, 7);
        byte[] body = ReadExactly(s, BitConverter.ToUInt16(header, 5));
        byte[] frame = new byte[7 + body.Length];
        header.CopyTo(frame, 0);
        body.CopyTo(frame, 7);
        return frame;
    }

    static byte[] ReadExactly(NetworkStream s, int n)
    {
        byte[] buf = new byte[n];
        for (int got = 0; got < n;)
        {
            int r = s.Read(buf, got, n - got);
            if (r == 0)
            {
                throw new System.IO.EndOfStreamException();
            }
            got += r;
        }
        return buf;
    }
}
