using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The battle-message feed, the message center and the masks, logged in as robot 3 (red) in a
/// match with the robot alive and at full HP.
/// </summary>
public class MessagesTests : IDisposable
{
    const string Feed = "BattlePanel/panel_0/BattleMessage(Clone)";
    const string Center = "BattlePanel/panel_0/MessageCenter(Clone)";
    const string Masks = "BattlePanel/panel_0/MaskManager(Clone)";
    const string Layer = "BattlePanel/panel_2";
    readonly ClientDataManager m_data = ClientDataManager.Instance;
    readonly Notifier m_notifier;
    readonly TcpClient m_server;

    public MessagesTests()
    {
        Harness.Start();
        m_notifier = new Notifier(ThreadPool.MainLoop);
        m_server = Harness.LoginAs(3);
        foreach (RobotData robot in m_data.GetRobotDataIterator())
        {
            robot.ClearData();
            robot.fixHP = robot.curHP = 500;
        }
        m_data.rdata.robotStatus = new RobotData.RobotStatusData { connState = true, joinState = true, survivalState = true };
        m_data.rdata.robotModule.powerModule = true;   // entering the battle reports each module offline
        m_data.GameProgressStatus = 0;
        Run(0.4f);
        // entering the battle clears the feed and the middle queue, and builds the status bar
        Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 5 });
        Run(0.1f);
        foreach (Transform t in new[] { Center + "/middlepos", Layer, Masks }.Select(p => GameObject.Find(p).transform))
        {
            foreach (Transform child in t.Cast<Transform>().Where(c => c.name.EndsWith("(Clone)")).ToArray())
            {
                UnityEngine.Object.DestroyImmediate(child.gameObject);
            }
        }
    }

    public void Dispose()
    {
        m_notifier.Clear();
        m_data.GameProgressStatus = 0;
        m_data.controlZoneInfo.isEffective = 0;
        m_data.rdata.ClearRobotStatus();
        m_server.Dispose();
    }

    /// <summary>Sends as the server does, with its heartbeat, so the client stays logged in.</summary>
    void Send(int protoid, object proto)
    {
        ThreadPool.MainLoop.SendEvent(new RecvProtoEvent(ProtoDef.ClientHeartBeatAck));
        Harness.Send(m_server, protoid, proto);
    }

    /// <summary>Runs game time with the server's heartbeat each second, so the client stays logged in.</summary>
    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 1)
        {
            ThreadPool.MainLoop.SendEvent(new RecvProtoEvent(ProtoDef.ClientHeartBeatAck));
            Harness.RunFrames(Math.Min(1, seconds - t));
        }
    }

    static Text[] Lines()
    {
        return GameObject.Find(Feed).GetComponentsInChildren<Text>().Where(t => t.name.EndsWith("(Clone)")).ToArray();
    }

    static string Newest()
    {
        Text[] lines = Lines();
        return lines.Length == 0 ? null : lines[lines.Length - 1].text;
    }

    GameObject m_shown;

    /// <summary>The next middle message (waiting for it); the one before is removed, so this one can show.</summary>
    Text NextMiddle()
    {
        if (m_shown != null)
        {
            UnityEngine.Object.DestroyImmediate(m_shown);
        }
        Transform pos = GameObject.Find(Center + "/middlepos").transform;
        Assert.True(Harness.PumpUntil(() => pos.childCount > 0, 1000));
        m_shown = pos.GetChild(0).gameObject;
        return m_shown.GetComponentInChildren<Text>();
    }

    static GameObject Overlay(string name)
    {
        return GameObject.Find(Layer + "/" + name + "(Clone)");
    }

    void Message(byte team, MarqueeType type, string csv)
    {
        byte[] text = Encoding.ASCII.GetBytes(UserIDConvertor.GetBase64FromStr(csv));
        Send(ProtoDef.ShowMessage, new ShowMessage { teamid = team, msg_enum = (ushort)type, msg_params = text });
    }

    [Fact]
    public void The_feed_keeps_the_five_newest_lines_coloured_by_type_and_login_clears_it()
    {
        Send(ProtoDef.RobotResurgenceNotify, new RobotResurgenceNotify { robotId = 4 });
        Send(ProtoDef.RobotResurgenceNotify, new RobotResurgenceNotify { robotId = 104 });
        Send(ProtoDef.S2C_中心增益点_Notify_添加血包, new S2C_中心增益点_Notify_添加血包 { teamid = 1 });
        Send(ProtoDef.S2C_中心增益点_Notify_状态切换, new S2C_中心增益点_Notify_状态切换 { state = 1 });
        Send(ProtoDef.RobotDeathNotify, new RobotDeathNotify { robotid_death = 108, deathReason = 10 });
        Send(ProtoDef.RobotDeathNotify, new RobotDeathNotify { robotid_death = 8, deathReason = 10 });
        Run(0.1f);

        Text[] lines = Lines();
        Assert.Equal(new[] { "我方4号机器人已复活", "敌方4号机器人已复活", "敌方获得中心增益点血包", "中心增益点已激活", "飞镖系统被裁判系统判罚击杀" }, lines.Select(t => t.text));
        BattleMessage feed = GameObject.Find(Feed).GetComponent<BattleMessage>();
        Assert.Equal(new[] { feed.colorGreen, feed.colorRed, feed.colorRed, feed.colorMid, feed.colorRed }, lines.Select(t => t.color));
        Assert.Equal(0.15f, lines[1].GetComponent<Outline>().effectColor.a);

        Send(ProtoDef.RobotResurgenceNotify, new RobotResurgenceNotify { robotId = 4 });
        Assert.Equal(5, Lines().Length);
        Assert.Equal("敌方4号机器人已复活", Lines()[0].text);

        // hidden and shown again, the feed starts empty
        feed.gameObject.SetActive(false);
        feed.gameObject.SetActive(true);
        Send(ProtoDef.RobotResurgenceNotify, new RobotResurgenceNotify { robotId = 4 });
        Assert.Single(Lines());

        using (Harness.LoginAs(3))
        {
            Assert.True(Harness.PumpUntil(() => Lines().Length == 0));
        }
    }

    [Fact]
    public void Over_limit_notices_are_for_the_own_robot_and_throttled_to_one_per_5_seconds()
    {
        Run(5.1f);
        Send(ProtoDef.HitNotify, new HitNotify { robot_id = 3, hit_type = 6 });
        Send(ProtoDef.HitNotify, new HitNotify { robot_id = 3, hit_type = 6 });
        Send(ProtoDef.HitNotify, new HitNotify { robot_id = 4, hit_type = 7 });
        Assert.Equal(new[] { "当前机器人射速超限" }, Lines().Select(t => t.text));

        Run(5.1f);
        Send(ProtoDef.HitNotify, new HitNotify { robot_id = 3, hit_type = 6 });
        Assert.Equal(2, Lines().Length);
    }

    [Fact]
    public void Each_marquee_message_is_shown_and_one_for_the_other_team_is_ignored()
    {
        m_data.controlZoneInfo.isEffective = 1;
        int exchanged = 0;
        m_notifier.AddEvent(327, (ExchangeResultNotifyEvent ev) => exchanged = ev.robotid);
        Message(1, MarqueeType.S0_ReleaseOre, "4");
        Assert.Null(Newest());

        // the case, its parameters, and the line added to the feed or (after '|') the middle banner
        var cases = new (MarqueeType, string, string)[]
        {
            (MarqueeType.AddGoldAuto, "2.00,200", "2:00，双方自动获得200金币"),
            (MarqueeType.ExchangeBullet, "103,50,150", "蓝方3号步兵兑换了50发弹丸，剩余150发"),
            (MarqueeType.S0_ReleaseOre, "4", "矿石已释放，剩余4块"),
            (MarqueeType.S0_AddTeamGoldByReason, "0,1,25.7", "英雄吊射获得25金币"),
            (MarqueeType.S0_AddTeamGoldByReason, "0,2,300", "红方兑换金矿石，获得300金币"),
            (MarqueeType.S0_AddTeamGoldByReason, "0,3,150", "红方兑换银矿石，获得150金币"),
            (MarqueeType.S0_AddTeamGoldByReason, "0,4,-20", "技术方案金币-20"),
            (MarqueeType.S0_AddTeamGoldByReason, "0,5,30", "项目文档金币+30"),
            (MarqueeType.S0_AddTeamGoldByReason, "0,6,-100", "呼叫空中支援消耗100金币"),
            (MarqueeType.S0_AddTeamGoldByReason, "0,7,350", "|红方兑换首个金矿石，获得350金币"),
            (MarqueeType.S0_OpenSilo, "1", "蓝方飞镖闸门已开启"),
            (MarqueeType.S0_WarningCretNofty, "3,4", "注意，违规记分已达4分，违规记分达8分则罚下机器人"),
            (MarqueeType.S0_RobotUpgrade, "3,2", "机器人升至2级"),
            (MarqueeType.S0_BaseGet42mmDenfenceBuff, "0", "红方基地获得42mm弹丸防御增益|蓝方英雄吊射基地"),
            (MarqueeType.S0_RuneRoundNofitfy, "1,2", "|蓝方点亮能量机关第2轮"),
            (MarqueeType.S0_GuardBulletExhausted, "7", "我方哨兵弹丸已耗尽"),
            (MarqueeType.S0_AutoRobotUseBullets, "4,20,80", "红方4号步兵消耗20发弹丸，剩余80发"),
            (MarqueeType.S0_UavOverSpeed, "6", "空中支援射速超限"),
            (MarqueeType.S0_GuardChassisPowerOff, "7,0", "我方哨兵底盘已断电"),
            (MarqueeType.S0_LostVirtualShield, "0", "|红方基地虚拟护盾已消失"),
            (MarqueeType.S0_WarningCount, "3,3", "已累计三张黄牌，再受判罚将被罚下"),
            (MarqueeType.S0_GainEx, "3,12.5", "攻击前哨站获得12.5经验"),
            (MarqueeType.S0_OutPostStop, "1", "|蓝方前哨站停止旋转"),
            (MarqueeType.S0_ClientExchangeItemResult, "4,5,1", "4号机器人远程兑换血量生效"),
            (MarqueeType.S0_OccupyControlZoneNotify, "0", "|红方占领控制区"),
            (MarqueeType.S0_LoseControlZoneNotify, "0", "|蓝方前哨站恢复旋转"),
            (MarqueeType.S0_EnterControlZoneNotify, "1", "敌方进入控制区"),
            (MarqueeType.S0_RuneShareExpNotify, "3,8.5", "小能量机关共享经验8.5"),
            (MarqueeType.S0_BaseArmorExpandedNotify, "0", "|红方基地护甲展开"),
            (MarqueeType.S0_RobotOverBulletNotify, "3", "发弹量已超出允许发弹量"),
        };
        foreach ((MarqueeType type, string csv, string shown) in cases)
        {
            string[] expected = shown.Split('|');
            Message(0, type, csv);
            if (expected[0] != "")
            {
                Assert.Equal(expected[0], Newest());
            }
            if (expected.Length > 1)
            {
                Assert.Equal(expected[1], NextMiddle().text);
            }
        }
        Assert.Equal(4, exchanged);
        Assert.Equal("6-2基地变形", AudioManager.GetInstance().playing.name);

        Message(0, MarqueeType.beHitedByMissile, "5,111");
        Assert.Equal("红方飞镖命中蓝方前哨站", Overlay("MissleTipItem").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void Corner_pops_keep_five_newest_first_and_each_goes_after_4_seconds()
    {
        Transform grid = GameObject.Find(Center + "/popGrid").transform;
        MessageCenter center = grid.parent.GetComponent<MessageCenter>();
        for (int i = 1; i <= 6; i++)
        {
            MessageCenter.Show("pop {0}", i);
        }
        MessageCenter.ShowRedPop("red");
        Run(0.1f);

        Assert.Equal(5, grid.childCount);
        Assert.Equal("red", grid.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(center.colorRed, grid.GetChild(0).GetComponent<Text>().color);
        Assert.Equal(new[] { "pop 6", "pop 5", "pop 4", "pop 3" }, Enumerable.Range(1, 4).Select(i => grid.GetChild(i).GetComponent<Text>().text));
        Run(4f);
        Assert.Equal(0, grid.childCount);
    }

    [Fact]
    public void Middle_banners_show_one_at_a_time_in_order()
    {
        MessageCenter.ShowMiddleRed("a");
        MessageCenter.ShowMiddleGreen("b");
        Run(0.1f);
        Transform pos = GameObject.Find(Center + "/middlepos").transform;
        Assert.Equal(1, pos.childCount);
        Assert.Equal(SpriteManager.Get("message_red"), pos.GetComponentInChildren<Image>().sprite);
        Assert.Equal("a", pos.GetComponentInChildren<Text>().text);

        Run(3f);
        Assert.Equal("b", pos.GetComponentInChildren<Text>().text);
        Assert.Equal(1, pos.childCount);
    }

    [Fact]
    public void The_kill_feed_in_battle_shows_kills_the_base_banner_and_a_wipe_out()
    {
        m_data.robotsData[101].robotStatus.connState = true;
        m_data.robotsData[107].curHP = 0;
        m_data.rdata.curHP = 0;
        RobotDeathNotify[] deaths =
        {
            new RobotDeathNotify { robotid_death = 104, robotid_killer = 3, kill_count = 2 },
            new RobotDeathNotify { robotid_death = 111, robotid_killer = 1, kill_count = 1 },
            new RobotDeathNotify { robotid_death = 5, deathReason = 6 },
            new RobotDeathNotify { robotid_death = 110, robotid_killer = 3 },
        };
        foreach (RobotDeathNotify death in deaths)
        {
            Send(ProtoDef.RobotDeathNotify, death);
        }

        Text first = NextMiddle();
        Assert.NotNull(m_shown.GetComponent<MiddleRobotDeathItem>());
        Assert.Equal("3 双杀 4", first.text);
        Assert.Equal(0.44705883f, first.GetComponent<Outline>().effectColor.g);
        Assert.Equal(new[] { "1 击毁 11", "蓝方前哨站被击毁，基地保持无敌", "5 超射速阵亡", "团灭" }, Enumerable.Range(0, 4).Select(i => NextMiddle().text));
        Assert.Equal("ace", AudioManager.GetInstance().playing.name);

        UnityEngine.Object.DestroyImmediate(m_shown);
        m_data.GameProgressStatus = 4;
        Send(ProtoDef.RobotDeathNotify, deaths[0]);
        Assert.False(Harness.PumpUntil(() => GameObject.Find(Center + "/middlepos").transform.childCount > 0, 300));
    }

    [Fact]
    public void Death_revive_and_server_kill_overlays_follow_the_robot_status()
    {
        GameObject gray = GameObject.Find(Masks).GetComponent<MaskManager>().grayShader.gameObject;
        (byte relive, byte sub, string overlay)[] states = { (0, 0, "Death"), (1, 0, "Reborn"), (1, 10, "ServerKill") };
        Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 3, connState = 1, joinState = 1 });
        Run(1.5f);
        Assert.Equal(0, GameObject.Find(Layer).transform.childCount);   // the death overlay waits 2 s
        foreach ((byte relive, byte sub, string overlay) in states)
        {
            Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 3, connState = 1, joinState = 1, isCanReliveByClient = relive, deathSubState = sub });
            Run(2.1f);
            Assert.Equal(new[] { overlay + "(Clone)" }, GameObject.Find(Layer).transform.Cast<Transform>().Select(t => t.name));
            Assert.True(gray.activeSelf);
        }

        Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 3, connState = 1, joinState = 1, survivalState = 1 });
        Run(0.2f);
        Assert.Equal(0, GameObject.Find(Layer).transform.childCount);
        Assert.False(gray.activeSelf);
    }

    [Fact]
    public void A_hit_on_the_own_robot_flashes_by_hit_type()
    {
        Send(ProtoDef.HitNotify, new HitNotify { robot_id = 4, hit_type = (byte)HitType.PROJECTILE_HIT });
        Assert.Null(GameObject.Find(Masks + "/HPReduceMask(Clone)"));

        Send(ProtoDef.HitNotify, new HitNotify { robot_id = 3, hit_type = (byte)HitType.PROJECTILE_HIT });
        Send(ProtoDef.HitNotify, new HitNotify { robot_id = 3, hit_type = (byte)HitType.POCKET_MISSLE_HIT });
        Assert.NotNull(GameObject.Find(Masks + "/HPReduceMask(Clone)"));
        Assert.NotNull(GameObject.Find(Masks + "/HitEffectMask(Clone)"));
        Run(2.1f);
        Assert.Null(GameObject.Find(Masks + "/HPReduceMask(Clone)"));
        Assert.Null(GameObject.Find(Masks + "/HitEffectMask(Clone)"));
    }

    [Fact]
    public void Low_HP_keeps_the_flash_until_HP_recovers()
    {
        m_data.rdata.curHP = 100;
        Run(5f);
        Assert.NotNull(GameObject.Find(Masks + "/HPReduceMask(Clone)"));

        m_data.rdata.curHP = 101;
        Run(2.2f);
        Assert.Null(GameObject.Find(Masks + "/HPReduceMask(Clone)"));
    }

    [Fact]
    public void Own_team_warnings_show_one_at_a_time_and_the_enemy_ones_are_ignored()
    {
        Transform grid = GameObject.Find(Center + "/popGrid").transform;
        Send(ProtoDef.WarningAck, new WarningNotify { type = 2, robotID = 104, team = 1, maskTimeSelf = 5 });
        Send(ProtoDef.WarningAck, new WarningNotify { type = 1, robotID = 3, team = 0, maskTimeSelf = 2 });
        Send(ProtoDef.WarningAck, new WarningNotify { type = 2, robotID = 4, team = 0, maskTimeSelf = 5, maskTimeOthers = 2 });
        Run(0.1f);

        Assert.Equal("3号机器人被判罚黄牌，2秒后恢复", Overlay("WarningMask_YELLOW").transform.Find("warningBg/messageTime").GetComponent<Text>().text);
        Assert.Null(Overlay("WarningMask_RED"));
        Assert.Equal("你已被判罚红牌", grid.GetChild(0).GetComponent<Text>().text);
        Run(2f);
        Assert.Null(Overlay("WarningMask_YELLOW"));
        Assert.Equal("红方4号被判罚，扣除5%血量，2秒后恢复", Overlay("WarningMask_RED").transform.Find("warningBg/messageTime").GetComponent<Text>().text);
        Run(2.5f);
        Assert.Equal(0, GameObject.Find(Layer).transform.childCount);
    }

    [Fact]
    public void A_dart_hit_on_the_own_base_shows_the_banner_and_mask_for_10_seconds()
    {
        Message(0, MarqueeType.beHitedByMissile, "5,10");
        Run(0.1f);

        Transform banner = Overlay("MissleMaskItem").transform;
        Assert.Equal("蓝方飞镖命中红方基地", banner.Find("title").GetComponent<Text>().text);
        Assert.Equal("10s", banner.Find("showTime").GetComponent<Text>().text);
        Assert.Equal(0, Overlay("MissleBlockMask").transform.GetSiblingIndex());
        Run(10f);
        Assert.Equal(0, GameObject.Find(Layer).transform.childCount);
    }

    [Fact]
    public void Rune_notices_are_for_the_own_rune_and_an_activated_rune_shows_its_item()
    {
        Send(ProtoDef.RuneNotify, new RuneNotify { runeId = 1, preState = 1, state = 2 });
        Send(ProtoDef.RuneNotify, new RuneNotify { runeId = 0, preState = 1, state = 2 });
        Assert.Equal("小能量机关可激活", NextMiddle().text);

        Send(ProtoDef.RuneNotify, new RuneNotify { runeId = 1, preState = 8, state = 9, ringSum = 45, atkBuffVal = 150, defBuffVal = 50 });
        Assert.Equal("蓝方大能量机关已激活，45环，攻击加成150%，防御加成50%", Overlay("BigRuneItem").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void Overheat_flashes_the_status_bar_mask_until_the_heat_is_back_under_the_limit()
    {
        OverHeatMask mask = GameObject.Find("BattlePanel/panel_0/Statusbar(Clone)").GetComponentInChildren<OverHeatMask>();
        m_data.rdata.smallFixHeat = 200;
        m_data.rdata.smallCurHeat = 201;
        Run(0.5f);
        Assert.InRange(mask.imgOverHeatMask.color.a, 0.4f, 0.6f);
        Assert.Equal(1f, mask.textTop.color.a);

        m_data.rdata.smallCurHeat = 200;
        Run(1f);
        Assert.Equal(0f, mask.imgOverHeatMask.color.a);
        Assert.Equal(0f, mask.textTop.color.a);
    }
}
