using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The HUD root: BattlePanel and MainCanvas in the scene the player builds.</summary>
public class HudTests : IDisposable
{
    readonly Notifier m_notifier;
    readonly ClientDataManager m_data = ClientDataManager.Instance;

    public HudTests()
    {
        Harness.Start();
        m_notifier = new Notifier(ThreadPool.MainLoop);
    }

    public void Dispose()
    {
        m_notifier.Clear();
    }

    static GameObject Hud(string path)
    {
        return GameObject.Find("BattlePanel").transform.Find(path).gameObject;
    }

    static byte[] Gb2312(string text)
    {
        return Encoding.GetEncoding("gb2312").GetBytes(text);
    }

    static void SetPhase(TcpClient server, GameProgressStatus phase)
    {
        Harness.Send(server, ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = (byte)phase });
        Harness.RunFrames(0.04f);
    }

    [Fact]
    public void The_HUD_is_built_under_its_panels_with_the_popups_hidden()
    {
        Assert.NotNull(Hud("panel_0/MessageCenter(Clone)/middlepos"));
        Assert.True(Hud("panel_0/BattleMessage(Clone)").activeSelf);
        Assert.False(Hud("panel_1/SettingPanel(Clone)").activeSelf && Hud("panel_1/MapPanel(Clone)").activeSelf);
        Assert.False(Hud("panel_0/ControlZone(Clone)").activeSelf);
        Assert.False(Hud("panel_operation/ExchangeItem(Clone)").activeSelf);
    }

    [Fact]
    public void Server_messages_land_in_the_data_store()
    {
        using TcpClient server = Harness.LoginAs(3);
        ServerSync sync = new ServerSync { passTime = 12, teaminfo = new TeamInfo[2], robotsSyncData = new RobotSyncData[22] };
        sync.teaminfo[0].金币数量 = 300;
        sync.robotsSyncData[UserIDConvertor.GetRobotIndexByID(3)].curhp = 150;
        Harness.Send(server, ProtoDef.ServerSyncAck, sync);
        Assert.Equal((150, 300, 12f), (m_data.rdata.curHP, m_data.teamInfos[0].coinNum, m_data.GamePassTime));

        Harness.Send(server, ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 103, connState = 1 });
        Assert.True(m_data.robotsData[103].robotStatus.connState);

        int op = -2;
        m_notifier.AddEvent(2506, (UIBuffChangeEvent ev) => op = ev.op);
        byte[] param = new byte[128];
        Gb2312("5").CopyTo(param, 0);
        Harness.Send(server, ProtoDef.BuffDataSync, new BuffDataSync { role_uid = 3, operation = BuffData.Add, buff_uid = 9, buff_visible = 1, msg_params = param });
        Assert.Equal((1, "5"), (op, m_data.rdata.buffSlots.Find(b => b.buff_uid == 9).msg_params));
        Harness.Send(server, ProtoDef.BuffDataSync, new BuffDataSync { role_uid = 3, operation = BuffData.Delete, buff_uid = 9, msg_params = param });
        Assert.Equal((0, null), (op, m_data.rdata.buffSlots.Find(b => b.buff_uid == 9)));

        string json = "{\"red_team\":{\"college_name\":\"红大\",\"name\":\"红队\"},\"blue_team\":{\"college_name\":\"蓝大\",\"name\":\"蓝队\"},"
            + "\"red_score\":\"1\",\"blue_score\":\"\",\"round\":\"2\",\"total_round\":\"3\"}";
        Harness.Send(server, ProtoDef.TeamNameAndLogoAck, new S1ProtoTeamInfoNotify { data = Gb2312(Convert.ToBase64String(Gb2312(json))) });
        Assert.Equal(("红队", "蓝大", 1, 0, 3), (m_data.teamInfos[0].team_name, m_data.teamInfos[1].college_name, m_data.teamInfos[0].score, m_data.teamInfos[1].score, m_data.totalRound));

        Harness.Send(server, ProtoDef.RFIDNotify, new RFIDNotify { s0id = 3, flag = (byte)OptType.Add, area = 4 });
        Assert.Equal(4, m_data.robotsData[3].rfidSlots[0].area);
    }

    [Fact]
    public void Robot_ids_out_of_range_are_ignored()
    {
        using TcpClient server = Harness.LoginAs(3);
        StringWriter errors = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(errors);
        try
        {
            Harness.Send(server, ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 200, connState = 1 });
            Harness.Send(server, ProtoDef.ReLoginDataSync, new ReLoginDataSync { role_uid = 200 });
        }
        finally
        {
            Console.SetError(stderr);
        }
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void Phase_changes_rebuild_the_phase_widgets_and_a_repeated_phase_does_not()
    {
        using TcpClient server = Harness.LoginAs(3);
        SetPhase(server, GameProgressStatus.Freeze);
        GameObject freeze = Hud("panel_0/FreezeItem(Clone)");
        SetPhase(server, GameProgressStatus.Freeze);
        Assert.True(freeze != null && freeze == Hud("panel_0/FreezeItem(Clone)"));

        SetPhase(server, GameProgressStatus.Ready);
        Assert.True(freeze == null);
        Assert.NotNull(Hud("panel_0/GamePreItem(Clone)"));
        SetPhase(server, GameProgressStatus.Gaming);
        Assert.Null(GameObject.Find("BattlePanel/panel_0/GamePreItem(Clone)"));
    }

    [Theory]
    [InlineData(0, 0, "ValidateAnimationRedWin(Clone)")]
    [InlineData(1, 0, "ValidateAnimationBlueWin(Clone)")]
    [InlineData(3, 8, "ValidateAnimationTermination(Clone)")]
    [InlineData(3, 0, "ValidateAnimationDraw(Clone)")]
    public void The_result_message_shows_its_animation(byte winner, byte reason, string animation)
    {
        using TcpClient server = Harness.LoginAs(3);
        SetPhase(server, GameProgressStatus.Gaming);
        Harness.Send(server, ProtoDef.ResultDataAck, new ResultDataInfo { winner = winner, gameOverReasonID = reason });
        Assert.NotNull(GameObject.Find(animation));
        SetPhase(server, GameProgressStatus.Ready);
        Assert.Null(GameObject.Find(animation));
    }

    [Fact]
    public void Hot_keys_open_and_close_the_popups_with_their_conditions()
    {
        using TcpClient server = Harness.LoginAs(3);
        Harness.Press(KeyCode.P);
        Assert.True(Hud("panel_1/SettingPanel(Clone)").activeSelf);
        Harness.Press(KeyCode.Escape);
        Assert.False(Hud("panel_1/SettingPanel(Clone)").activeSelf);

        Harness.Send(server, ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 3, connState = 1, survivalState = 1 });
        Harness.Press(KeyCode.O);
        Assert.True(Hud("panel_1/StandSupplyItem2021(Clone)").activeSelf);
        Harness.RunFrames(0.04f);
        ButtonControl mode = Hud("panel_1/StandSupplyItem2021(Clone)/rightmode").GetComponent<ButtonControl>();
        mode.OnPointerEnter(null);
        Assert.Equal("supply_rightmode_light", mode.GetComponent<Image>().sprite.name);
        mode.OnPointerExit(null);
        Assert.Equal("supply_rightmode_dark", mode.GetComponent<Image>().sprite.name);
        Harness.Press(KeyCode.M);       // the map is the aerial robot's
        Assert.False(Hud("panel_1/MapPanel(Clone)").activeSelf);

        EngineHost.SetKey(KeyCode.F12, true);
        Harness.RunFrames(0.04f);
        Assert.True(Hud("panel_1/HelpItem(Clone)").activeSelf && !Hud("panel_1/StandSupplyItem2021(Clone)").activeSelf);
        EngineHost.SetKey(KeyCode.F12, false);
        Harness.RunFrames(0.04f);
        Assert.False(Hud("panel_1/HelpItem(Clone)").activeSelf);

        EngineHost.SetKey(KeyCode.RightControl, true);
        Harness.Press(KeyCode.L);
        CursorLockMode once = Cursor.lockState;
        Harness.Press(KeyCode.L);
        EngineHost.SetKey(KeyCode.RightControl, false);
        Assert.NotEqual(once, Cursor.lockState);

        using TcpClient hero = Harness.LoginAs(1);
        Harness.Press(KeyCode.Alpha2);
        Assert.Equal(1, m_data.gunType);
        Harness.Press(KeyCode.Alpha1);
        Assert.Equal(0, m_data.gunType);
    }

    [Fact]
    public void The_watchdog_logs_out_when_no_sync_arrives()
    {
        using TcpClient server = Harness.LoginAs(3);
        m_data.rdata.curHP = 99;
        Harness.Send(server, ProtoDef.ClientHeartBeatAck, new ClientHeartBeatDataAck());
        Harness.RunFrames(2.5f);
        Assert.Equal(1, m_data.LoginStatus);
        Assert.True(Harness.PumpUntil(() => m_data.LoginStatus == 0));
        Assert.Equal(0, m_data.rdata.curHP);
    }

    [Fact]
    public void While_logged_in_the_client_reports_and_answers_the_server()
    {
        using TcpClient server = Harness.LoginAs(3);
        Harness.RunFrames(0.6f);
        Assert.Equal(ProtoDef.TuchuanSpeed, BitConverter.ToUInt16(Harness.ReadFrame(server), 3));
        Assert.Equal(ProtoDef.ClientVTMRongYuLinkInfo, BitConverter.ToUInt16(Harness.ReadFrame(server), 3));

        Harness.Send(server, ProtoDef.ClientVersionQuery, null);
        byte[] ack = Harness.ReadFrame(server, ProtoDef.ClientVersionAck);
        Assert.Equal(new[] { 1, 0, 0, 0 }, ((ClientVersion)ProtoManager.BytesToStruct(ack, 7, typeof(ClientVersion))).version);

        CommunicationByteData talk = new CommunicationByteData { data = ProtoManager.StructToBytes(new Communication { dataid = 0x200, senderid = 999, receiverid = 0 }) };
        Harness.Send(server, ProtoDef.StudentPCToClient, talk);
        byte[] relayed = Harness.ReadFrame(server, ProtoDef.ClientToServer);
        Assert.Equal(0x100 + 3, ((Communication)ProtoManager.BytesToStruct(relayed, 7, typeof(Communication))).senderid);
    }

    [Fact]
    public void The_login_message_shows_the_engineer_widgets_for_the_engineer_clients()
    {
        using TcpClient engineer = Harness.LoginAs(42);
        Assert.True(Hud("panel_operation/ExchangeItem(Clone)").activeSelf);
        using TcpClient infantry = Harness.LoginAs(3);
        Assert.False(Hud("panel_operation/ExchangeItem(Clone)").activeSelf);
        Assert.True(Hud("panel_0/MapItem(Clone)").activeSelf);
    }

    [Fact]
    public void MainCanvas_shows_the_video_blacks_it_out_and_runs_the_counter_and_the_command_box()
    {
        Transform canvas = GameObject.Find("MainCanvas").transform;
        RawImage video = canvas.Find("VideoPanel2019CPU(Clone)/video").GetComponent<RawImage>();
        Assert.False(video.material == null ? false : video.material.IsKeywordEnabled("EnableGaussianBlur"));

        using TcpClient server = Harness.LoginAs(6);
        SetPhase(server, GameProgressStatus.Gaming);
        Assert.Equal("blackTex", video.material.name);
        Harness.Send(server, ProtoDef.AirplaneStatusInfo, new AirplaneStatusNotify { robotid = 6, isFire = 1 });
        Assert.Equal("guassianBlurCPU", video.material.name);

        Harness.Press(KeyCode.F11);
        Assert.False(string.IsNullOrEmpty(GUI.lastLabel));

        Harness.Press(KeyCode.F10);
        canvas.Find("GMGround(Clone)/input").GetComponent<InputField>().text = "-reset";
        canvas.Find("GMGround(Clone)/send").GetComponent<Button>().OnPointerClick(null);
        Assert.Equal("-reset", Encoding.UTF8.GetString(Harness.ReadFrame(server, ProtoDef.GMCommand), 8, 6));
        Harness.RunFrames(0.04f);
        Assert.Null(canvas.Find("GMGround(Clone)"));
    }
}
