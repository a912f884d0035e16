/*
 * Drives three exchange UIs through a fake server socket: the HUD station and the remote purchase
 * panel under BattlePanel, and an ExchangePanel put on a root object by hand. Ready logs in as a
 * user id and sends robot status, game progress and a team sync; StationState, PurchaseResult and
 * the other helpers send one message each. Every Send runs 0.04 s of frames, so handlers and UI
 * have caught up before the asserts. Gm reads the next GM command frame the client sends back.
 * m_server is replaced on each Ready and is disposed, along with the legacy object, at the end.
 */
using System;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The exchange station 2023, the legacy exchange station and the remote purchase panel.</summary>
public class ExchangeTests : IDisposable
{
    /// <summary>
    /// Paths end in a slash so child names can be appended; Alpha trims it off to find the panel
    /// itself.
    /// </summary>
    const string Station = "BattlePanel/panel_operation/ExchangeItem(Clone)/";
    const string Remote = "BattlePanel/panel_0/RemoteExchangePanel(Clone)/";
    /// <summary>
    /// Set by Ready; Dispose expects every test to have called it at least once.
    /// </summary>
    TcpClient m_server;
    GameObject m_legacy;

    public ExchangeTests()
    {
        Harness.Start();
    }

    public void Dispose()
    {
        m_server.Dispose();
        if (m_legacy != null)
        {
            UnityEngine.Object.DestroyImmediate(m_legacy);
        }
    }

    static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
    static bool Shown(string path) => GameObject.Find(path) != null;
    static float Alpha(string path) => GameObject.Find(path.TrimEnd('/')).GetComponent<CanvasGroup>().alpha;

    /// <summary>Logged in as id, the robot online with hp, the battle phase, the team's coins.</summary>
    void Ready(byte id, int coins = 500, int hp = 200)
    {
        // A second Ready in the same test closes the earlier session before logging in again.
        m_server?.Dispose();
        m_server = Harness.LoginAs(id);
        Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = id, connState = 1, survivalState = 1 });
        Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 5 });
        Sync(coins, hp);
    }

    void Sync(int coins, int hp)
    {
        // Two teams and 22 robot slots; team 0 gets the coins and both bullet quotas.
        ServerSync s = new ServerSync { teaminfo = new TeamInfo[2], robotsSyncData = new RobotSyncData[22] };
        s.teaminfo[0].金币数量 = coins;
        s.teaminfo[0].SmallBulletQuotaNum = 200;
        s.teaminfo[0].BigBulletQuotaNum = 20;
        for (int i = 0; i < 22; i++)
        {
            // the others keep their hp (the bases' pulse follows theirs); robots 2 and 3 get hp
            s.robotsSyncData[i].curhp = i == 1 || i == 2 ? hp : ClientDataManager.Instance.robotsData[UserIDConvertor.GetRobotIDByIndex(i)].curHP;
        }
        Send(ProtoDef.ServerSyncAck, s);
    }

    void Send(int protoid, object proto)
    {
        Harness.Send(m_server, protoid, proto);
        // Every message is followed by 0.04 s of frames, so what it changes is visible to the next
        // assert.
        Harness.RunFrames(0.04f);
    }

    /// <summary>Runs the frames with a fresh heartbeat ack, so the client keeps its session.</summary>
    void Wait(float seconds)
    {
        // Send already runs 0.04 s; the given seconds come on top of that.
        Send(ProtoDef.ClientHeartBeatAck, new ClientHeartBeatDataAck());
        Harness.RunFrames(seconds);
    }

    void StationState(byte state, byte level = 0, byte ir = 0, byte rfid = 0)
    {
        // Station robot 13 is fixed. The 120 and 0.25 show up later in the difficulty panel's
        // tips.
        Send(ProtoDef.ExchangeProStateNotify, new ExchangeProState { robot_id = 13, is_online = 1, state = state, exchange_level = level, IrState = ir, mineral_rfid_state = rfid, coins_exchange = 120, coins_add_rate = 0.25f });
    }

    /// <summary>The purchase result as the server sends it: a marquee message that BattleMessage turns into event 327.</summary>
    void PurchaseResult(int item, int result)
    {
        ShowMessage m = new ShowMessage { teamid = 0, msg_enum = (ushort)MarqueeType.S0_ClientExchangeItemResult, msg_params = new byte[128] };
        // msg_params holds the ASCII of the Base64 of "3,item,result". PurchaseResult(5, 0)
        // encodes "3,5,0" as "Myw1LDA=", and the rest of the 128 bytes stay zero.
        Encoding.ASCII.GetBytes(Convert.ToBase64String(Encoding.ASCII.GetBytes("3," + item + "," + result))).CopyTo(m.msg_params, 0);
        Send(ProtoDef.ShowMessage, m);
    }

    /// <summary>The next GM order the client sent.</summary>
    string Gm()
    {
        byte[] f = Harness.ReadFrame(m_server, ProtoDef.GMCommand);
        // In this command's body, byte 7 holds the text length and the UTF-8 text starts at byte
        // 8.
        return Encoding.UTF8.GetString(f, 8, f[7]);
    }

    static void Hold(params KeyCode[] keys)
    {
        // All keys are down together for one 0.02 s frame, then all are up for one, so a
        // combination such as Ctrl+1 is seen held at once.
        Array.ForEach(keys, k => EngineHost.SetKey(k, true));
        EngineHost.RunFrame(0.02f);
        Array.ForEach(keys, k => EngineHost.SetKey(k, false));
        EngineHost.RunFrame(0.02f);
    }

    [Fact]
    public void The_exchange_station_follows_the_server_and_sends_the_chosen_difficulty()
    {
        Ready(42);
        StationState(7);
        StationState(0);
        Assert.Equal("按H选择兑换难度", Text(Station + "p1/label"));
        // The difficulty panel is hidden by its CanvasGroup's alpha, not deactivated, so it can
        // still be found.
        Assert.Equal(0, Alpha(Station + "Difficulty"));

        Harness.Press(KeyCode.H);
        Assert.Equal(1, Alpha(Station + "Difficulty"));
        Transform grid = GameObject.Find(Station + "Difficulty/panel/grid").transform;
        Assert.Equal("二级", grid.GetChild(1).Find("level").GetComponent<Text>().text);
        grid.GetChild(2).GetComponent<Button>().OnPointerClick(null);
        Harness.Press(KeyCode.Escape);
        Harness.Press(KeyCode.H);      // the choice is cleared: confirming now sends nothing
        // With the choice cleared, this confirm must send nothing; otherwise Gm below would read
        // that command instead of the one for level 1.
        GameObject.Find(Station + "Difficulty/Button").GetComponent<Button>().OnPointerClick(null);
        grid.GetChild(1).GetComponent<Button>().OnPointerClick(null);
        GameObject.Find(Station + "Difficulty/Button").GetComponent<Button>().OnPointerClick(null);
        // Grid child 1 is level two, and it goes out as level argument 1.
        Assert.Equal("-exchangeproaction 13 1 1", Gm());

        StationState(2, 1);
        Assert.Equal(0, Alpha(Station + "Difficulty"));
        Assert.Equal(("当前难度：二级", "兑换站正在移动到清矿位"), (Text(Station + "p4/label"), Text(Station + "p4/movetip")));
        StationState(3, 1, 1, 1);
        // With ir and rfid both 1, the confirm button turns to the green sprite.
        Assert.Equal("bg_green", GameObject.Find(Station + "p3/Confirm").GetComponent<Image>().sprite.name);
        Harness.Press(KeyCode.Y);
        // In p3, Y sends action 3. L goes to p2, where Y sends action 2, and N comes back to p3.
        Assert.Equal("-exchangeproaction 13 3 0", Gm());
        Harness.Press(KeyCode.L);
        Assert.True(Shown(Station + "p2"));
        Harness.Press(KeyCode.Y);
        Assert.Equal("-exchangeproaction 13 2 0", Gm());
        Harness.Press(KeyCode.N);
        Assert.True(Shown(Station + "p3"));

        Send(ProtoDef.MineralExchangeNotify, new MineralExchangeNotify { teamId = 0, mineralType = 1, level = 1, value = 30 });
        Assert.Equal(("二级金矿兑换成功", "金币+30"), (Text(Station + "p5/label1"), Text(Station + "p5/label2")));
        // After 2.1 s the success page p5 has given way to p3 again.
        Wait(2.1f);
        Assert.True(Shown(Station + "p3"));
        Assert.Equal(("矿石兑换累计经济：120", "金币加成比例：0.25"), (Text(Station + "Difficulty/tip3"), Text(Station + "Difficulty/tip4")));
    }

    [Fact]
    public void Remote_purchase_walks_init_choose_check_and_result_and_the_tab_shows_the_counts()
    {
        Ready(3);
        RobotBattleInfo[] infos = new RobotBattleInfo[22];
        // Index 2 is robot 3, the logged-in user, as the index mapping in Sync shows.
        infos[2] = new RobotBattleInfo { canRemoteHeal = 1, canRemoteExchangeSmallBullet = 1, canRemoteExchangeBigBullet = 1 };
        Send(ProtoDef.RobotBattleInfoNotify, new ServerRobotsBattleInfoSync { robotsBattleInfoSyncDatas = infos });
        Send(ProtoDef.TeamSupplyInfoSyncNotify, new TeamSupplyInfoSync { teamid = 0, exchangeRemoteHealCount = 1, exchangeSmallBulletPackageCount = 2, exchangeBigBulletPackageCount = 1, currentRemoteHealPrice = 50 });
        Assert.Equal(1, Alpha(Remote));
        Assert.Equal("按H打开远程兑换", Text(Remote + "Tab1/BG2/Tip"));

        Harness.Press(KeyCode.H);
        // The heal count of 1 leaves the second dot unlit, while the small-bullet count of 2
        // lights it.
        Assert.Equal("ElementsSkillUpDotsInactivated", GameObject.Find(Remote + "Tab2/Item1/count_2").GetComponent<Image>().sprite.name);
        Assert.Equal("ElementsSkillUpDotsActive", GameObject.Find(Remote + "Tab2/Item2/count_2").GetComponent<Image>().sprite.name);
        Assert.Equal(Color.gray, GameObject.Find(Remote + "Tab2/Item3/buttonkeybg/buttonkey").GetComponent<Text>().color);
        Hold(KeyCode.LeftControl, KeyCode.Alpha1);
        Assert.Equal(("是否花费50金币", "兑换远程补血"), (Text(Remote + "Tab3/Check/Tip1"), Text(Remote + "Tab3/Check/Tip2")));
        Harness.Press(KeyCode.Y);
        // The command carries the user id 3 and the price of 50 from the supply sync.
        Assert.Equal("-remoteheal 3 50", Gm());
        Assert.Equal("购买中", Text(Remote + "Tab4/Text"));
        // Result 0 shows the failure text and result 1 the success text.
        PurchaseResult(5, 0);
        Assert.Equal("购买失败", Text(Remote + "Tab4/Text"));
        Wait(2.1f);
        Assert.True(Shown(Remote + "Tab1"));

        Harness.Press(KeyCode.H);
        Hold(KeyCode.LeftControl, KeyCode.Alpha2);
        Assert.Equal("是否花费200金币", Text(Remote + "Tab3/Check/Tip1"));
        Harness.Press(KeyCode.Y);
        Assert.Equal("-addsmallbullet 255 3 100", Gm());
        PurchaseResult(4, 1);
        Assert.Equal("购买成功", Text(Remote + "Tab4/Text"));

        // Tab is held across several frames; the tab panel shows the heal, 17 mm and 42 mm counts
        // from the supply sync.
        EngineHost.SetKey(KeyCode.Tab, true);
        Harness.RunFrames(0.06f);
        const string tab = "BattlePanel/panel_1/TabItem(Clone)/RemoteExchangeOnTab/";
        Assert.Equal(("1", "2", "1"), (Text(tab + "TipHPCount"), Text(tab + "Tip17MMCount"), Text(tab + "Tip42MMCount")));
        EngineHost.SetKey(KeyCode.Tab, false);
        Harness.RunFrames(0.04f);

        // a panel that is gone no longer follows the progress
        GameObject copy = UnityEngine.Object.Instantiate(GameObject.Find(Remote.TrimEnd('/')), GameObject.Find("BattlePanel/panel_0").transform, false);
        Harness.RunFrames(0.04f);
        copy.GetComponent<RemoteExchange>().SetPanel(2);
        GameObject tab1 = copy.transform.Find("Tab1").gameObject;
        UnityEngine.Object.DestroyImmediate(copy);
        Send(ProtoDef.CurGameProgressAck, new CurrentProgress { curProgress = 5 });
        // The progress message must not turn the destroyed copy's Tab1 back on.
        Assert.False(tab1.activeSelf);
    }

    [Fact]
    public void The_legacy_exchange_station_in_a_scene_of_its_own_follows_the_server_and_sends_its_commands()
    {
        Ready(3);
        // nothing in the HUD creates the legacy panel: a root object of its own
        m_legacy = new GameObject("ExchangePanel");
        ExchangePanel panel = m_legacy.AddComponent<ExchangePanel>();
        StationState(0);
        Assert.Equal("按H开始兑换", panel.p1_label.text);
        // Assert.Same checks that the very h_able sprite object is shown, not merely an equal one.
        Assert.Same(panel.h_able, panel.H_bg.sprite);
        Harness.Press(KeyCode.H);
        // Unlike the 2023 station, the legacy commands carry no level argument.
        Assert.Equal("-exchangeproaction 13 1", Gm());
        Assert.Equal(("工程未在兑换位，按Y", "强制开始兑换"), (panel.p3_label1.text, panel.p3_label2.text));
        Harness.Press(KeyCode.Y);
        Assert.Equal("-exchangeproaction 13 3", Gm());
        Harness.Press(KeyCode.T);
        Assert.True(panel.p2.activeSelf);
        Harness.Press(KeyCode.N);
        Assert.True(panel.p3.activeSelf);

        // The named argument skips level and ir, leaving them 0.
        StationState(2, rfid: 1);
        Assert.Equal(("按Y确认兑换", "已检测到矿石"), (panel.p3_label1.text, panel.p3_label2.text));
        Harness.Press(KeyCode.Y);
        Assert.Equal("-exchangeproaction 13 4", Gm());
        StationState(3);
        Assert.Equal(("正在检测矿石", "按T退出兑换"), (panel.p4_label.text, panel.p4_label2.text));
        Send(ProtoDef.MineralExchangeNotify, new MineralExchangeNotify { teamId = 0, mineralType = 2, value = 30 });
        Assert.Equal("兑换成功，金币+30", panel.p4_label.text);
        StationState(4);
        Wait(2.1f);
        Assert.Equal("等待兑换结束", panel.p1_label.text);
        StationState(1, ir: 1);
        Assert.Equal(("请离开兑换站", "兑换中，无法退出"), (panel.p4_label.text, panel.p4_label2.text));
    }

    [Fact]
    public void Not_logged_in_the_station_says_so_and_the_purchase_panel_hides()
    {
        Ready(42);
        StationState(0);
        UILoginManager.Instance.Logout();
        // Logout takes effect over several frames, so the label is pumped for rather than read at
        // once.
        Assert.True(Harness.PumpUntil(() => Text(Station + "p1/label") == "客户端未登录"));

        Ready(3);
        Assert.Equal(1, Alpha(Remote));
        UILoginManager.Instance.Logout();
        Assert.True(Harness.PumpUntil(() => Alpha(Remote) == 0));
    }

    [Fact]
    public void A_dead_or_offline_robot_sends_the_station_back_to_init_and_hides_the_purchase_panel()
    {
        Ready(42);
        StationState(7);
        StationState(3);
        Assert.True(Shown(Station + "p3"));
        // hp 0 shows the dead text. Sync(500, 200) restores hp before the offline status, so the
        // next label comes from the offline status alone.
        Sync(500, 0);
        Assert.Equal("工程机器人已阵亡", Text(Station + "p1/label"));
        Sync(500, 200);
        Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 42, connState = 0 });
        Assert.Equal("工程机器人已离线", Text(Station + "p1/label"));

        Ready(3);
        Assert.Equal(1, Alpha(Remote));
        Send(ProtoDef.RobotStatusNotifiy, new RobotStatusNotify { robotUserId = 3, connState = 0 });
        Assert.Equal(0, Alpha(Remote));
    }

    [Fact]
    public void A_purchase_is_refused_for_lack_of_coins()
    {
        // With 100 coins, the 200 asked for small bullets in the test above cannot be paid.
        Ready(3, coins: 100);
        RobotBattleInfo[] infos = new RobotBattleInfo[22];
        infos[2] = new RobotBattleInfo { canRemoteHeal = 1, canRemoteExchangeSmallBullet = 1 };
        Send(ProtoDef.RobotBattleInfoNotify, new ServerRobotsBattleInfoSync { robotsBattleInfoSyncDatas = infos });
        Send(ProtoDef.TeamSupplyInfoSyncNotify, new TeamSupplyInfoSync { teamid = 0, exchangeSmallBulletPackageCount = 2 });
        Assert.Equal("不满足远程兑换条件", Text(Remote + "Tab1/BG2/Tip"));
        Harness.Press(KeyCode.H);
        // The tip says the conditions are not met, and H leaves Tab1 in place.
        Assert.True(Shown(Remote + "Tab1"));

        Send(ProtoDef.TeamSupplyInfoSyncNotify, new TeamSupplyInfoSync { teamid = 0, exchangeRemoteHealCount = 1, exchangeSmallBulletPackageCount = 2 });
        Harness.Press(KeyCode.H);
        Hold(KeyCode.LeftControl, KeyCode.Alpha2);
        // Ctrl+2 leaves the small-bullet key grey and Tab2 open, so no check page is shown.
        Assert.Equal(Color.gray, GameObject.Find(Remote + "Tab2/Item2/buttonkeybg/buttonkey").GetComponent<Text>().color);
        Assert.True(Shown(Remote + "Tab2"));
    }
}
