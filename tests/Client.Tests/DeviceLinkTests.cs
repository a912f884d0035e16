/*
 * Exercises the client's serial and UDP links from outside. Each test plays the device, robot or
 * recorder, writes frames or datagrams, and then either pumps the harness until ClientDataManager
 * or a notifier handler shows the result, or reads back what the client wrote. The constructor
 * starts the harness and turns RobotInput off; Dispose undoes that and points PortLoop back at the
 * configured serial port. Pty is the only place that sets m_socat and the two link paths, and
 * Dispose kills that socat and deletes its links. Frame and HeartBeat build frames with the
 * client's own A5 encoder, so expected bytes can be compared whole.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

/// <summary>
/// The device and relay links through the threads ThreadPool starts: serial devices are socat
/// pseudo-terminal pairs (the client opens side A, the test is the device on side B), UDP peers
/// are sockets on 127.0.0.1.
/// </summary>
public class DeviceLinkTests : IDisposable
{
    /// <summary>
    /// Handlers that tests add through it are cleared in Dispose, so none outlives its test.
    /// </summary>
    readonly Notifier m_notifier;
    /// <summary>
    /// Null unless the test called Pty; Dispose checks this before killing socat and deleting the
    /// links.
    /// </summary>
    Process m_socat;
    string m_portA, m_portB;

    public DeviceLinkTests()
    {
        Harness.Start();
        m_notifier = new Notifier(ThreadPool.MainLoop);
        RobotInput.Instance.enabled = false;    // its statuses would go to the same ports
    }

    public void Dispose()
    {
        m_notifier.Clear();
        ThreadPool.PortLoop.PostEvent(new OpenSerialPortEvent { portname = GameManager.ReadSetting("SerialPort") });   // lets go of the pty
        RobotInput.Instance.enabled = true;
        // Only tests that made a pty reach this cleanup.
        if (m_socat != null)
        {
            m_socat.Kill();
            m_socat.WaitForExit();
            File.Delete(m_portA);   // killed, socat leaves its links
            File.Delete(m_portB);
        }
    }

    // Starts a pty pair and returns its device side, opened with a short read timeout.
    SerialPort Pty(string name)
    {
        // The process id keeps concurrent runs from sharing links, and the name keeps tests apart.
        // Each call overwrites the fields, so a test can use one pty only.
        string path = $"/tmp/client-{name}-{Environment.ProcessId}-";
        (m_portA, m_portB) = (path + "A", path + "B");
        // raw and echo=0 pass bytes unchanged and never echo the client's writes back to it. The
        // link= options create the two symlink paths.
        m_socat = Process.Start(new ProcessStartInfo("socat", $"-d -d pty,raw,echo=0,link={m_portA} pty,raw,echo=0,link={m_portB}") { RedirectStandardError = true });
        // socat creates the links after it starts, so this waits up to 5 s for both before opening
        // side B.
        Assert.True(SpinWait.SpinUntil(() => File.Exists(m_portA) && File.Exists(m_portB), 5000));
        // With the 2000 ms timeout, a reply that never comes throws on Read and fails the test
        // instead of hanging it.
        SerialPort dev = new SerialPort(m_portB) { ReadTimeout = 2000 };
        dev.Open();
        return dev;
    }

    static byte[] ReadBytes(SerialPort dev, int n)
    {
        byte[] buf = new byte[n];
        // Read may return fewer bytes than asked, so the offset grows by each return until n bytes
        // are in.
        for (int got = 0; got < n; got += dev.Read(buf, got, n - got)) { }
        return buf;
    }

    // A5 frame: header, command id, data, CRC16 tail.
    static byte[] Frame(int cmdid, byte[] data)
    {
        // BitConverter uses the machine's byte order, so on a little-endian host 0x0304 goes out
        // as 04 03 ahead of the data.
        return CommunicationCompiler.Encoder_A5_WithTail(BitConverter.GetBytes((ushort)cmdid).Concat(data).ToArray());
    }

    // A heartbeat from channel/value pairs; unused slots are 0xFF.
    static byte[] HeartBeat(params ushort[] pairs)
    {
        // 54 bytes are 18 three-byte slots: a channel byte, then a ushort value. HeartBeat(6, 4,
        // 7, 8) fills hb[0..5] with 06 04 00 07 08 00 and leaves the rest 0xFF.
        byte[] hb = Enumerable.Repeat((byte)0xFF, 54).ToArray();
        // An odd trailing value is dropped by the integer division. More than 18 pairs would run
        // past the 54 bytes and throw.
        for (int i = 0; i < pairs.Length / 2; i++)
        {
            hb[3 * i] = (byte)pairs[2 * i];
            BitConverter.GetBytes(pairs[2 * i + 1]).CopyTo(hb, 3 * i + 1);
        }
        return Frame(ProtoDef.CMD_ID_HEART_BEAT, hb);
    }

    void OpenVideoPort()
    {
        VideoSerialPortManager.Instance.OpenPort(m_portA);
        // Opening is asynchronous, so the connected flag is pumped for before the port name is
        // checked.
        Assert.True(Harness.PumpUntil(() => VideoSerialPortManager.Instance.IsConnected));
        Assert.Equal(m_portA, VideoSerialPortManager.Instance.CurPortName);
    }

    void CloseVideoPort()
    {
        VideoSerialPortManager.Instance.ClosePort();
        Assert.True(Harness.PumpUntil(() => !VideoSerialPortManager.Instance.IsConnected));
    }

    [Fact]
    public void Video_transmitter_link_reports_its_status_decodes_frames_and_writes_TC_status()
    {
        using SerialPort dev = Pty("vtx");
        OpenVideoPort();
        ClientDataManager data = ClientDataManager.Instance;

        // The country-code frame follows the heartbeat in the same write. The test waits for its
        // value 3, then checks the heartbeat's values as mapped by the asserts: channel 12 gives
        // the temperature 45, 6 gives tx_connect 4, 7 gives the speed rate 8, and 15 gives
        // frequency 3.
        byte[] frames = HeartBeat(6, 4, 7, 8, 12, 45, 15, 5775).Concat(Frame(ProtoDef.CMD_ID_QUERY_COUNTRY_CODE, new byte[] { 3 })).ToArray();
        dev.Write(frames, 0, frames.Length);
        Assert.True(Harness.PumpUntil(() => data.current_country_code == 3));
        Assert.Equal(45, data.current_tx_temperature);
        Assert.Equal(3, data.current_freq);
        Assert.Equal(4, data.tx_connect);
        Assert.Equal(8, data.current_speed_rate);

        Input_Device_Status_TC tc = new Input_Device_Status_TC { mouse_x = 5, right_button_down = 1, keyboard_value = 0x11 };
        ThreadPool.VideoPortLoop.PostEvent(new SendTCInputStatusEvent(tc));
        // The TC struct must come back as one 21-byte frame under command id 0x0304.
        Assert.Equal(Frame(0x0304, ProtoManager.StructToBytes(tc)), ReadBytes(dev, 21));
        CloseVideoPort();
    }

    [Fact]
    public void Transmitter_link_writes_RC_status_and_records_it_and_the_CCS_port_opens_and_closes()
    {
        // Not a using declaration: this side is closed by hand further down, before the CCS thread
        // opens it.
        SerialPort dev = Pty("rc");
        byte[] shown = null;
        m_notifier.AddEvent(EventDef.InputDeviceRecordRC, (InputDeviceRecordRCEvent ev) => shown = ProtoManager.StructToBytes(ev.input));
        // The RC link takes side A; Dispose later posts the configured port to release the pty.
        ThreadPool.PortLoop.PostEvent(new OpenSerialPortEvent { portname = m_portA });
        Input_Device_Status_RC rc = new Input_Device_Status_RC { mouse_y = -3, left_button_down = 1, keyboard_value = 0x21 };
        ThreadPool.PortLoop.PostEvent(new SendRCInputStatusEvent(rc));

        // The bytes written to the port are checked first; the recorded copy reaches the handler
        // only once the main loop is pumped.
        Assert.Equal(Frame(0x0304, ProtoManager.StructToBytes(rc)), ReadBytes(dev, 21));
        Assert.True(Harness.PumpUntil(() => shown != null));
        Assert.Equal(ProtoManager.StructToBytes(rc), shown);

        // The CCS thread takes the device side; the open files of this process show it.
        dev.Close();
        // Descriptors under /proc/self/fd point at the real /dev/pts device, not at socat's
        // symlink, so the link is resolved to its final target.
        string pts = File.ResolveLinkTarget(m_portB, true).FullName;
        Func<int> opened = () => new DirectoryInfo("/proc/self/fd").GetFiles().Count(fd => fd.LinkTarget == pts);
        Assert.Equal(0, opened());
        ThreadPool.CCSPortLoop.PostEvent(new OpenCCSSerialPortEvent { portname = m_portB });
        // The CCS loop opens the port on its own thread, so the count is polled for up to 2 s, and
        // again after the close.
        Assert.True(SpinWait.SpinUntil(() => opened() == 1, 2000));
        ThreadPool.CCSPortLoop.PostEvent(new CloseCCSSerialPortEvent());
        Assert.True(SpinWait.SpinUntil(() => opened() == 0, 2000));
    }

    [Fact]
    public void Robot_relay_passes_data_between_server_and_robot_and_counts_the_bytes()
    {
        using UdpClient robot = new UdpClient(new IPEndPoint(IPAddress.Loopback, 62102));
        robot.Client.ReceiveTimeout = 2000;
        // Port 0 lets the system choose a free port. After the client connects, the listener is
        // stopped, since only this one connection is needed.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using TcpClient server = Harness.Connect(listener);
        listener.Stop();
        Harness.ReadFrame(server);      // the login request
        ClientDataManager data = ClientDataManager.Instance;
        // Zeroed so the >= 40 checks at the end can only be met by this test's traffic.
        data.vtm_down_speed = data.vtm_up_speed = 0;

        // Server to robot: the first 40 bytes of a 503 frame's 64.
        byte[] robotData = Enumerable.Range(1, 40).Select(i => (byte)i).ToArray();
        // robot_protodata_len tells how many of the 64 bytes are robot data, here 40.
        byte[] body = ProtoManager.StructToBytes(new ClientTransferRobotProto64 { robot_protodata_len = 40, robot_protodata = robotData });
        server.GetStream().Write(Harness.Frame(503, body));
        IPEndPoint from = null;
        // The robot must receive exactly the 40 data bytes, none of the padding.
        Assert.Equal(robotData, robot.Receive(ref from));

        // Robot to server: 40 bytes go up in the smallest proto that holds them, under its id.
        robot.Send(robotData, robotData.Length, new IPEndPoint(IPAddress.Loopback, 60000));
        byte[] up = Harness.ReadFrame(server, 503);
        // Skip(7) drops the frame head, and the body must match the one sent down, so the 40 bytes
        // go up in the same 64-byte proto.
        Assert.Equal(body, up.Skip(7).ToArray());

        bool down = false, upSeen = false;
        // Each |= latches a side once it reaches 40. The single & evaluates both latches on every
        // pump, so a side that peaks while the other is still false is not missed.
        Assert.True(Harness.PumpUntil(() => (down |= data.vtm_down_speed >= 40) & (upSeen |= data.vtm_up_speed >= 40), 3000));
    }

    [Fact]
    public void Video_record_link_sends_framed_datagrams_and_posts_received_frames()
    {
        using UdpClient recorder = new UdpClient(new IPEndPoint(IPAddress.Loopback, 60237));
        recorder.Client.ReceiveTimeout = 2000;
        VideoRecordManager.Instance.SendProto(ProtoDef.SiloCtrlReq, new byte[] { 1, 2, 3 });
        IPEndPoint from = null;
        byte[] expected = Harness.Frame(ProtoDef.SiloCtrlReq, new byte[] { 1, 2, 3 });
        // The client puts its user id in byte 2 of the frame, so the expected bytes take it too
        // before the compare.
        expected[2] = ClientDataManager.Instance.ClientUserID;
        Assert.Equal(expected, recorder.Receive(ref from));

        HitNotify hit = null;
        // The handler is keyed by proto id and casts the decoded proto, so a wrong type would
        // throw here.
        m_notifier.AddEvent(ProtoDef.HitNotify, (RecvProtoEvent ev) => hit = (HitNotify)ev.proto);
        byte[] frame = Harness.Frame(ProtoDef.HitNotify, ProtoManager.StructToBytes(new HitNotify { robot_id = 4, hp_curr = 120 }));
        recorder.Send(frame, frame.Length, new IPEndPoint(IPAddress.Loopback, VideoRecordThread.Listen_VIDEO_PORT));
        Assert.True(Harness.PumpUntil(() => hit != null));
        Assert.Equal(4, hit.robot_id);
        Assert.Equal(120, hit.hp_curr);
    }

    [Fact]
    public void A_bad_CRC_frame_is_dropped_and_heartbeats_without_some_channels_keep_the_others()
    {
        using SerialPort dev = Pty("vrule");
        OpenVideoPort();
        ClientDataManager data = ClientDataManager.Instance;

        // The first heartbeat since the start may carry channel 12 alone.
        typeof(VideoSerialPortManager).GetField("channel_info", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(VideoSerialPortManager.Instance, new Dictionary<int, ushort>());
        byte[] first = HeartBeat(12, 30).Concat(Frame(ProtoDef.CMD_ID_QUERY_COUNTRY_CODE, new byte[] { 7 })).ToArray();
        dev.Write(first, 0, first.Length);
        Assert.True(Harness.PumpUntil(() => data.current_country_code == 7));
        Assert.Equal(30, data.current_tx_temperature);

        byte[] bad = HeartBeat(6, 4, 7, 8, 12, 99, 15, 5775);
        // Flipping the last byte breaks the CRC tail, so this frame's temperature 99 must never be
        // taken up.
        bad[bad.Length - 1] ^= 0xFF;
        byte[] frames = HeartBeat(6, 4, 7, 8, 12, 45, 15, 5775).Concat(bad)
            .Concat(HeartBeat(6, 4, 7, 2, 15, 5775))
            .Concat(Frame(ProtoDef.CMD_ID_QUERY_COUNTRY_CODE, new byte[] { 9 })).ToArray();
        dev.Write(frames, 0, frames.Length);
        // The country code 9 comes last, so once it shows, the three heartbeats before it have
        // been read.
        Assert.True(Harness.PumpUntil(() => data.current_country_code == 9));
        Assert.Equal(45, data.current_tx_temperature);
        Assert.Equal(2, data.current_speed_rate);
        CloseVideoPort();
    }
}
