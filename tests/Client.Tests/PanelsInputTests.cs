/*
 * These tests drive the client's HUD the way a player would: they log in over TCP through the
 * harness, push server frames, press keys and run frames, then check the UI objects and the frames
 * the client sends back. Serial transmitters are stood in for by socat pty pairs, and the tests
 * read the device side. All tests share the ClientDataManager singleton and write its fields
 * directly. Dispose puts back the key, axis, input-flag, heartbeat and robot state that the tests
 * change, and tears down any ptys.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using Xunit;

/// <summary>
/// Custom UI, performance settings, revive popup, dart silo, skill points, input display and robot
/// input, through the HUD as the player builds it.
/// </summary>
public class PanelsInputTests : IDisposable
{
    /// <summary>
    /// This is the shared singleton, not a copy, so a value a test writes here is still there in
    /// the next test unless Dispose resets it.
    /// </summary>
    readonly ClientDataManager m_data = ClientDataManager.Instance;
    /// <summary>
    /// Each socat process is kept with its two link paths so Dispose can kill it and delete both
    /// links.
    /// </summary>
    readonly System.Collections.Generic.List<(Process socat, string a, string b)> m_ptys = new();

    public PanelsInputTests()
    {
        Harness.Start();
    }

    public void Dispose()
    {
        // The input tests hold these keys and axes down through EngineHost, so they are released
        // here before the next test reads input.
        foreach (KeyCode k in new[] { KeyCode.W, KeyCode.Mouse0 })
        {
            EngineHost.SetKey(k, false);
        }
        foreach (string axis in new[] { "Mouse X", "Mouse Y", "Mouse ScrollWheel" })
        {
            EngineHost.SetAxis(axis, 0);
        }
        // User input is turned back on in case a test ended with it off, for example while the
        // settings panel was open.
        GameManager.Instance.bReadUserInput = true;
        // The dart test sets robot 8 to death substate 10, so it is reset to 0 here.
        ThreadPool.MainLoop.SendEvent(new RecvProtoEvent(ProtoDef.ClientHeartBeatAck));   // the next tests get the full heartbeat timeout
        m_data.robotsData[8].robotStatus.deathSubState = 0;
        // When a pty was used, the configured port is reopened first so the port loop lets go of
        // the pty before socat is killed under it.
        if (m_ptys.Count > 0)
        {
            ThreadPool.PortLoop.PostEvent(new OpenSerialPortEvent { portname = GameManager.ReadSetting("SerialPort") });   // lets go of the pty
        }
        foreach (var p in m_ptys)
        {
            // WaitForExit makes sure socat has ended before the links are deleted. File.Delete
            // does not throw if a link is already gone.
            p.socat.Kill();
            p.socat.WaitForExit();
            File.Delete(p.a);
            File.Delete(p.b);
        }
    }

    /// <summary>
    /// GameObject.Find returns null for an unknown path, so a missing object fails here with a
    /// NullReferenceException instead of a clear assertion.
    /// </summary>
    static T Find<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }

    // Logs in as id with the heartbeat timeout restarted (3 s of frames), so the session lasts the test.
    static TcpClient Login(byte id)
    {
        ThreadPool.MainLoop.SendEvent(new RecvProtoEvent(ProtoDef.ClientHeartBeatAck));
        return Harness.LoginAs(id);
    }

    // The payload of the next frame the client sends with this id (others are skipped).
    static byte[] ReadProto(TcpClient server, int protoid)
    {
        // The first seven bytes are the frame header. In the login frame checked in StartTests,
        // the payload byte 3 follows exactly seven header bytes.
        return Harness.ReadFrame(server, protoid).Skip(7).ToArray();
    }

    // A server-to-client communication to this client: the header, then the body.
    static CommunicationByteData Comm(ushort dataid, object body)
    {
        // The body is serialized directly after the header bytes, with no separator or length
        // between them.
        byte[] head = ProtoManager.StructToBytes(new Communication { dataid = dataid, senderid = 3, receiverid = 0x103 });
        return new CommunicationByteData { data = head.Concat(ProtoManager.StructToBytes(body)).ToArray() };
    }

    /// <summary>
    /// The defaults give every shape a visible width of 2 and fixed coordinates, so a test only
    /// names what it changes. In the tests, op 1 adds a shape, 2 modifies it and 3 deletes it.
    /// </summary>
    static CustomUIRawData Shape(string name, uint op, uint type, uint layer, uint width = 2, uint x = 100, uint y = 100, uint r = 50, uint ex = 300, uint ey = 200)
    {
        return new CustomUIRawData { graphic_name = Encoding.ASCII.GetBytes(name), operate_type = op, graphic_type = type, layer = layer, width = width, start_x = x, start_y = y, radius = r, end_x = ex, end_y = ey };
    }

    static VectorLine Line(string name)
    {
        // Each shape's child object is named with the hex of its ASCII name. For "L01",
        // BitConverter gives "4C-30-31" and removing the dashes gives "4C3031".
        Transform t = GameObject.Find("CustomUICtl").transform.Find(BitConverter.ToString(Encoding.ASCII.GetBytes(name)).Replace("-", ""));
        // This returns null when no child has that name, which the assertions use to show that a
        // shape was deleted.
        return t == null ? null : t.GetComponent<VectorObject2D>().vectorLine;
    }

    /// <summary>
    /// The number of children of CustomUICtl is the number of shapes currently drawn.
    /// </summary>
    static int Count { get { return GameObject.Find("CustomUICtl").transform.childCount; } }

    [Fact]
    public void Server_drawing_messages_add_modify_and_delete_shapes_in_layers_and_store_client_data()
    {
        using TcpClient server = Login(3);
        // F01 is a type 5 shape showing 12345 as "12.345", so the value is shown divided by 1000.
        // The type 6 shape I01 gets -7 stored as its two's-complement uint and shows "-7".
        CustomUIRawData num = Shape("F01", 1, 5, 2), integer = Shape("I01", 1, 6, 2);
        num.innerData3 = 12345;
        integer.innerData3 = unchecked((uint)-7);
        // Message 260 carries seven shapes: L01 and R01 on layer 1, and the other five on layer 2.
        // Message 272 then adds the text shape T01 on layer 3, for eight shapes in all.
        Harness.Send(server, ProtoDef.ServerToClient, Comm(260, new CustomUIDrawSeven
        {
            uiRawData1 = Shape("L01", 1, 0, 1), uiRawData2 = Shape("R01", 1, 1, 1), uiRawData3 = Shape("C01", 1, 2, 2),
            uiRawData4 = Shape("E01", 1, 3, 2), uiRawData5 = Shape("A01", 1, 4, 2), uiRawData6 = num, uiRawData7 = integer,
        }));
        Harness.Send(server, ProtoDef.ServerToClient, Comm(272, new CustomUIDrawText { uiRawData1 = Shape("T01", 1, 7, 3), text = Encoding.ASCII.GetBytes("hello") }));
        Assert.Equal(8, Count);
        // A line has 2 points, a rectangle 8 and a circle 200.
        Assert.Equal(2, Line("L01").points2.Count);
        Assert.Equal(8, Line("R01").points2.Count);
        Assert.Equal(200, Line("C01").points2.Count);
        // The text is padded with NUL characters, so they are trimmed before the comparison.
        Assert.Equal(("12.345", "-7", "hello"), (Line("F01").text, Line("I01").text, Line("T01").text.TrimEnd((char)0)));

        // Message 258 carries two shapes. It resizes R01 to width 5 and deletes L01, leaving 7
        // shapes.
        Harness.Send(server, ProtoDef.ServerToClient, Comm(258, new CustomUIDrawTwo { uiRawData1 = Shape("R01", 2, 1, 1, width: 5), uiRawData2 = Shape("L01", 3, 0, 1) }));
        Assert.Equal((7, 5f, null), (Count, Line("R01").lineWidth, Line("L01")));
        // Deleting layer 2 removes its five shapes, which leaves 7 - 5 = 2: R01 on layer 1 and T01
        // on layer 3.
        Harness.Send(server, ProtoDef.ServerToClient, Comm(256, new CustomUIDel { operate_type = 1, layer = 2 }));
        Assert.Equal(2, Count);
        // Operate type 2 clears every layer, whatever its layer field holds.
        Harness.Send(server, ProtoDef.ServerToClient, Comm(256, new CustomUIDel { operate_type = 2 }));
        Assert.Equal(0, Count);

        // Message 53632 carries no shape. Its values go straight into the data manager.
        Harness.Send(server, ProtoDef.ServerToClient, Comm(53632, new ClientCustomData { data1 = 1.5f, data3 = -2, mask = 5 }));
        Assert.Equal((1.5f, -2f, 5), (m_data.data1, m_data.data3, (int)m_data.mask));
    }

    [Fact]
    public void A_shape_of_width_0_is_not_drawn_and_one_past_200_shapes_is_refused()
    {
        CustomUICtl ctl = Find<CustomUICtl>("CustomUICtl");
        // The shape is sent straight to the controller without the server. Width 0 means it is not
        // drawn at all.
        ctl.DrawCustomUI(Shape("Z00", 1, 0, 1, width: 0));
        Assert.Equal(0, Count);
        ctl.DeleteTest();
        // The names run S00 to S200, since D2 pads to two digits at least. i / 100 puts 0–99 on
        // layer 0, 100–199 on layer 1 and S200 on layer 2, and that 201st shape is refused.
        for (int i = 0; i < 201; i++)
        {
            ctl.DrawCustomUI(Shape("S" + i.ToString("D2"), 1, 0, (uint)i / 100));
        }
        Assert.Equal(200, Count);
        Assert.Null(Line("S200"));
        ctl.DeleteTest();
    }

    [Fact]
    public void Performance_dropdowns_show_the_server_settings_send_a_change_and_lock_in_battle()
    {
        using TcpClient server = Login(3);
        // The mode names are sent to the client as Base64 strings made by UserIDConvertor.
        string[] modes = { "血量优先", "爆发优先", "初始设置" };
        Harness.Send(server, ProtoDef.S2C_性能体系_Notify_数据, new S2C_性能体系_Notify_数据
        {
            clientid = 3, data = modes.Select(m => new 性能体系_数据 { 性能类型 = UserIDConvertor.GetBase64FromStr(m) }).ToArray(),
        });
        // With the progress at 3, pressing P opens the settings panel under panel_1.
        Harness.Send(server, ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 3 });
        GameObject panel = GameObject.Find("BattlePanel/panel_1").transform.Find("SettingPanel(Clone)").gameObject;
        Harness.Press(KeyCode.P);
        Harness.RunFrames(0.1f);
        Dropdown chassis = panel.transform.Find("Chassis").GetComponent<Dropdown>();
        Assert.True(panel.activeSelf);
        // Chassis starts on the first server mode at value 1 and has five options, while the
        // second shooter slot shows that it cannot be set.
        Assert.Equal((1, "血量优先", 5), (chassis.value, chassis.captionText.text, chassis.options.Count));
        Assert.Equal(1, panel.transform.Find("Shoot1Op").GetComponent<Dropdown>().value);
        Assert.Equal("不可设置", panel.transform.Find("Shoot2/Label").GetComponent<Text>().text);

        // Choosing option 2 sends a request at once. It carries client 3 and the option and target
        // texts, which are decoded back from Base64 for the check.
        chassis.value = 2;
        C2S_性能体系_Req_设置性能类型 req = (C2S_性能体系_Req_设置性能类型)ProtoManager.BytesToStruct(ReadProto(server, ProtoDef.C2S_性能体系_Req_设置底盘类型), 0, typeof(C2S_性能体系_Req_设置性能类型));
        Assert.Equal((3, "功率优先", "步兵"), (req.clientid, UserIDConvertor.GetGB2312FromBase64(req.性能类型), UserIDConvertor.GetGB2312FromBase64(req.目标类型)));

        // With the progress at 5, the dropdown is cut down to its current choice and cannot be
        // changed.
        Harness.Send(server, ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 5 });
        Assert.Equal((1, "血量优先", false), (chassis.options.Count, chassis.captionText.text, chassis.interactable));
        using (Login(3))    // logged out, then in again: the lock is shown again
        {
            Assert.Equal((1, "血量优先", false), (chassis.options.Count, chassis.captionText.text, chassis.interactable));
        }
        Harness.Press(KeyCode.P);
    }

    // The revive popup as MaskManager makes it: created, then told the countdown in the same frame.
    static Reborn Popup()
    {
        // The popup is put under panel_0 with worldPositionStays false, so it keeps the prefab's
        // local layout.
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/Reborn"), GameObject.Find("BattlePanel/panel_0").transform, false).GetComponent<Reborn>();
    }

    [Fact]
    public void Revive_popup_counts_down_fills_explains_and_sends_paid_and_free_requests()
    {
        using TcpClient server = Login(3);
        RobotData r = m_data.rdata;
        (r.robotStatus.connState, r.buyRevivalPrice, r.remaindBuyRevivalCount, m_data.teamInfos[0].coinNum) = (true, 300, 2, 500);
        Reborn reborn = Popup();
        // 3 s left of 10 shows "3s" and scales the bar to 1 - 3 / 10 = 0.7.
        reborn.Reviving(3f, 10f);
        Harness.RunFrames(0.2f);
        Assert.Equal(("3s", 0.7f, "复活中"), (reborn.revivetime.text, reborn.forehpbar.transform.localScale.x, reborn.title.text));
        Assert.Equal(("购买复活", "剩余购买复活次数：2", "300"), (reborn.buytip.text, reborn.revivetip.text, reborn.coinnum.text));
        // An RFID slot of type 1 in area 1 switches the title to accelerated revival. It is
        // cleared at once so later tests don't inherit it.
        r.rfidSlots.Add(new RFIDData { type = 1, area = 1 });
        reborn.Reviving(1f, 10f);
        r.rfidSlots.Clear();
        Assert.Equal("加速复活中", reborn.title.text);

        reborn.buy_revive.OnPointerClick(null);
        // The paid request is user id 3, then 1. The free request below is 3, then 0.
        Assert.Equal(new byte[] { 3, 1 }, ReadProto(server, ProtoDef.BuyRevivalReq));
        reborn.ReviveReady();
        Assert.Equal("可以复活", reborn.title.text);
        reborn.free_revive.OnPointerClick(null);
        Assert.Equal(new byte[] { 3, 0 }, ReadProto(server, ProtoDef.BuyRevivalReq));
        // The popup is destroyed right away so it doesn't stay under panel_0 into later tests.
        UnityEngine.Object.DestroyImmediate(reborn.gameObject);
    }

    [Fact]
    public void Paid_revive_is_refused_for_lack_of_coins()
    {
        RobotData r = m_data.rdata;
        (r.robotStatus.connState, r.buyRevivalPrice, r.remaindBuyRevivalCount, m_data.teamInfos[m_data.ClientTeamID].coinNum) = (true, 300, 2, 100);
        Reborn reborn = Popup();
        Harness.RunFrames(0.1f);
        Assert.Equal(("金币不足", false), (reborn.buytip.text, reborn.buy_revive.interactable));
        UnityEngine.Object.DestroyImmediate(reborn.gameObject);
    }

    static SiloDevStatusSyncData Silo(byte online, byte door, ushort speed = 157, float countdown = 0)
    {
        // Only the first of the two silo entries is filled in. The default speed 157 is shown as
        // "15.7m/s".
        return new SiloDevStatusSyncData { silotDevStatus = new[] { new SiloDevStatus { online = online, door_status = door, speed = speed, countdown_time = countdown }, new SiloDevStatus() } };
    }

    // The aerial robot's silo panel, made anew on a progress ack after the login.
    SiloItem SiloPanel(TcpClient server, SiloDevStatusSyncData silo)
    {
        // The game time and the silo state are set before the progress ack, which creates the
        // panel.
        m_data.GamePassTime = 40;
        Harness.Send(server, ProtoDef.SiloSyncAck, silo);
        Harness.Send(server, ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 3 });
        Harness.RunFrames(0.2f);
        return Find<SiloItem>("BattlePanel/panel_0/SiloItem(Clone)");
    }

    [Fact]
    public void Dart_silo_follows_the_silo_and_F_Y_and_L_open_the_gate_and_launch()
    {
        using TcpClient server = Login(6);
        SiloItem item = SiloPanel(server, Silo(1, 1));
        // Door status 1 shows the prompt to open the gate.
        Assert.Equal(("打开飞镖闸门", "15.7m/s"), (item.title.text, item.speed.text));
        Harness.Press(KeyCode.F);
        Harness.RunFrames(0.4f);
        // F expands the background to 310 high and shows the confirm option. Y then sends 0, 2, 0.
        Assert.Equal((310f, true), (item.background.rectTransform.sizeDelta.y, item.yes.activeSelf));
        Harness.Press(KeyCode.Y);
        Assert.Equal(new byte[] { 0, 2, 0 }, ReadProto(server, ProtoDef.SiloCtrlReq));

        // Door status 2 means the gate is moving.
        Harness.Send(server, ProtoDef.SiloSyncAck, Silo(1, 2));
        Harness.RunFrames(0.1f);
        Assert.Equal("闸门运动中", item.title.text);
        // A countdown of 12.3 is shown as "13", so it is rounded up.
        Harness.Send(server, ProtoDef.SiloSyncAck, Silo(1, 0, 157, 12.3f));
        Harness.RunFrames(0.1f);
        Assert.Equal(("发射飞镖", "13"), (item.title.text, item.validTiming.text));
        item.siloBottom.targetId = 1;
        // With target 1 chosen, L sends 0, 0, 1.
        Harness.Press(KeyCode.L);
        Assert.Equal(new byte[] { 0, 0, 1 }, ReadProto(server, ProtoDef.SiloCtrlReq));

        // Robot 8 at substate 10, with 40 s passed and the progress at 5, makes the panel report
        // the dart as sent off, in red.
        Harness.Send(server, ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 8, deathSubState = 10 });
        Harness.Send(server, ProtoDef.ServerSyncAck, new ServerSync { passTime = 40 });   // past the first 30 s, dart at 0 HP
        Harness.Send(server, ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 5 });
        Harness.RunFrames(0.1f);
        Assert.Equal("<color=#ff0000>飞镖被裁判罚下</color>", item.SentOfLabel.text);
    }

    [Fact]
    public void An_offline_silo_is_shown_as_offline()
    {
        using TcpClient server = Login(6);
        SiloItem item = SiloPanel(server, Silo(1, 1));
        // Online value 2 is shown as offline.
        Harness.Send(server, ProtoDef.SiloSyncAck, Silo(2, 1));
        Harness.RunFrames(0.1f);
        Assert.Equal("飞镖发射站离线", item.title.text);
    }

    [Fact]
    public void F1_F2_F3_spend_a_point_through_the_GM_order_and_the_levels_are_shown()
    {
        using TcpClient server = Login(3);
        (m_data.rdata.current_performance_point, m_data.rdata.hpLevel) = (1, 2);
        Harness.RunFrames(0.2f);
        Harness.Press(KeyCode.F2);
        byte[] cmd = ReadProto(server, ProtoDef.GMCommand);
        // The first payload byte is the command's length, and the UTF-8 text follows it.
        Assert.Equal("-performance 3 1", Encoding.UTF8.GetString(cmd, 1, cmd[0]));
        SkillUpItem item = Find<SkillUpItem>("BattlePanel/panel_0/SkillUpItem(Clone)");
        // At hp level 2, the second blood point is lit and the third is dark.
        Assert.Equal(("可分配点数 1", "skillup_point_light", "skillup_point_dark"), (item.leftPointLabel.text, item.point_2_blood.sprite.name, item.point_3_blood.sprite.name));
    }

    // A pty pair; the client's side is returned, the device side (opened) in dev.
    string Pty(string name, out SerialPort dev)
    {
        // The process id keeps the links apart between test runs, and "A" and "B" are appended for
        // the two ends.
        string path = $"/tmp/client-{name}-{Environment.ProcessId}-";
        // socat links two raw ptys without echo, so bytes pass through unchanged.
        Process socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={path}A pty,raw,echo=0,link={path}B") { RedirectStandardError = true });
        m_ptys.Add((socat, path + "A", path + "B"));
        // socat creates the links asynchronously, so this waits up to 5 s for both of them.
        Assert.True(SpinWait.SpinUntil(() => File.Exists(path + "A") && File.Exists(path + "B"), 5000));
        // The timeout makes Read throw instead of hanging when fewer bytes arrive.
        dev = new SerialPort(path + "B") { ReadTimeout = 2000 };
        dev.Open();
        return path + "A";
    }

    static byte[] Read(SerialPort dev, int n)
    {
        byte[] buf = new byte[n];
        // SerialPort.Read may return fewer bytes than asked, so it loops until all n bytes have
        // been filled.
        for (int got = 0; got < n; got += dev.Read(buf, got, n - got)) { }
        return buf;
    }

    // The transmitters' frame of a status with W, the left button and the mouse at (2, -1, 0.1).
    static readonly byte[] WLeftFrame = CommunicationCompiler.Encoder_A5_WithTail(new byte[] { 4, 3 }.Concat(
        ProtoManager.StructToBytes(new Input_Device_Status_RC { mouse_x = 120, mouse_y = 60, mouse_z = 10, left_button_down = 1, keyboard_value = 1 })).ToArray());

    [Fact]
    public void Input_display_shows_the_local_keys_and_the_status_sent_to_the_robot()
    {
        // The client opens end A on its port loop, and the test keeps end B.
        ThreadPool.PortLoop.PostEvent(new OpenSerialPortEvent { portname = Pty("in-rc", out SerialPort dev) });
        using (dev)
        {
            EngineHost.SetKey(KeyCode.W, true);
            EngineHost.SetKey(KeyCode.Mouse0, true);
            EngineHost.SetAxis("Mouse X", 2);
            EngineHost.SetAxis("Mouse ScrollWheel", -0.1f);
            string panel = "BattlePanel/panel_0/InputRecordPanel(Clone)/";
            Assert.True(Harness.PumpUntil(() => Find<Text>(panel + "controlText").text == "W"));
            // Mouse X at 2 lights only Right, and a scroll of -0.1 lights only the scroll Down
            // arrow.
            Assert.Equal(new[] { false, false, false, true, false, true }, new[] { "TriggerMouse/Up", "TriggerMouse/Down", "TriggerMouse/Left", "TriggerMouse/Right", "TriggerScrollwheel/Up", "TriggerScrollwheel/Down" }.Select(a => GameObject.Find(panel.TrimEnd('/')).transform.Find(a).gameObject.activeSelf));
            Assert.Equal("W", Find<Text>(panel + "triggerText").text);
            Assert.Equal("leftbutton_active", Find<Image>(panel + "TriggerMouse/LeftButton").sprite.name);
            Assert.Equal("leftbutton_active", Find<Image>(panel + "ControlMouse/LeftButton").sprite.name);
        }
    }

    [Fact]
    public void Robot_input_goes_to_both_transmitters_and_a_zero_status_is_shown_while_paused()
    {
        // One transmitter is opened through the port loop and the other through
        // VideoSerialPortManager, and both must receive the same frame.
        ThreadPool.PortLoop.PostEvent(new OpenSerialPortEvent { portname = Pty("ri-rc", out SerialPort rc) });
        VideoSerialPortManager.Instance.OpenPort(Pty("ri-tc", out SerialPort tc));
        using (rc)
        using (tc)
        {
            Assert.True(Harness.PumpUntil(() => VideoSerialPortManager.Instance.IsConnected));
            EngineHost.SetKey(KeyCode.W, true);
            EngineHost.SetKey(KeyCode.Mouse0, true);
            EngineHost.SetAxis("Mouse X", 2);
            EngineHost.SetAxis("Mouse Y", -1);
            EngineHost.SetAxis("Mouse ScrollWheel", 0.1f);
            // Stale bytes are dropped so that the frames read next carry the new keys and axes.
            rc.DiscardInBuffer();
            tc.DiscardInBuffer();
            Assert.True(Harness.PumpUntil(() => rc.BytesToRead >= 42 && tc.BytesToRead >= 42));
            // Of the 42 bytes read, the last 21, the second frame, must equal WLeftFrame.
            Assert.Equal(WLeftFrame, Read(rc, 42).Skip(21).ToArray());
            Assert.Equal(WLeftFrame, Read(tc, 42).Skip(21).ToArray());

            Harness.Press(KeyCode.P);      // the settings panel shows the cursor: no user input
            Harness.RunFrames(0.1f);
            // The sleep lets frames already in flight reach the ptys before the discard. Then 0.3
            // s of frames plus a second sleep must bring no bytes at all.
            Thread.Sleep(200);
            rc.DiscardInBuffer();
            tc.DiscardInBuffer();
            Harness.RunFrames(0.3f);
            Thread.Sleep(200);
            Assert.Equal((0, 0), (rc.BytesToRead, tc.BytesToRead));
            Assert.Equal("", Find<Text>("BattlePanel/panel_0/InputRecordPanel(Clone)/controlText").text);
            // Escape leaves the settings panel, and ClosePort frees the second pty before Dispose
            // kills socat.
            Harness.Press(KeyCode.Escape);
            VideoSerialPortManager.Instance.ClosePort();
        }
    }
}
