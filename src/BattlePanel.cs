/*
 * Runs the in-match HUD. Start builds the widgets under three parent transforms and then
 * subscribes handlers to server protocol messages and UI events. Update then polls the keyboard
 * and the shared state every frame. Most handlers copy an incoming protocol struct into the
 * ClientDataManager singleton (m_data), which other widgets read. Some also create, destroy or
 * toggle widgets, or send UIBuffChangeEvent and GameProgressNotifyEvent back out through the same
 * notifier. Update also runs the timers: a 3 s heartbeat watchdog that sync and heartbeat-ack
 * messages reset, a 0.5 s video-link report, a 30 s disk check and the click cooldown.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using UnityEngine;

// 在游戏中的主Canvas, 包括SinglePanel的处理
public class BattlePanel : MonoBehaviour
{
    /// <summary>
    /// Parents set in the Inspector. panel_0 holds most HUD widgets. panel_1 holds the popups that
    /// Update toggles through SinglePanel. panel_operation holds only the exchange item made in
    /// CreateUI.
    /// </summary>
    public Transform panel_0;
    public Transform panel_operation;
    public Transform panel_1;
    public Transform panel_2;

    /// <summary>
    /// Cached in Start from UIWidgetFactory.Instance. Every widget this class creates, including
    /// those recreated later by CreateStatusbar, CheckSiloStatus and UpdateGameSatus, comes from
    /// this factory.
    /// </summary>
    private UIWidgetFactory m_uiFactory;
    /// <summary>
    /// Shared client state, cached in Start. Handlers write into it and Update reads it, so it is
    /// the only channel between the network side and the per-frame checks here.
    /// </summary>
    private ClientDataManager m_data;
    /// <summary>
    /// Seconds since the last ServerSync or ClientHeartBeatAck, counted only while logged in.
    /// Update logs out once it passes 3.
    /// </summary>
    private float m_heartTime;
    /// <summary>
    /// Accumulator for the 2 Hz video-link report in Update. Subtracting 0.5 instead of zeroing
    /// keeps the leftover time, so the average rate does not drift with frame length.
    /// </summary>
    private float m_tuchuanTimer;
    /// <summary>
    /// Accumulator for the 30 s disk check. It only advances in the phases CheckHardDiskFreeSpace
    /// allows and is reset only when a check runs.
    /// </summary>
    private float m_disk_space_timer;
    /// <summary>
    /// Created in InitListenEvent. It carries every subscription except the RobotDeathNotify one.
    /// Buff and progress events are also sent through it.
    /// </summary>
    private INotifier notifier;
    private OverHeatMask overHeatMaskWidget;
    private bool m_modulePanelActive;
    [HideInInspector]
    public GameObject modulePanel;
    /// <summary>
    /// Popup panels created under panel_1 and hidden at once. They are opened and closed through
    /// SinglePanel from Update or from the death and resurgence handlers.
    /// </summary>
    private GameObject settingPanel;
    private GameObject gmCodePanel;
    private GameObject mapPanel;
    private GameObject helpItem;
    private GameObject sundryItem;
    /// <summary>
    /// Pre-game panel. UpdateGameSatus creates it on entering Ready or Prepare and destroys it in
    /// any other phase, so at most one exists.
    /// </summary>
    private GameObject gameStatusPanel;
    /// <summary>
    /// Phase widget. UpdateGameSatus destroys it on every progress change and creates it again only
    /// when the new phase is Freeze.
    /// </summary>
    private GameObject freezeItem;
    /// <summary>
    /// Result animation created by OnResultDataInfo, at most one at a time. UpdateGameSatus
    /// destroys it and clears the field when progress enters Randomize, Freeze, Gaming, Ready or
    /// Prepare.
    /// </summary>
    private GameObject validateAnimation;
    private GameObject skillupItem;
    private GameObject supplyItem;
    private GameObject supplyHeroItem;
    private GameObject tabItem;
    private GameObject mapItem;
    private GameObject controlZone;
    /// <summary>
    /// robotStatusbar, airplaneStatusbar and siloItem can each be null. CreateStatusbar swaps them
    /// by robot type: robot type 5 keeps the airplane bar and silo, every other type keeps the
    /// robot status bar.
    /// </summary>
    private GameObject robotStatusbar;
    private GameObject airplaneStatusbar;
    /// <summary>
    /// Set active in every frame by CheckSiloStatus, only for robot type 5 while logged in.
    /// </summary>
    private GameObject DartStateItem;
    private GameObject siloItem;
    /// <summary>
    /// Shown by Update only when the performance settings are incomplete under the conditions
    /// listed there.
    /// </summary>
    private GameObject performance_tip;
    /// <summary>
    /// Both kick-off widgets start hidden. OnKickOffRobotNotify shows them, and Update or
    /// UpdateGameSatus hides them again.
    /// </summary>
    private GameObject kickoff_byserver;
    private GameObject kickoff_byjudge;
    /// <summary>
    /// Disk warning, toggled only by CheckHardDiskFreeSpace at most once every 30 s.
    /// </summary>
    private GameObject disk_tip;
    //  导电气块UI
    private GameObject exchange_item;
    // 自动钳爪UI
    private GameObject gripper_item;
    // 自动钳爪取矿和换币次数
    private GameObject miner_count_item;
    // 消耗金币数量
    private GameObject coin_item;

    /// <summary>
    /// Assigned in Start, not Awake, so it stays unset until this component's first frame. Any code
    /// that reads it earlier gets no panel.
    /// </summary>
    public static BattlePanel Instance { get; private set; }
    /// <summary>
    /// The order matters. The singletons are cached first, then CreateUI fills the widget fields,
    /// and only then are handlers subscribed, so no handler can run against an unassigned widget.
    /// </summary>
    private void Start()
    {
        Instance = this;
        m_data = ClientDataManager.Instance;
        m_uiFactory = UIWidgetFactory.Instance;
        CreateUI();
        InitListenEvent();
        // 游戏界面隐藏鼠标
        Utility.SetCursorVisible(PopType.None, false);
    }

    /// <summary>
    /// Each protocol handler receives a RecvProtoEvent and casts its proto field to the struct the
    /// message ID implies. A handler registered under the wrong ID would throw InvalidCastException
    /// on the cast.
    /// </summary>
    private void InitListenEvent()
    {
        // Bound to ThreadPool.MainLoop, the same loop RobotDeathNotify is registered on directly
        // below.
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.ServerBaseSyncAck, OnServerBaseSync);
        notifier.AddEvent(ProtoDef.S2C_性能体系_Notify_数据, OnPerformanceSync);
        notifier.AddEvent(ProtoDef.ServerSyncAck, OnServerSync);
        notifier.AddEvent(ProtoDef.SyncRobotModuleErrorInfo, OnModuleStateSync);
        notifier.AddEvent(ProtoDef.ClientHeartBeatAck, OnClientHeartBeatAck);
        notifier.AddEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);
        notifier.AddEvent(ProtoDef.FirstSyncAck, OnFirstSync);
        notifier.AddEvent(ProtoDef.AirplaneStatusInfo, OnAirplaneStatusNotify);
        notifier.AddEvent(ProtoDef.IslandEnergyDataSync, OnIslandInfoSync);
        notifier.AddEvent(ProtoDef.ResultDataAck, OnResultDataInfo);
        notifier.AddEvent(ProtoDef.UpdateSupplyDataSync, OnSupplySync);
        notifier.AddEvent(ProtoDef.SiloSyncAck, this.OnSyncSilo);
        notifier.AddEvent(ProtoDef.ShieldData, OnBaseShieldData);
        notifier.AddEvent(ProtoDef.RobotStatusNotifiy, this.OnRobotStatusNotify);
        notifier.AddEvent(ProtoDef.TeamNameAndLogoAck, OnTeamInfoAck);
        notifier.AddEvent(ProtoDef.RFIDSync, OnRFIDInvalidTimeSync);
        // Unlike the registrations around it, this handler goes straight onto ThreadPool.MainLoop
        // rather than through notifier.
        ThreadPool.MainLoop.AddEvent(ProtoDef.RobotDeathNotify, OnRobotDeath);
        notifier.AddEvent(ProtoDef.RuneSyncAck, OnAttackRuneSync);
        notifier.AddEvent(ProtoDef.RuneSync, OnRuneSync);
        notifier.AddEvent(ProtoDef.RobotResurgenceNotify, OnRobotResurgence);
        notifier.AddEvent(ProtoDef.MapOffsetAck, OnMapAngleOffset);
        notifier.AddEvent(ProtoDef.ClientVersionQuery, OnVersionQuery);
        notifier.AddEvent(ProtoDef.ServerToClient, OnCommunicationByServer);
        notifier.AddEvent(ProtoDef.StudentPCToClient, OnCommunicationByStudentPC);
        notifier.AddEvent(ProtoDef.AirportSync, OnAirportSync);
        notifier.AddEvent(ProtoDef.ElevatorNotify, OnElevatorNotify);
        notifier.AddEvent(ProtoDef.SundryInfoSync, OnSundrySync);
        notifier.AddEvent(ProtoDef.PerformanceSync, OnSyncPerformance);
        notifier.AddEvent(ProtoDef.KickOffRobotNotify, OnKickOffRobotNotify);
        notifier.AddEvent(ProtoDef.ServerVersionAck, OnServerVersion);
        notifier.AddEvent(ProtoDef.SendEventTileZone, OnSendEventTileZone);
        notifier.AddEvent(ProtoDef.S2C_设备上电状态_Notify, OnPowerStatus);
        notifier.AddEvent(ProtoDef.BuffDataSync, OnBuffDataSync);
        notifier.AddEvent(ProtoDef.ReLoginDataSync, OnReLoginDataSync);
        notifier.AddEvent(ProtoDef.RFIDNotify, OnRFIDNotify);
        // The reset and login-status events are registered with typed handlers, unlike the
        // protocol handlers above.
        notifier.AddEvent(EventDef.ResetAllModule, new Action<ResetAllModuleEvent>(OnLoginOut));
        notifier.AddEvent(ProtoDef.ExchangeProStateNotify, this.OnExchangeProStateNotify);
        notifier.AddEvent(EventDef.UILoginStatus, new Action<UILoginStatusEvent>(OnLoginStatus));
        notifier.AddEvent(ProtoDef.TeamSupplyInfoSyncNotify, OnTeamSupplyInfoSyncNotify);
        notifier.AddEvent(ProtoDef.RobotBattleInfoNotify, OnRobotBattleInfoNotify);
        notifier.AddEvent(ProtoDef.TeamControlZoneInfoNotify, OnTeamControlZoneInfoNotify);
    }

    /// <summary>
    /// Reacts only when the status message equals the success text exactly; any other text changes
    /// nothing. Example: user ID 42 in gamemode "S0Scene2022_RMUT_Engineer" shows the exchange,
    /// gripper and miner-count items and hides the map and coin items. User ID 42 in any other mode
    /// shows only the exchange item and leaves the rest as they were. Any user ID other than 42 or
    /// 52 gets exchange, gripper and miner hidden and map and coin shown.
    /// </summary>
    private void OnLoginStatus(UILoginStatusEvent ev)
    {
        if (ev.msg == "登录成功")
        {
            // The null-conditional guards only against robotStatusbar being null, which is the
            // case while the robot type is 5 (see CreateStatusbar).
            robotStatusbar?.GetComponentInChildren<RobotBuffGrid>().InitId(m_data.rdata.robotID);
            // The true argument includes inactive children. tabItem is deactivated in CreateUI, so
            // without it the lookup would find nothing while the tab is closed.
            tabItem.GetComponentInChildren<RemoteExchangeOnTab>(true).SetTeamID((TeamType)m_data.ClientTeamID);
            // 当前机器人是工程时，显示导电气块数量
            if ((m_data.ClientUserID == 42) || (m_data.ClientUserID == 52))
            {
                // Each toggle here checks activeSelf first, so SetActive runs only on a real
                // change.
                if (!exchange_item.activeSelf)
                {
                    exchange_item.SetActive(true);
                }
                if (m_data.gamemode == "S0Scene2022_RMUT_Engineer")
                {
                    if (!gripper_item.activeSelf)
                        gripper_item.SetActive(true);
                    if (!miner_count_item.activeSelf)
                        miner_count_item.SetActive(true);
                    if (mapItem.activeSelf)
                        mapItem.SetActive(false);
                    if (coin_item.activeSelf)
                        coin_item.SetActive(false);
                }
            }
            else
            {
                if (exchange_item.activeSelf)
                {
                    exchange_item.SetActive(false);
                }
                if (gripper_item.activeSelf)
                    gripper_item.SetActive(false);
                if (miner_count_item.activeSelf)
                    miner_count_item.SetActive(false);
                if (!mapItem.activeSelf)
                    mapItem.SetActive(true);
                if (!coin_item.activeSelf)
                    coin_item.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Runs on ResetAllModuleEvent. It hides the sundry panel directly with SetActive rather than
    /// through SinglePanel.
    /// </summary>
    private void OnLoginOut(ResetAllModuleEvent obj)
    {
        if (sundryItem.activeSelf)
        {
            sundryItem.SetActive(false);
        }
    }

    // Helper Methods
    private void CreateUI()
    {
        //生成金币消耗UI
        coin_item = m_uiFactory.CreateCoinItem(panel_0);
        // 创建MainPanel
        m_uiFactory.CreateBaseItem(panel_0);
        // CreateUI keeps a field only for widgets whose visibility code changes later; the rest
        // are created and left alone. Most kept widgets are deactivated right after creation, so
        // they start hidden until a key or handler turns them on.
        m_uiFactory.CreateTopWidget(panel_0);
        // 哨兵模块
        m_uiFactory.CreateGuardItem(panel_0);
        // 前哨站
        m_uiFactory.CreateOutpostItem(panel_0);
        // 控制区
        controlZone = m_uiFactory.CreateControlZone(panel_0);
        // Stays hidden until CheckControlZone sees controlZoneInfo.isEffective equal to 1.
        controlZone.SetActive(false);
        // 队友UI
        m_uiFactory.CreateTeammateItem(panel_0);
        m_uiFactory.CreateCrosshairItem(panel_0);
        m_uiFactory.CreateSignallampItem(panel_0);
        m_uiFactory.CreateBattleMessage(panel_0);
        // Kept so OnLoginStatus can hide it for the engineer game mode and show it for other
        // robots.
        mapItem = m_uiFactory.CreateMapItem(panel_0);
        //statusbar要在最前面, 保证优先层级
        robotStatusbar = m_uiFactory.CreateStatusbar(panel_0);
        m_uiFactory.CreateMessageCenter(panel_0);
        m_uiFactory.CreateMaskManager(panel_0);
        //helpItem在SinglePanel前处理
        helpItem = m_uiFactory.CreateHelpItem(panel_1);
        // Held F12 shows it and releasing F12 hides it (see Update).
        helpItem.SetActive(false);
        // 设置界面
        settingPanel = m_uiFactory.CreateSettingPanel(panel_1);
        settingPanel.SetActive(false);
        // 地图界面
        mapPanel = m_uiFactory.CreateMapPanel(panel_1);
        mapPanel.SetActive(false);
        // tabItem is created active and only deactivated a few lines below, after the supply
        // items. It is still hidden before any frame renders.
        tabItem = m_uiFactory.CreateTabItem(panel_1);
        supplyItem = m_uiFactory.CreateSupplyItem(panel_1);
        supplyItem.SetActive(false);
        supplyHeroItem = m_uiFactory.CreateSupplyHeroItem(panel_1);
        supplyHeroItem.SetActive(false);
        tabItem.SetActive(false);
        sundryItem = m_uiFactory.CreateSundryItem(panel_1);
        sundryItem.SetActive(false);
        // Hidden here; Update decides each frame whether it should show.
        performance_tip = m_uiFactory.CreatePerformanceTip(panel_0);
        performance_tip.SetActive(false);
        skillupItem = m_uiFactory.CreateSkillUpItem(panel_0);
        // Both kick-off widgets start hidden until OnKickOffRobotNotify names this client's robot.
        kickoff_byserver = m_uiFactory.CreateKickOffByServerWidget(panel_0);
        kickoff_byserver.SetActive(false);
        kickoff_byjudge = m_uiFactory.CreateKickOffByJudgeWidget(panel_0);
        kickoff_byjudge.SetActive(false);
        // CheckSiloStatus sets this active or inactive every frame from the robot type and login
        // state.
        DartStateItem = m_uiFactory.CreateDartStateItem(panel_0);
        DartStateItem.SetActive(false);
        // Created here for every robot type. The first CreateStatusbar call destroys it again if
        // the robot type is not 5. SetAsFirstSibling moves it to the start of panel_0's children,
        // so Unity UI draws it beneath its siblings.
        siloItem = m_uiFactory.CreateSiloItem(panel_0);
        siloItem.transform.SetAsFirstSibling();
        //  导电气块UI
        exchange_item = m_uiFactory.CreateExchangeItem(panel_operation);
        exchange_item.SetActive(false);
        // 自动钳爪UI
        gripper_item = m_uiFactory.CreateGripperItem(panel_0);
        gripper_item.SetActive(false);
        // 自动钳爪取矿和换币次数
        miner_count_item = m_uiFactory.CreateMinerCountItem(panel_0);
        miner_count_item.SetActive(false);
        // 剩余存储空间
        disk_tip = m_uiFactory.CreateDiskTip(panel_0);
        disk_tip.SetActive(false);
        // 吊射兑换窗口
        m_uiFactory.CreateRemoteExchangePanel(panel_0);
        // 哨兵警告
        m_uiFactory.CreateGuardWarningPanel(panel_0);
        m_uiFactory.CreateGuardRfidTip(panel_0);
        //符文激活展示
        m_uiFactory.CreateRuneTabPanel(panel_0);
        //输入记录
        m_uiFactory.CreateInputRecordPanel(panel_0);
        //回放视频
        m_uiFactory.CreateRecordVideoPanel(panel_0);
    }
    // Update is called once per frame
    void Update()
    {
        // Update runs in a fixed order: key toggles, map-flag mirroring, heartbeat watchdog,
        // video-link report, cursor toggle, gun choice, tip and kick-off visibility, click
        // cooldown, then the silo, disk and control-zone checks.
        if (Input.GetKeyDown(KeyCode.P))
        {
            // P toggles the settings panel through SinglePanel, which also governs how it relates
            // to the other popups.
            SinglePanel.TransEnable(settingPanel);
        }
        // F12, Tab and BackQuote work as hold-to-show: key down toggles the panel on and key up
        // hides it.
        if (Input.GetKeyDown(KeyCode.F12))
        {
            SinglePanel.TransEnable(helpItem);
        }
        if (Input.GetKeyUp(KeyCode.F12))
        {
            SinglePanel.Hide(helpItem);
        }
        // 这个键是供电站界面开闭
        if (Input.GetKeyDown(KeyCode.O) && m_data.rdata.robotType != 5 && m_data.rdata.robotType != 3 && m_data.rdata.robotStatus.connState == true && m_data.rdata.robotStatus.survivalState == true)
        {
            // O opens the supply panel only for robot types other than 5 and 3, and only while the
            // robot is connected and alive.
            SinglePanel.TransEnable(supplyItem);
        }
        // 兑英雄能量块界面
        if (Input.GetKeyDown(KeyCode.I) && m_data.rdata.robotType == 2 && m_data.rdata.robotStatus.connState == true && m_data.rdata.robotStatus.survivalState == true)
        {
            SinglePanel.TransEnable(supplyHeroItem);
        }
        // 这个键是tab界面开关
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            SinglePanel.TransEnable(tabItem);
        }
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            SinglePanel.Hide(tabItem);
        }
        // 杂项 ~
        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            SinglePanel.TransEnable(sundryItem);
        }
        if (Input.GetKeyUp(KeyCode.BackQuote))
        {
            SinglePanel.Hide(sundryItem);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes whichever popup SinglePanel tracks as current.
            SinglePanel.HideCurrent();
        }
        if (Input.GetKeyDown(KeyCode.M) && m_data.rdata.robotType == 5 && m_data.LoginStatus == (int)LoginState.ESTABLISHED)
        {
            // M opens the map only for robot type 5 while logged in.
            SinglePanel.TransEnable(mapPanel);
        }

        // Copies the map panel's visibility into DataManager each frame. CheckSiloStatus, called
        // at the end of this same Update, reads the flag to hide siloItem while the map is open.
        if (mapPanel.activeSelf)
        {
            DataManager.Instance.isMiddleMapShow = true;
        }
        else
        {
            DataManager.Instance.isMiddleMapShow = false;
        }

        // Heartbeat watchdog. While logged in, the timer grows by the frame time, and OnServerSync
        // and OnClientHeartBeatAck reset it to 0. Example: at 60 fps each frame adds about 0.0167
        // s, so about 181 frames with neither message push it past 3. The client then logs out and
        // clears every robot's data.
        if (m_data.LoginStatus == (int)LoginState.ESTABLISHED)
        {
            m_heartTime += Time.deltaTime;
            if (m_heartTime > 3f)
            {
                m_heartTime = 0.0f;
                Debuger.Log(DebugLogEnum.GAMESERVICE, "客户端登录心跳包");
                UILoginManager.Instance.Logout();
                ClearAllData();
            }
        }
        else
        {
            // While not logged in, the RFID slots are emptied every frame, so no entries carry
            // over into the next login.
            ClearRfidSlots();
        }

        // 图传心跳
        if (m_data.LoginStatus == (int)LoginState.ESTABLISHED)
        {
            //图传上报频率:2hz
            m_tuchuanTimer += Time.deltaTime;
            // Example: timer 0.49 plus a 0.02 s frame gives 0.51, so both reports are sent and
            // 0.01 s carries over to the next period.
            if (m_tuchuanTimer >= 0.5f)
            {
                m_tuchuanTimer -= 0.5f;
                // The speed rate is reported only when tx_connect equals 4; any other value sends
                // 0 in its place.
                var dat = new vtm_speed_sync
                {
                    clientid = m_data.rdata.robotID,
                    current_tx_temperature = m_data.current_tx_temperature,
                    current_freq = m_data.current_freq,
                    tx_connect = m_data.tx_connect,
                    current_speed_rate = (m_data.tx_connect == 4) ? m_data.current_speed_rate : 0
                };
                UINetManager.Instance.SendProto(ProtoDef.TuchuanSpeed, ProtoManager.StructToBytes(dat));
                //发送实时网速信息
                var netInfoData = new ClientNetworkInfoNotify
                {
                    robotid = m_data.rdata.robotID,
                    vt_downlink_speed = m_data.vtm_down_speed,
                    vt_uplink_speed = m_data.vtm_up_speed
                };
                // Second report of the same 0.5 s tick, carrying the uplink and downlink speeds
                // stored in m_data.
                UINetManager.Instance.SendProto(ProtoDef.ClientVTMRongYuLinkInfo, ProtoManager.StructToBytes(netInfoData));
            }
        }

        // 游戏界面鼠标输入
        if (Input.GetKeyDown(KeyCode.L) && Input.GetKey(KeyCode.RightControl))
        {
            // Right Ctrl + L toggles the cursor. An unlocked cursor is hidden, a locked one is
            // shown again, and any other lock mode is left unchanged.
            if (Cursor.lockState == CursorLockMode.None)
            {
                Utility.SetCursorVisible(PopType.None, false);
            }
            else if (Cursor.lockState == CursorLockMode.Locked)
            {
                Utility.SetCursorVisible(PopType.None, true);
            }
        }

        // For robot type 2 while logged in, keys 1 and 2 set gunType to 0 and 1.
        if (m_data.LoginStatus == (int)LoginState.ESTABLISHED && m_data.rdata.robotType == 2)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                m_data.gunType = 0;
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                m_data.gunType = 1;
            }
        }

        // The performance tip is forced off when not logged in, during Gaming or progress 6, when
        // the robot is disconnected, or when gamemode is not "STANDARD_MODE". Otherwise it shows
        // for robot types 1 and 2 while CheckPerformanceSet returns false.
        if (m_data.LoginStatus != (int)LoginState.ESTABLISHED ||
            m_data.GameProgressStatus == (byte)GameProgressStatus.Gaming ||
            m_data.GameProgressStatus == 6 ||
            !m_data.rdata.robotStatus.connState || m_data.gamemode != "STANDARD_MODE")
        {
            if (performance_tip.activeSelf)
            {
                performance_tip.SetActive(false);
            }
        }
        else
        {
            if (CheckPerformanceSet() == false && (m_data.rdata.robotType == 2 || m_data.rdata.robotType == 1))
            {
                if (performance_tip.activeSelf == false)
                {
                    performance_tip.SetActive(true);
                }
            }
            else
            {

                if (performance_tip.activeSelf)
                {
                    performance_tip.SetActive(false);
                }
            }
        }
        // Kick-off widgets are hidden once this robot reconnects, and always when logged out.
        // While logged in but disconnected, they stay as OnKickOffRobotNotify left them.
        if (m_data.LoginStatus == (int)LoginState.ESTABLISHED)
        {
            if (m_data.rdata.robotStatus.connState == true)
            {
                if (kickoff_byserver.activeSelf == true)
                {
                    kickoff_byserver.SetActive(false);
                }
                if (kickoff_byjudge.activeSelf == true)
                {
                    kickoff_byjudge.SetActive(false);
                }
            }
        }
        else
        {
            if (kickoff_byserver.activeSelf == true)
            {
                kickoff_byserver.SetActive(false);
            }
            if (kickoff_byjudge.activeSelf == true)
            {
                kickoff_byjudge.SetActive(false);
            }
        }

        // Click cooldown. While clicks are blocked, clickTime counts down, and at zero or below
        // clicks are allowed again and the timer is clamped to 0. Example: clickTime 0.1 and a
        // 0.15 s frame give -0.05, so allowClick becomes true and clickTime 0. A non-positive
        // clickTime unblocks at once.
        if (m_data.allowClick == false)
        {
            if (m_data.clickTime > 0)
            {
                m_data.clickTime -= Time.deltaTime;
                if (m_data.clickTime <= 0)
                {
                    m_data.allowClick = true;
                    m_data.clickTime = 0f;
                }
            }
            else
            {
                m_data.allowClick = true;
                m_data.clickTime = 0f;
            }
        }
        // These checks run last, after isMiddleMapShow has been updated for this frame.
        CheckSiloStatus();
        CheckHardDiskFreeSpace();
        CheckControlZone();
    }

    /// <summary>
    /// Works only when IsRecordVideo is non-zero and progress is Randomize or Ready. The timer
    /// pauses in other phases and keeps its value, so the first check after re-entering those
    /// phases can come in less than 30 s.
    /// </summary>
    private void CheckHardDiskFreeSpace()
    {
        // 开启视频回放
        if (m_data.IsRecordVideo == 0)
        { return; }
        if (m_data.GameProgressStatus != (byte)GameProgressStatus.Randomize && m_data.GameProgressStatus != (byte)GameProgressStatus.Ready)
        {
            return;
        }
        m_disk_space_timer += Time.deltaTime;
        if (m_disk_space_timer > 30f)
        {
            m_disk_space_timer = 0f;
            // Shows the warning when DeviceInfo.GetDsik() reports less than 10 and hides it
            // otherwise. Between checks the widget keeps its last state.
            if (DeviceInfo.GetDsik() < 10)
            {
                if (disk_tip.activeSelf == false)
                {
                    disk_tip.SetActive(true);

                }
            }
            else
            {
                if (disk_tip.activeSelf == true)
                {
                    disk_tip.SetActive(false);
                }
            }
        }
    }
    // 供电站
    public void ControlGate(int ctrl)
    {
        // Sends this client's team ID with the control code ctrl + 2. Example: ctrl 0 sends 2 and
        // ctrl 1 sends 3. The byte cast wraps, so ctrl 254 sends 0.
        var dat = new SiloCtrlReq
        {
            teamid = m_data.ClientTeamID,
            controlCode = (byte)(ctrl + 2)
        };
        UINetManager.Instance.SendProto(ProtoDef.SiloCtrlReq, ProtoManager.StructToBytes(dat));
    }

    /// <summary>
    /// Runs every frame. DartStateItem is shown only for robot type 5 while logged in. During
    /// Gaming for robot type 5, siloItem is destroyed while GamePassTime is under 30. From 30 on,
    /// it is recreated if it is absent and the own team's opened_time_count is below 2. Example:
    /// pass time 12 destroys it; 45 with count 1 recreates it; 45 with count 2 leaves it absent.
    /// Visibility then follows the map flag.
    /// </summary>
    private void CheckSiloStatus()
    {
        if (m_data.rdata.robotType == 5 && m_data.LoginStatus == (int)LoginState.ESTABLISHED)
        {
            DartStateItem.SetActive(true);
        }
        else
        {
            DartStateItem.SetActive(false);
        }
        if (m_data.rdata.robotType == 5 && m_data.GameProgressStatus == (byte)GameProgressStatus.Gaming)
        {
            //30秒开启前清除供电站UI
            if (m_data.GamePassTime < 30)
            {
                if (siloItem != null)
                {
                    Destroy(siloItem);
                    siloItem = null;
                }
            }
            else //判断30秒后供电站能否重新开启
            {
                if (m_data.LoginStatus == (int)LoginState.ESTABLISHED)
                {
                    // silotDevStatus is indexed by ClientTeamID, so the array must hold an entry
                    // for each team ID the client can have.
                    if ((m_data.siloData.silotDevStatus != null) && m_data.siloData.silotDevStatus[m_data.ClientTeamID].opened_time_count < 2)
                    {
                        if (siloItem == null)
                        {
                            siloItem = m_uiFactory.CreateSiloItem(panel_0);
                            siloItem.transform.SetAsFirstSibling();
                        }
                    }
                }
            }
        }
        // Whenever siloItem exists it is hidden while the map panel is open and shown again when
        // it closes, for any robot type.
        if (DataManager.Instance.isMiddleMapShow)
        {
            if (siloItem != null && siloItem.activeSelf == true)
            {
                siloItem.SetActive(false);
            }
        }
        else
        {
            if (siloItem != null && siloItem.activeSelf == false)
            {
                siloItem.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Acts only on transitions. Showing the zone moves MessageCenter's "middlepos" child to y
    /// -120, and hiding it moves the child back to -50 after ControlZone.UpdateOffline runs. Both
    /// lookups need a scene object named exactly "MessageCenter(Clone)" with that child; otherwise
    /// Find returns null and the next call throws.
    /// </summary>
    private void CheckControlZone()
    {
        if (m_data.controlZoneInfo.isEffective == 1)
        {
            if (!controlZone.activeSelf)
            {
                controlZone.SetActive(true);
                GameObject.Find("MessageCenter(Clone)").transform.Find("middlepos").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -120);
            }
        }
        else
        {
            if (controlZone.activeSelf)
            {
                controlZone.GetComponent<ControlZone>().UpdateOffline();
                controlZone.SetActive(false);
                GameObject.Find("MessageCenter(Clone)").transform.Find("middlepos").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -50);
            }
        }
    }
    // 检查小电脑是否设置了性能体系
    public bool CheckPerformanceSet()
    {
        if (m_data.rdata.performance.data == null)
        {
            return false;
        }
        if (UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型) == "初始设置" || UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型) == "初始设置")
        {
            return false;
        }
        if (m_data.rdata.robotModule.hasExShooter && UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型) == "初始设置")
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Applies the side effects of a new progress value. OnCurGameProgress calls it only when the
    /// value changes, but OnFirstSync always calls it. RFID slots are cleared and the freeze widget
    /// is torn down on every call. Example: entering Gaming destroys the freeze widget, the
    /// pre-game panel and the result animation, and nothing is recreated.
    /// </summary>
    private void UpdateGameSatus()
    {
        ClearRfidSlots();
        if (freezeItem != null)
        {
            Destroy(freezeItem);
        }
        if (m_data.GameProgressStatus == (byte)GameProgressStatus.Freeze)
        {
            freezeItem = m_uiFactory.CreateFreezeItem(panel_0);
            foreach (var robotData in ClientDataManager.Instance.GetRobotDataIterator())
            {
                robotData.buffSlots.Clear();
            }
        }
        // The pre-game panel is created at most once across Ready and Prepare, because the null
        // check stops a second copy when going from one phase to the other.
        if (m_data.GameProgressStatus == (byte)GameProgressStatus.Ready || m_data.GameProgressStatus == (byte)GameProgressStatus.Prepare)
        {
            if (gameStatusPanel == null)
            {
                gameStatusPanel = m_uiFactory.CreateGamePreItem(panel_0);
            }
        }
        else
        {
            if (gameStatusPanel != null)
            {
                Destroy(gameStatusPanel);
                gameStatusPanel = null;
            }
        }

        if (m_data.GameProgressStatus == (byte)GameProgressStatus.Randomize || m_data.GameProgressStatus == (byte)GameProgressStatus.Freeze
            || m_data.GameProgressStatus == (byte)GameProgressStatus.Gaming || m_data.GameProgressStatus == (byte)GameProgressStatus.Ready || m_data.GameProgressStatus == (byte)GameProgressStatus.Prepare)
        {
            if (validateAnimation != null)
            {
                Destroy(validateAnimation);
                validateAnimation = null;
            }
        }

        // The op -1 event is sent for this client's robot before every robot's buff list is
        // cleared, in Freeze, Ready and Prepare. Freeze clears the lists twice in one call, which
        // has no further effect.
        if (m_data.GameProgressStatus == (byte)GameProgressStatus.Freeze
            || m_data.GameProgressStatus == (byte)GameProgressStatus.Ready || m_data.GameProgressStatus == (byte)GameProgressStatus.Prepare)
        {
            var ev = new UIBuffChangeEvent();
            ev.robotid = m_data.rdata.robotID;
            ev.op = -1;
            notifier.SendEvent(ev);
            foreach (var robotData in ClientDataManager.Instance.GetRobotDataIterator())
            {
                robotData.buffSlots.Clear();
            }
        }
        // Both airplane statuses are replaced with default structs in the pre-game and freeze
        // phases, so stale data from a previous round is not shown.
        if (m_data.GameProgressStatus == (byte)GameProgressStatus.Freeze
            || m_data.GameProgressStatus == (byte)GameProgressStatus.Ready || m_data.GameProgressStatus == (byte)GameProgressStatus.Prepare || m_data.GameProgressStatus == (byte)GameProgressStatus.Randomize)
        {
            m_data.redAirplaneStatus = new AirplaneStatusNotify();
            m_data.blueAirplaneStatus = new AirplaneStatusNotify();
        }
        // Entering Ready also clears this robot's status and hides both kick-off widgets.
        if (m_data.GameProgressStatus == (byte)GameProgressStatus.Ready)
        {
            m_data.rdata.ClearRobotStatus();
            if (kickoff_byserver.activeSelf == true)
            {
                kickoff_byserver.SetActive(false);
            }
            if (kickoff_byjudge.activeSelf == true)
            {
                kickoff_byjudge.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called when the heartbeat watchdog logs out. Every robot's data is cleared and the sundry
    /// panel is hidden through SinglePanel.
    /// </summary>
    private void ClearAllData()
    {
        foreach (var v in m_data.GetRobotDataIterator())
        {
            v.ClearData();
        }
        SinglePanel.Hide(sundryItem);
    }
    /// <summary>
    /// Empties each robot's RFID list. The Count check skips Clear on lists that are already empty.
    /// </summary>
    private void ClearRfidSlots()
    {
        foreach (var v in m_data.GetRobotDataIterator())
        {
            if (v.rfidSlots.Count > 0)
            {
                v.rfidSlots.Clear();
            }
        }
    }

    /// <summary>
    /// Only IDs from 1 to 199 whose robotsData slot is non-null are applied. ID 0 is also caught by
    /// the first test. Each byte flag becomes true only when it is exactly 1. Any exception while
    /// writing is caught and logged with the robot ID, so a bad message does not abort the caller.
    /// </summary>
    private void OnRobotStatusNotify(RecvProtoEvent ev)
    {
        var info = (RobotStatusNotify)ev.proto;
        if (info.robotUserId == 0)
        {
            return;
        }
        if (info.robotUserId < 1 || info.robotUserId >= 200)
        {
            return;
        }
        if (m_data.robotsData[info.robotUserId] == null)
        {
            return;
        }
        try
        {
            m_data.robotsData[info.robotUserId].robotStatus.connState = info.connState == 1 ? true : false;
            m_data.robotsData[info.robotUserId].robotStatus.joinState = info.joinState == 1 ? true : false;
            m_data.robotsData[info.robotUserId].robotStatus.survivalState = info.survivalState == 1 ? true : false;
            m_data.robotsData[info.robotUserId].robotStatus.isCanReliveByClient = info.isCanReliveByClient == 1 ? true : false;
            m_data.robotsData[info.robotUserId].robotStatus.deathSubState = info.deathSubState;
            m_data.robotsData[info.robotUserId].robotStatus.moduleOnline = info.moduleOnline == 1 ? true : false;
            m_data.robotsData[info.robotUserId].robotStatus.batteryLow = info.batteryLow == 1 ? true : false;
            m_data.robotsData[info.robotUserId].robotStatus.wifiWeak = info.wifiWeak == 1 ? true : false;
            m_data.robotsData[info.robotUserId].robotStatus.idConflict = info.idConflict == 1 ? true : false;

        }
        catch (Exception)
        {
            Debuger.LogError(DebugLogEnum.GAMESERVICE, string.Format("啥问题呢 机器人id{0}", info.robotUserId));
        }
    }

    /// <summary>
    /// Resets the heartbeat watchdog, then updates the clock by phase. In Gaming, leftTime 123.2
    /// gives a countdown of 124 via Math.Ceiling. In Freeze, both values are 0. In every other
    /// phase, leftTime becomes the preparation countdown and GameLeftTime is held at 420. Robot
    /// data and both teams' totals follow.
    /// </summary>
    private void OnServerSync(RecvProtoEvent ev)
    {
        var serverSyncData = (ServerSync)ev.proto;
        m_heartTime = 0f;
        m_data.GamePassTime = serverSyncData.passTime;
        if (m_data.GameProgressStatus == (byte)GameProgressStatus.Gaming)
        {
            m_data.GameLeftTime = serverSyncData.leftTime;
            m_data.GameCountDownTime = (Int32)Math.Ceiling(serverSyncData.leftTime);
        }
        else if (m_data.GameProgressStatus == (byte)GameProgressStatus.Freeze)
        {
            m_data.GameLeftTime = 0d;
            m_data.GameCountDownTime = 0;
        }
        else
        {
            m_data.PrepareCountDownTime = (Int32)Math.Ceiling(serverSyncData.leftTime);
            m_data.GameLeftTime = 420d;
        }
        // 机器人相关数据处理
        foreach (var robotData in ClientDataManager.Instance.GetRobotDataIterator())
        {
            // Robot IDs index m_data.robotsData, but the packet's robotsSyncData array uses a
            // compact index, so each ID is converted first.
            Int32 robotIndex = UserIDConvertor.GetRobotIndexByID(robotData.robotID);
            UpdateRobotSyncData(robotData.robotID, robotIndex, serverSyncData);
        }
        // teaminfo index 0 is copied into teamInfos[0] and index 1 into teamInfos[1], so the
        // packet must carry both teams in that order.
        m_data.中心增益点冷却时间 = serverSyncData.中心增益点冷却时间;
        m_data.teamInfos[0].totalHurt = serverSyncData.teaminfo[0].TotalHurt;
        m_data.teamInfos[1].totalHurt = serverSyncData.teaminfo[1].TotalHurt;
        m_data.teamInfos[0].totalHP = (Int32)serverSyncData.teaminfo[0].CurrentHP;
        m_data.teamInfos[1].totalHP = (Int32)serverSyncData.teaminfo[1].CurrentHP;
        m_data.teamInfos[0].BigBulletAvailableNum = serverSyncData.teaminfo[0].BigBulletAvailableNum;
        m_data.teamInfos[0].SmallBulletAvailableNum = serverSyncData.teaminfo[0].SmallBulletAvailableNum;
        m_data.teamInfos[1].BigBulletAvailableNum = serverSyncData.teaminfo[1].BigBulletAvailableNum;
        m_data.teamInfos[1].SmallBulletAvailableNum = serverSyncData.teaminfo[1].SmallBulletAvailableNum;
        m_data.teamInfos[0].bloodPackNum = (Int32)serverSyncData.teaminfo[0].血包数量;
        m_data.teamInfos[0].gainPointData = (Int32)serverSyncData.teaminfo[0].中心增益点能量;
        m_data.teamInfos[0].coinNum = serverSyncData.teaminfo[0].金币数量;
        m_data.teamInfos[0].SmallBulletCanBuyNum = serverSyncData.teaminfo[0].SmallBulletCanBuyNum;
        m_data.teamInfos[0].BigBulletCanBuyNum = serverSyncData.teaminfo[0].BigBulletCanBuyNum;
        m_data.teamInfos[0].SmallBulletQuotaNum = serverSyncData.teaminfo[0].SmallBulletQuotaNum;
        m_data.teamInfos[0].BigBulletQuotaNum = serverSyncData.teaminfo[0].BigBulletQuotaNum;
        m_data.teamInfos[1].bloodPackNum = (Int32)serverSyncData.teaminfo[1].血包数量;
        m_data.teamInfos[1].gainPointData = (Int32)serverSyncData.teaminfo[1].中心增益点能量;
        m_data.teamInfos[1].coinNum = serverSyncData.teaminfo[1].金币数量;
        m_data.teamInfos[1].SmallBulletCanBuyNum = serverSyncData.teaminfo[1].SmallBulletCanBuyNum;
        m_data.teamInfos[1].BigBulletCanBuyNum = serverSyncData.teaminfo[1].BigBulletCanBuyNum;
        m_data.teamInfos[1].SmallBulletQuotaNum = serverSyncData.teaminfo[1].SmallBulletQuotaNum;
        m_data.teamInfos[1].BigBulletQuotaNum = serverSyncData.teaminfo[1].BigBulletQuotaNum;
    }
    /// <summary>
    /// Indexes robotsData directly by the message's robotid. Every byte flag becomes true only when
    /// it equals 1. pm is set from the same power flag as powerModule.
    /// </summary>
    private void OnModuleStateSync(RecvProtoEvent ev)
    {
        var info = (RobotModuleErrorInfo)ev.proto;
        m_data.robotsData[info.robotid].robotModule.powerModule = info.power == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.rfidNum = info.rfidNum;
        m_data.robotsData[info.robotid].robotModule.rfid[0] = info.rfid0 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.rfid[1] = info.rfid1 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.bloodNum = info.bloodNum;
        m_data.robotsData[info.robotid].robotModule.blood[0] = info.blood0 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.blood[1] = info.blood1 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.blood[2] = info.blood2 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.smallShooterDetectNum = info.smallShooterDetectNum;
        m_data.robotsData[info.robotid].robotModule.smallShooterDetect[0] = info.smallshooterDetect0 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.smallShooterDetect[1] = info.smallshooterDetect1 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.bigShooterDetectNum = info.bigShooterDetectNum;
        m_data.robotsData[info.robotid].robotModule.bigShooterDetect = info.bigshooterDetect == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.hasExShooter = info.ishasExShooter == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.uwbNum = info.uwbNum;
        m_data.robotsData[info.robotid].robotModule.uwb = info.uwb == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.pm = info.power == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.strikeNum = info.strikeNum;
        m_data.robotsData[info.robotid].robotModule.strike[0] = info.strike0 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.strike[1] = info.strike1 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.strike[2] = info.strike2 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.strike[3] = info.strike3 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.strike[4] = info.strike4 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.strike[5] = info.strike5 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.strike[6] = info.strike6 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.strike[7] = info.strike7 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.strike[8] = info.strike8 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.strike[9] = info.strike9 == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.cameraNum = info.cameraNum;
        m_data.robotsData[info.robotid].robotModule.camera = info.camera == 1 ? true : false;
        m_data.robotsData[info.robotid].robotModule.capNum = info.capNum;
        m_data.robotsData[info.robotid].robotModule.cap = info.cap == 1 ? true : false;
    }

    /// <summary>
    /// Any heartbeat ack restarts the 3 s watchdog in Update.
    /// </summary>
    private void OnClientHeartBeatAck(RecvProtoEvent obj)
    {
        m_heartTime = 0f;
    }
    /// <summary>
    /// robotID indexes the client's robotsData, while syncIndex indexes the packet's compact
    /// robotsSyncData array. The caller derives syncIndex from robotID with GetRobotIndexByID, so
    /// the two must stay in step.
    /// </summary>
    private void UpdateRobotSyncData(Int32 robotID, Int32 syncIndex, ServerSync syncpack)
    {
        m_data.robotsData[robotID].curHP = syncpack.robotsSyncData[syncIndex].curhp;
        //curHP需要跨场景传值
        m_data.robotsData[robotID].position.x = syncpack.robotsSyncData[syncIndex].x;
        m_data.robotsData[robotID].position.y = syncpack.robotsSyncData[syncIndex].y;
        m_data.robotsData[robotID].position.z = syncpack.robotsSyncData[syncIndex].z;
        // The position's w component carries the compass heading, not a coordinate.
        m_data.robotsData[robotID].position.w = syncpack.robotsSyncData[syncIndex].compass;
        m_data.robotsData[robotID].smallSpeed = syncpack.robotsSyncData[syncIndex].curSmallSpeed1;
        m_data.robotsData[robotID].smallCurHeat = syncpack.robotsSyncData[syncIndex].curSmallHeatEnergy1;
        m_data.robotsData[robotID].bigSpeed = syncpack.robotsSyncData[syncIndex].curBigSpeed;
        m_data.robotsData[robotID].bigCurHeat = syncpack.robotsSyncData[syncIndex].curBigHeatEnergy;
        m_data.robotsData[robotID].smallFrequence = syncpack.robotsSyncData[syncIndex].curSmallFreq1;
        m_data.robotsData[robotID].bigFrequence = syncpack.robotsSyncData[syncIndex].curBigFreq;
        m_data.robotsData[robotID].smallSpeed2 = syncpack.robotsSyncData[syncIndex].curSmallSpeed2;
        m_data.robotsData[robotID].smallCurHeat2 = syncpack.robotsSyncData[syncIndex].curSmallHeatEnergy2;
        m_data.robotsData[robotID].smallFrequence2 = syncpack.robotsSyncData[syncIndex].curSmallFreq2;

        m_data.robotsData[robotID].curPower = syncpack.robotsSyncData[syncIndex].curPower;
        m_data.robotsData[robotID].cachePower = syncpack.robotsSyncData[syncIndex].cachePower;
        m_data.robotsData[robotID].customData1 = syncpack.robotsSyncData[syncIndex].coustomData1;
        m_data.robotsData[robotID].customData2 = syncpack.robotsSyncData[syncIndex].coustomData2;
        m_data.robotsData[robotID].customData3 = syncpack.robotsSyncData[syncIndex].coustomData3;
        m_data.robotsData[robotID].mask = syncpack.robotsSyncData[syncIndex].mask;
        m_data.robotsData[robotID].exp = syncpack.robotsSyncData[syncIndex].curExp;
        m_data.robotsData[robotID].RTSHpChangeVal = syncpack.robotsSyncData[syncIndex].rtsDmgData;
        m_data.robotsData[robotID].byAttackTotal = syncpack.robotsSyncData[syncIndex].byAttackTotal;
        m_data.robotsData[robotID].murderId = syncpack.robotsSyncData[syncIndex].murderId;
        m_data.robotsData[robotID].warningCredit = syncpack.robotsSyncData[syncIndex].warningCredit;
        m_data.robotsData[robotID].golfSum = syncpack.robotsSyncData[syncIndex].bigBulletsShootCnt;
        m_data.robotsData[robotID].small_shooter1_sum = syncpack.robotsSyncData[syncIndex].smallShootNum1;
        m_data.robotsData[robotID].small_shooter2_sum = syncpack.robotsSyncData[syncIndex].smallShootNum2;
        m_data.robotsData[robotID].golf_left_sum = syncpack.robotsSyncData[syncIndex].bigLeftBulletCnt;
        m_data.robotsData[robotID].small_shooter1_left_sum = syncpack.robotsSyncData[syncIndex].smallLeftBulletsNum1;
        m_data.robotsData[robotID].small_shooter2_left_sum = syncpack.robotsSyncData[syncIndex].smallLeftBulletsNum2;
        // 当前的性能体系分数
        m_data.robotsData[robotID].current_performance_point = syncpack.robotsSyncData[syncIndex].current_performance_point;
        m_data.robotsData[robotID].hpLevel = syncpack.robotsSyncData[syncIndex].hpLevel;
        m_data.robotsData[robotID].chassisPowerLevel = syncpack.robotsSyncData[syncIndex].chassisPowerLevel;
        m_data.robotsData[robotID].shootSpeedLevel = syncpack.robotsSyncData[syncIndex].shootSpeedLevel;
    }
    /// <summary>
    /// Copies each robot's fixed limits (HP, heat, speed, power, level and related values) from the
    /// packet's compact index. CreateStatusbar then reconciles the status widgets with the current
    /// robot type.
    /// </summary>
    private void OnServerBaseSync(RecvProtoEvent ev)
    {
        var baseSync = (ServerBaseSync)ev.proto;
        foreach (var robotData in ClientDataManager.Instance.GetRobotDataIterator())
        {
            Int32 dataIndex = UserIDConvertor.GetRobotIndexByID(robotData.robotID);
            robotData.fixHP = baseSync.robotsBaseSyncData[dataIndex].fixHp;
            robotData.smallFixHeat = baseSync.robotsBaseSyncData[dataIndex].fixSmallHeatEnergy;
            robotData.smallFixHeat2 = baseSync.robotsBaseSyncData[dataIndex].fixSmallHeatEnergy2;
            robotData.bigFixHeat = baseSync.robotsBaseSyncData[dataIndex].fixBigHeatEnergy;
            robotData.smallFixSpeed = baseSync.robotsBaseSyncData[dataIndex].fixSmallSpeed;
            robotData.smallFixSpeed2 = baseSync.robotsBaseSyncData[dataIndex].fixSmallSpeed2;
            robotData.bigFixSpeed = baseSync.robotsBaseSyncData[dataIndex].fixBigSpeed;
            robotData.fixPower = baseSync.robotsBaseSyncData[dataIndex].fixPower;
            robotData.fixCachePowerRecoverableThreshold = baseSync.robotsBaseSyncData[dataIndex].fixPowerBufferRecoverable;
            robotData.fixCachePowerUnrecoverableThreshold = baseSync.robotsBaseSyncData[dataIndex].fixPowerBufferUnrecoverable;
            robotData.level = baseSync.robotsBaseSyncData[dataIndex].level;
            robotData.levelUpExp = baseSync.robotsBaseSyncData[dataIndex].fixExpUpgradeNeed;
            robotData.curRebornCD = baseSync.robotsBaseSyncData[dataIndex].curRebornCD;
            robotData.expOffer = baseSync.robotsBaseSyncData[dataIndex].expOffer;
        }
        CreateStatusbar();
    }

    /// <summary>
    /// Ignores clientid 0 and otherwise replaces the robot's whole performance struct.
    /// CheckPerformanceSet reads the copy stored for this client's robot.
    /// </summary>
    private void OnPerformanceSync(RecvProtoEvent ev)
    {
        var info = (S2C_性能体系_Notify_数据)ev.proto;
        Int32 key = info.clientid;
        if (key == 0)
        {
            return;
        }
        m_data.robotsData[key].performance = info;
    }

    /// <summary>
    /// Every progress message hides the sundry panel, and progress 6 also closes the current popup.
    /// UpdateGameSatus runs only when the value differs from the stored one, so repeated messages
    /// for the same phase do not rebuild widgets. CreateStatusbar runs every time.
    /// </summary>
    private void OnCurGameProgress(RecvProtoEvent ev)
    {
        var progress = (CurrentProgress)ev.proto;
        if (sundryItem.activeSelf)
        {
            sundryItem.SetActive(false);
        }
        if (progress.curProgress == 6)
        {
            SinglePanel.HideCurrent();
        }
        m_data.isPaused = progress.isPaused == 1 ? true : false;
        if (m_data.GameProgressStatus != progress.curProgress)
        {
            m_data.GameProgressStatus = progress.curProgress;
            UpdateGameSatus();
        }
        CreateStatusbar();
    }

    /// <summary>
    /// Applies the initial snapshot: the pause flag, every robot's status from the compact index,
    /// the map yaw, and the status widgets. Unlike OnCurGameProgress, it sets progress and runs
    /// UpdateGameSatus unconditionally. It then broadcasts the resulting phase and pause state as a
    /// GameProgressNotifyEvent.
    /// </summary>
    private void OnFirstSync(RecvProtoEvent ev)
    {
        var firstSync = (FirstSync)ev.proto;
        m_data.isPaused = firstSync.battleFirstData.isPaused == 1 ? true : false;
        // 机器人相关数据处理
        foreach (var robotData in ClientDataManager.Instance.GetRobotDataIterator())
        {
            Int32 robotIndex = UserIDConvertor.GetRobotIndexByID(robotData.robotID);
            m_data.robotsData[robotData.robotID].robotStatus.connState = firstSync.robotstatus[robotIndex].connState == 1 ? true : false;
            m_data.robotsData[robotData.robotID].robotStatus.joinState = firstSync.robotstatus[robotIndex].joinState == 1 ? true : false;
            m_data.robotsData[robotData.robotID].robotStatus.survivalState = firstSync.robotstatus[robotIndex].survivalState == 1 ? true : false;
            m_data.robotsData[robotData.robotID].robotStatus.isCanReliveByClient = firstSync.robotstatus[robotIndex].isCanReliveByClient == 1 ? true : false;
            m_data.robotsData[robotData.robotID].robotStatus.deathSubState = firstSync.robotstatus[robotIndex].deathSubState;
            m_data.robotsData[robotData.robotID].robotStatus.moduleOnline = firstSync.robotstatus[robotIndex].moduleOnline == 1 ? true : false;
            m_data.robotsData[robotData.robotID].robotStatus.batteryLow = firstSync.robotstatus[robotIndex].batteryLow == 1 ? true : false;
            m_data.robotsData[robotData.robotID].robotStatus.wifiWeak = firstSync.robotstatus[robotIndex].wifiWeak == 1 ? true : false;
            m_data.robotsData[robotData.robotID].robotStatus.idConflict = firstSync.robotstatus[robotIndex].idConflict == 1 ? true : false;
        }
        m_data.MapYawOffset = firstSync.courtYawOffset;
        CreateStatusbar();
        m_data.GameProgressStatus = firstSync.battleFirstData.progress;
        UpdateGameSatus();
        var progress = new GameProgressNotifyEvent();
        progress.curProgress = m_data.GameProgressStatus;
        progress.isPause = m_data.isPaused;
        notifier.SendEvent(progress);
    }

    private void OnTeamInfoAck(RecvProtoEvent ev)
    {
        var info = (S1ProtoTeamInfoNotify)ev.proto;
        // The payload bytes are read as GB2312 with trailing NULs trimmed, passed through
        // GetGB2312FromBase64, and parsed as JSON with red_team, blue_team, score and round
        // fields.
        JObject o = JObject.Parse(Utility.GetGB2312FromBase64(Encoding.GetEncoding("gb2312").GetString(info.data).Trim('\0')));
        m_data.teamInfos[0].college_name = o["red_team"]["college_name"].ToString();
        m_data.teamInfos[1].college_name = o["blue_team"]["college_name"].ToString();
        m_data.teamInfos[0].team_name = o["red_team"]["name"].ToString();
        m_data.teamInfos[1].team_name = o["blue_team"]["name"].ToString();
        if (m_data.teamInfos[0].college_name == null)

        { m_data.teamInfos[0].college_name = "Red College"; }
        if (m_data.teamInfos[0].team_name == null) { m_data.teamInfos[0].team_name = ""; }
        if (m_data.teamInfos[1].college_name == null)

        { m_data.teamInfos[1].college_name = "Blue College"; }
        if (m_data.teamInfos[1].team_name == null) { m_data.teamInfos[1].team_name = ""; }
        // An empty string gives 0 and anything else goes through int.Parse, which throws
        // FormatException on non-numeric text.
        m_data.teamInfos[0].score = string.IsNullOrEmpty(o["red_score"].ToString()) ? 0 : int.Parse(o["red_score"].ToString());
        m_data.teamInfos[1].score = string.IsNullOrEmpty(o["blue_score"].ToString()) ? 0 : int.Parse(o["blue_score"].ToString());
        m_data.currentRound = string.IsNullOrEmpty(o["round"].ToString()) ? 0 : int.Parse(o["round"].ToString());
        m_data.totalRound = string.IsNullOrEmpty(o["total_round"].ToString()) ? 0 : int.Parse(o["total_round"].ToString());
    }

    /// <summary>
    /// Idempotent reconciliation. Robot type 5 gets the silo and airplane widgets and loses the
    /// robot status bar; every other type gets the reverse. Widgets that already exist are reused,
    /// so repeated calls create nothing new. Each new widget is moved to the back of panel_0's draw
    /// order.
    /// </summary>
    private void CreateStatusbar()
    {
        if (m_data.rdata.robotType == 5)
        {
            if (robotStatusbar != null)
            {
                Destroy(robotStatusbar);
                robotStatusbar = null;
            }
            if (siloItem == null)
            {
                siloItem = m_uiFactory.CreateSiloItem(panel_0);
                siloItem.transform.SetAsFirstSibling();
            }
            if (airplaneStatusbar == null)
            {
                airplaneStatusbar = m_uiFactory.CreateAirplaneStatusbar(panel_0);
                airplaneStatusbar.transform.SetAsFirstSibling();
            }
        }
        else
        {
            if (airplaneStatusbar != null)
            {
                Destroy(airplaneStatusbar);
                airplaneStatusbar = null;
            }
            if (siloItem != null)
            {
                Destroy(siloItem);
                siloItem = null;
            }
            if (robotStatusbar == null)
            {
                robotStatusbar = m_uiFactory.CreateStatusbar(panel_0);
                robotStatusbar.transform.SetAsFirstSibling();
                // A newly created status bar's buff grid is bound to this client's robot at
                // creation, because OnLoginStatus may already have run against a null bar.
                robotStatusbar.GetComponentInChildren<RobotBuffGrid>().InitId(m_data.rdata.robotID);
            }
        }
    }

    /// <summary>
    /// Robot ID 6 fills the red slot and 106 the blue slot; messages for any other ID are dropped.
    /// </summary>
    private void OnAirplaneStatusNotify(RecvProtoEvent ev)
    {
        var info = (AirplaneStatusNotify)ev.proto;
        if (info.robotid == 6)
        {
            m_data.redAirplaneStatus = info;
        }
        if (info.robotid == 106)
        {
            m_data.blueAirplaneStatus = info;
        }
    }
    private void OnIslandInfoSync(RecvProtoEvent ev)
    {
        m_data.islandInfo = (IslandEnergyData)ev.proto;
    }
    /// <summary>
    /// Stores the result and creates an animation only if none exists, so a repeated result message
    /// shows no second animation. A winner value other than 0, 1 or 3 stores the data but creates
    /// no animation.
    /// </summary>
    private void OnResultDataInfo(RecvProtoEvent ev)
    {
        var info = (ResultDataInfo)ev.proto;
        m_data.ResultInfo = info;
        m_data.GameOverReason = info.gameOverReasonID;
        m_data.WinTeamID = info.winner;
        m_data.result_total_round = info.total_round;
        m_data.result_game_id = info.GameID;
        if (validateAnimation == null)
        {
            // The winning animation shown is the winner's: 0 red, 1 blue, 3 a draw or termination.
            if (m_data.WinTeamID == 0)
            {
                validateAnimation = m_uiFactory.CreateValidateAnimationRedWin();
            }
            else if (m_data.WinTeamID == 1)
            {
                validateAnimation = m_uiFactory.CreateValidateAnimationBlueWin();
            }
            else if (m_data.WinTeamID == 3)
            {
                // With winner 3, reason 8 selects the termination animation and any other reason
                // selects the draw animation.
                if (m_data.GameOverReason == 8)
                {
                    validateAnimation = m_uiFactory.CreateValidateAnimationTermination();
                }
                else
                {
                    validateAnimation = m_uiFactory.CreateValidateAnimationDraw();
                }
            }
        }
    }

    private void OnOverLimit(RecvProtoEvent ev)
    {
        var info = (OverLimitNotify)ev.proto;
        if (m_data.rdata.curHP < 0)
        {
            return;
        }
        switch (info.type)
        {
            case 2:
                // RTS
                break;
            case 6:
                break;
        }
    }

    /// <summary>
    /// Copies the status of exactly two rune entries, index 0 and 1, so both arrays must hold at
    /// least two.
    /// </summary>
    private void OnAttackRuneSync(RecvProtoEvent ev)
    {
        var info = (AttackRuneStatusSyncData)ev.proto;
        for (int i = 0; i < 2; i++)
        {
            m_data.attackRuneStatus[i].status = info.attackRuneStatus[i].status;
        }
    }

    /// <summary>
    /// runeId 0 replaces the red rune data and 1 the blue; other IDs are ignored.
    /// </summary>
    private void OnRuneSync(RecvProtoEvent ev)
    {
        var info = (RuneSync)ev.proto;
        if (info.runeId == 0)
        {
            m_data.redRune = info;
        }
        if (info.runeId == 1)
        {
            m_data.blueRune = info;
        }
    }
    /// <summary>
    /// Only messages for this client's robot are applied. Chassis, shooter and gimbal power flags
    /// for other robots are dropped.
    /// </summary>
    private void OnPowerStatus(RecvProtoEvent ev)
    {
        var info = (S2C_设备上电状态_Notify)ev.proto;
        if (info.clientid != m_data.rdata.robotID)
        {
            return;
        }
        m_data.ChassisPower = info.底盘通电状态;
        m_data.ShooterPower = info.发射机构通电状态;
        m_data.PanPower = info.云台通电状态;
    }

    private int GetTeamID(int robotid)
    {
        if (robotid >= 1 && robotid <= 11)
        {
            return 0;
        }
        else if (robotid >= 101 && robotid <= 111)
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// The latest message wins. OnFirstSync also writes this value from its snapshot.
    /// </summary>
    private void OnMapAngleOffset(RecvProtoEvent ev)
    {
        var info = (MapAngleOffset)ev.proto;
        m_data.MapYawOffset = info.yawOffset;
    }

    private void OnVersionQuery(RecvProtoEvent ev)
    {
        var ack = new ClientVersion();

        string[] version = Application.version.Split('.');
        ack.version = new Int32[4];
        Int32.TryParse(version[0], out ack.version[0]);
        Int32.TryParse(version[1], out ack.version[1]);
        Int32.TryParse(version[2], out ack.version[2]);
        if (version.Length >= 4)
            Int32.TryParse(version[3], out ack.version[3]);

        UINetManager.Instance.SendProto(ProtoDef.ClientVersionAck, ProtoManager.StructToBytes(ack));
    }
    private void OnSundrySync(RecvProtoEvent ev)
    {
        m_data.sundryInfo = (SundryInfo)ev.proto;
    }
    /// <summary>
    /// Stores the hero and infantry performance data as two whole values, replacing any previous
    /// ones.
    /// </summary>
    private void OnSyncPerformance(RecvProtoEvent ev)
    {
        var notify = (PerformanceSync)ev.proto;
        m_data.performance_hero = notify.hero;
        m_data.performance_infantry = notify.infantry;
    }

    /// <summary>
    /// Acts only on messages naming this client's robot. Reason 1 shows the server kick-off widget.
    /// Reason 2 shows the judge widget, except during Gaming. Update hides both once the robot
    /// reconnects.
    /// </summary>
    private void OnKickOffRobotNotify(RecvProtoEvent ev)
    {
        var notify = (KickOffRobotNotify)ev.proto;
        if (notify.robotID != m_data.rdata.robotID)
        {
            return;
        }
        if (notify.reason == 1)
        {
            if (kickoff_byserver.activeSelf == false)
            {
                kickoff_byserver.SetActive(true);
            }
        }
        else if (notify.reason == 2)
        {
            if (m_data.GameProgressStatus != (byte)GameProgressStatus.Gaming)
            {
                if (kickoff_byjudge.activeSelf == false)
                {
                    kickoff_byjudge.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// The version bytes are decoded as UTF-8 with NULs trimmed. Any string containing "1v1"
    /// switches gamemode to "Individual_MODE", which also keeps the performance tip in Update
    /// hidden. Other versions leave gamemode unchanged.
    /// </summary>
    private void OnServerVersion(RecvProtoEvent ev)
    {
        var notify = (ServerVersion)ev.proto;
        String version = Encoding.UTF8.GetString(notify.version).Trim('\0');
        if (version.Contains("1v1"))
        {
            m_data.gamemode = "Individual_MODE";
        }
    }
    private void OnSendEventTileZone(RecvProtoEvent ev)
    {
        var notify = (EventTitleAndZoneNotify)ev.proto;
        m_data.islocal = notify.isLocalData == 1 ? true : false;
    }

    private void OnCommunicationByServer(RecvProtoEvent recv)
    {
        var receive = (CommunicationByteData)recv.proto;
        var com = (Communication)ProtoManager.BytesToStruct(receive.data, 0, typeof(Communication));
        switch (CommunicationUtility.GetReceiverType(com.receiverid))
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Relays a message from the student PC. The sender ID is overwritten with this client's
    /// converted user ID, and the message is forwarded to the server unless it is a single-receiver
    /// message addressed to this client. Nothing is forwarded while not logged in. Example: a
    /// single-receiver message whose receiver converts to this client's own user ID is dropped.
    /// </summary>
    private void OnCommunicationByStudentPC(RecvProtoEvent ev)
    {
        var notify = (CommunicationByteData)ev.proto;
        var com = (Communication)ProtoManager.BytesToStruct(notify.data, 0, typeof(Communication));
        com.senderid = (ushort)CommunicationUtility.TransfromCommunicationID(m_data.ClientUserID);
        var buf = ProtoManager.StructToBytes(com);
        // The rewritten header is copied over the start of the original byte array, so any payload
        // beyond the struct is forwarded exactly as received.
        Array.Copy(buf, 0, notify.data, 0, buf.Length);

        // 接收者为单人
        if (CommunicationUtility.GetReceiverType(com.receiverid) == 2)
        {
            // 不是发送给自己
            if (m_data.ClientUserID != CommunicationUtility.TransfromCommunicationID(com.receiverid))
            {
                // 中转 但是要检查登录状态 未登录禁止通讯
                if (m_data.LoginStatus != (int)LoginState.ESTABLISHED)
                {
                    return;
                }
                UINetManager.Instance.SendProto(ProtoDef.ClientToServer, ProtoManager.StructToBytes(notify));
            }
        }
        // 全队 小队 在线成员
        else
        {
            if (m_data.LoginStatus != (int)LoginState.ESTABLISHED)
            {
                return;
            }
            UINetManager.Instance.SendProto(ProtoDef.ClientToServer, ProtoManager.StructToBytes(notify));
        }
    }
    private void OnRFIDInvalidTimeSync(RecvProtoEvent ev)
    {
        m_data.rfidSync = (RFIDSync)ev.proto;
    }

    /// <summary>
    /// supplyId indexes supplyStatus directly, and each message replaces that slot's data.
    /// </summary>
    private void OnSupplySync(RecvProtoEvent ev)
    {
        var data = (SupplySync)ev.proto;
        m_data.supplyStatus[data.supplyId] = data;
    }
    /// <summary>
    /// Only state values 511, 186 and 0 produce a localized message; every other state is silent.
    /// </summary>
    private void OnElevatorNotify(RecvProtoEvent notify)
    {
        var buf = (ElevatorNotify)notify.proto;
        if (buf.state == 511)
        {
            MessageCenter.Show(LanguageManager.GetString("Message_FullLift"));
        }
        if (buf.state == 186)
        {
            MessageCenter.Show(LanguageManager.GetString("Message_FirstWaveUp"));
        }
        if (buf.state == 0)
        {
            MessageCenter.Show(LanguageManager.GetString("Message_ElevatorLanding"));
        }
    }
    private void OnSyncSilo(RecvProtoEvent ev)
    {
        var data = (SiloDevStatusSyncData)ev.proto;
        m_data.siloData = data;
    }

    private void OnBaseShieldData(RecvProtoEvent ev)
    {
        m_data.baseShield = (SHIELDDATA)ev.proto;
    }
    /// <summary>
    /// envId 24 fills the red airport slot and 25 the blue; other IDs are ignored.
    /// </summary>
    private void OnAirportSync(RecvProtoEvent ev)
    {
        var data = (AirportSync)ev.proto;
        if (data.envId == 24)
        {
            m_data.redAirport = data;
        }
        if (data.envId == 25)
        {
            m_data.blueAirport = data;
        }
    }

    /// <summary>
    /// When this client's robot dies, the sundry panel opens through SinglePanel, except for robot
    /// type 5. OnRobotResurgence closes it again.
    /// </summary>
    private void OnRobotDeath(RecvProtoEvent ev)
    {
        var notify = (RobotDeathNotify)ev.proto;
        if (notify.robotid_death == m_data.rdata.robotID)
        {
            if (m_data.rdata.robotType != 5)
            {
                SinglePanel.Show(sundryItem);
            }
        }
    }
    /// <summary>
    /// Hides the sundry panel with SetActive only when the revived robot is this client's.
    /// </summary>
    private void OnRobotResurgence(RecvProtoEvent ev)
    {
        var ResurgenceMessage = (RobotResurgenceNotify)ev.proto;
        if (ResurgenceMessage.robotId == m_data.rdata.robotID)
        {
            if (sundryItem.activeSelf)
            {
                sundryItem.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Add inserts or updates by buff_uid: a match is overwritten and sends op 2, otherwise a new
    /// slot is appended and sends op 1. Update changes matches only, so an unknown uid is ignored.
    /// Delete removes the first match and sends op 0. Events go out only for this client's robot.
    /// Example: Add with a uid already listed behaves like Update but is also logged.
    /// </summary>
    private void OnBuffDataSync(RecvProtoEvent obj)
    {
        BuffDataSync msg = (BuffDataSync)obj.proto;
        int robot_uid = msg.role_uid;
        if (msg.operation == BuffData.Add)
        {
            bool has = false;
            for (int i = 0; i < m_data.robotsData[robot_uid].buffSlots.Count; ++i)
            {
                var buffSlot = m_data.robotsData[robot_uid].buffSlots[i];
                if (buffSlot.buff_uid == msg.buff_uid)
                {
                    has = true;
                    buffSlot.role_uid = msg.role_uid;
                    buffSlot.buff_uid = msg.buff_uid;
                    buffSlot.buff_tid = msg.buff_tid;
                    buffSlot.buff_level = msg.buff_level;
                    buffSlot.buff_visible = msg.buff_visible;
                    buffSlot.buff_max_time = msg.buff_max_time;
                    buffSlot.buff_left_time = msg.buff_left_time;
                    // msg_params is decoded as GB2312 and its padding NULs are trimmed in a second
                    // step.
                    buffSlot.msg_params = Encoding.GetEncoding("gb2312").GetString(msg.msg_params);
                    buffSlot.msg_params = buffSlot.msg_params.Trim('\0');

                    if (robot_uid == m_data.rdata.robotID)
                    {
                        var ev = new UIBuffChangeEvent(buffSlot);
                        ev.robotid = robot_uid;
                        ev.op = 2;
                        notifier.SendEvent(ev);
                    }

                    Debuger.Log("buff", string.Format("更新BUFF: role_uid:{0} , buff_uid:{1} ,buff_tid:{2} ,buff_level:{3} ,buff_visible:{4} ,buff_max_time:{5} ,buff_left_time:{6}",
                        buffSlot.role_uid, buffSlot.buff_uid, buffSlot.buff_tid, buffSlot.buff_level, buffSlot.buff_visible, buffSlot.buff_max_time, buffSlot.buff_left_time));
                }
            }

            if (!has)
            {
                var buffSlot = new BuffData();
                buffSlot.role_uid = msg.role_uid;
                buffSlot.buff_uid = msg.buff_uid;
                buffSlot.buff_tid = msg.buff_tid;
                buffSlot.buff_level = msg.buff_level;
                buffSlot.buff_visible = msg.buff_visible;
                buffSlot.buff_max_time = msg.buff_max_time;
                buffSlot.buff_left_time = msg.buff_left_time;
                buffSlot.msg_params = Encoding.GetEncoding("gb2312").GetString(msg.msg_params);
                buffSlot.msg_params = buffSlot.msg_params.Trim('\0');
                m_data.robotsData[robot_uid].buffSlots.Add(buffSlot);

                Debuger.Log("buff", string.Format("添加BUFF: role_uid:{0} , buff_uid:{1} ,buff_tid:{2} ,buff_level:{3} ,buff_visible:{4} ,buff_max_time:{5} ,buff_left_time:{6}",
                    buffSlot.role_uid, buffSlot.buff_uid, buffSlot.buff_tid, buffSlot.buff_level, buffSlot.buff_visible, buffSlot.buff_max_time, buffSlot.buff_left_time));

                if (robot_uid == m_data.rdata.robotID)
                {
                    var ev = new UIBuffChangeEvent(buffSlot);
                    ev.robotid = robot_uid;
                    ev.op = 1;
                    notifier.SendEvent(ev);
                }
            }
        }
        else if (msg.operation == BuffData.Update)
        {
            for (int i = 0; i < m_data.robotsData[robot_uid].buffSlots.Count; ++i)
            {
                var buffSlot = m_data.robotsData[robot_uid].buffSlots[i];
                if (buffSlot.buff_uid == msg.buff_uid)
                {
                    buffSlot.role_uid = msg.role_uid;
                    buffSlot.buff_uid = msg.buff_uid;
                    buffSlot.buff_tid = msg.buff_tid;
                    buffSlot.buff_level = msg.buff_level;
                    buffSlot.buff_visible = msg.buff_visible;
                    buffSlot.buff_max_time = msg.buff_max_time;
                    buffSlot.buff_left_time = msg.buff_left_time;
                    buffSlot.msg_params = Encoding.GetEncoding("gb2312").GetString(msg.msg_params);
                    buffSlot.msg_params = buffSlot.msg_params.Trim('\0');

                    if (robot_uid == m_data.rdata.robotID)
                    {
                        var ev = new UIBuffChangeEvent(buffSlot);
                        ev.robotid = robot_uid;
                        ev.op = 2;
                        notifier.SendEvent(ev);
                    }
                }
            }
        }
        else if (msg.operation == BuffData.Delete)
        {
            for (int i = 0; i < m_data.robotsData[robot_uid].buffSlots.Count; ++i)
            {
                var buffSlot = m_data.robotsData[robot_uid].buffSlots[i];
                if (buffSlot.buff_uid == msg.buff_uid)
                {
                    // The break is required. RemoveAt shifts later entries down, so continuing the
                    // loop would skip the next slot.
                    m_data.robotsData[robot_uid].buffSlots.RemoveAt(i);
                    Debuger.Log("buff", string.Format("删除BUFF: role_uid:{0} , buff_uid:{1} ,buff_tid:{2} ,buff_level:{3} ,buff_visible:{4} ,buff_max_time:{5} ,buff_left_time:{6}",
                        buffSlot.role_uid, buffSlot.buff_uid, buffSlot.buff_tid, buffSlot.buff_level, buffSlot.buff_visible, buffSlot.buff_max_time, buffSlot.buff_left_time));
                    if (robot_uid == m_data.rdata.robotID)
                    {
                        var ev = new UIBuffChangeEvent(buffSlot);
                        ev.robotid = robot_uid;
                        ev.op = 0;
                        notifier.SendEvent(ev);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds a robot's buffs from a reconnect snapshot. role_uid must lie between 1 and
    /// robotsData.Length - 1. The old list is cleared, with an op -1 event only for this client's
    /// robot. Entries whose buff_uid is 0 are skipped as empty. Every added buff sends an op 1
    /// event whatever the robot, unlike OnBuffDataSync.
    /// </summary>
    private void OnReLoginDataSync(RecvProtoEvent ev)
    {
        var msg = (ReLoginDataSync)ev.proto;
        // role_uid must be at least 1 and a valid index into robotsData.
        if (msg.role_uid >= m_data.robotsData.Length || msg.role_uid <= 0)
        {
            return;
        }
        if (m_data.robotsData[msg.role_uid] != null)
        {
            m_data.robotsData[msg.role_uid].buffSlots.Clear();
        }
        if (msg.role_uid == m_data.rdata.robotID)
        {
            var e = new UIBuffChangeEvent();
            e.robotid = msg.role_uid;
            e.op = -1;
            notifier.SendEvent(e);
        }
        for (int i = 0; i < msg.buffs.Length; ++i)
        {
            if (msg.buffs[i].buff_uid != 0)
            {
                var buff = new BuffData();
                buff.role_uid = msg.role_uid;
                buff.buff_uid = msg.buffs[i].buff_uid;
                buff.buff_tid = msg.buffs[i].buff_tid;
                buff.buff_level = msg.buffs[i].buff_level;
                buff.buff_visible = msg.buffs[i].buff_visible;
                buff.buff_max_time = msg.buffs[i].buff_max_time;
                buff.buff_left_time = msg.buffs[i].buff_left_time;
                m_data.robotsData[msg.role_uid].buffSlots.Add(buff);

                Debuger.Log("buff", string.Format("重连添加BUFF: role_uid:{0} , buff_uid:{1} ,buff_tid:{2} ,buff_level:{3} ,buff_visible:{4} ,buff_max_time:{5} ,buff_left_time:{6}",
                    buff.role_uid, buff.buff_uid, buff.buff_tid, buff.buff_level, buff.buff_visible, buff.buff_max_time, buff.buff_left_time));

                var e = new UIBuffChangeEvent(buff);
                e.robotid = msg.role_uid;
                e.op = 1;
                notifier.SendEvent(e);
            }
        }
    }
    /// <summary>
    /// Copies the notify into a new RFIDData before the robot lookup. Remove deletes the first
    /// entry RFIDDataCompare treats as equal. Add appends only when no equal entry exists, so the
    /// list holds no duplicates. Other flag values do nothing. Update and UpdateGameSatus also
    /// clear these lists.
    /// </summary>
    private void OnRFIDNotify(RecvProtoEvent ev)
    {
        var info = (RFIDNotify)ev.proto;
        var newdat = new RFIDData();
        newdat.type = info.type;
        newdat.area = info.area;
        newdat.data0 = info.data0;
        newdat.data1 = info.data1;
        newdat.data2 = info.data2;
        newdat.data3 = info.data3;
        newdat.data4 = info.data4;
        newdat.data5 = info.data5;

        if (m_data.robotsData[info.s0id] == null)
        {
            return;
        }
        if (info.flag == (byte)OptType.Remove)
        {
            for (int i = 0; i < m_data.robotsData[info.s0id].rfidSlots.Count; ++i)
            {
                var rfid = m_data.robotsData[info.s0id].rfidSlots[i];
                if (RFIDData.RFIDDataCompare(newdat, rfid))
                {
                    m_data.robotsData[info.s0id].rfidSlots.RemoveAt(i);
                    break;
                }
            }
        }
        else if (info.flag == (byte)OptType.Add)
        {
            for (int i = 0; i < m_data.robotsData[info.s0id].rfidSlots.Count; ++i)
            {
                var rfid = m_data.robotsData[info.s0id].rfidSlots[i];
                if (RFIDData.RFIDDataCompare(newdat, rfid))
                {
                    return;
                }
            }
            m_data.robotsData[info.s0id].rfidSlots.Add(newdat);
        }
    }

    /// <summary>
    /// Robot IDs below 100 fill exchange slot 0 and all others slot 1, the same split GetTeamID
    /// makes between 1–11 and 101–111.
    /// </summary>
    private void OnExchangeProStateNotify(RecvProtoEvent ev)
    {
        var info = (ExchangeProState)ev.proto;
        if (info.robot_id < 100)
        {
            m_data.exchange_pro_data[0].robot_id = info.robot_id;
            m_data.exchange_pro_data[0].is_online = info.is_online;
            m_data.exchange_pro_data[0].IrState = info.IrState;
            m_data.exchange_pro_data[0].exchange_level = info.exchange_level;
            m_data.exchange_pro_data[0].IR1 = info.IR1;
            m_data.exchange_pro_data[0].IR2 = info.IR2;
            m_data.exchange_pro_data[0].x = info.x;
            m_data.exchange_pro_data[0].y = info.y;
            m_data.exchange_pro_data[0].z = info.z;
            m_data.exchange_pro_data[0].pitch = info.pitch;
            m_data.exchange_pro_data[0].roll = info.roll;
            m_data.exchange_pro_data[0].yaw = info.yaw;
            m_data.exchange_pro_data[0].error_code = info.error_code;
            m_data.exchange_pro_data[0].goldCount = info.goldCount;
            m_data.exchange_pro_data[0].silverCount = info.silverCount;
            m_data.exchange_pro_data[0].state = info.state;
            m_data.exchange_pro_data[0].mineral_rfid_state = info.mineral_rfid_state;
            m_data.exchange_pro_data[0].coins_exchange = info.coins_exchange;
            m_data.exchange_pro_data[0].coins_add_rate = info.coins_add_rate;
            m_data.exchange_pro_data[0].engineer_level = info.engineer_level;
        }
        else
        {
            m_data.exchange_pro_data[1].robot_id = info.robot_id;
            m_data.exchange_pro_data[1].is_online = info.is_online;
            m_data.exchange_pro_data[1].IrState = info.IrState;
            m_data.exchange_pro_data[1].exchange_level = info.exchange_level;
            m_data.exchange_pro_data[1].IR1 = info.IR1;
            m_data.exchange_pro_data[1].IR2 = info.IR2;
            m_data.exchange_pro_data[1].x = info.x;
            m_data.exchange_pro_data[1].y = info.y;
            m_data.exchange_pro_data[1].z = info.z;
            m_data.exchange_pro_data[1].pitch = info.pitch;
            m_data.exchange_pro_data[1].roll = info.roll;
            m_data.exchange_pro_data[1].yaw = info.yaw;
            m_data.exchange_pro_data[1].error_code = info.error_code;
            m_data.exchange_pro_data[1].goldCount = info.goldCount;
            m_data.exchange_pro_data[1].silverCount = info.silverCount;
            m_data.exchange_pro_data[1].state = info.state;
            m_data.exchange_pro_data[1].mineral_rfid_state = info.mineral_rfid_state;
            m_data.exchange_pro_data[1].coins_exchange = info.coins_exchange;
            m_data.exchange_pro_data[1].coins_add_rate = info.coins_add_rate;
            m_data.exchange_pro_data[1].engineer_level = info.engineer_level;
        }
    }

    /// <summary>
    /// teamid indexes teamInfos directly, so it must be 0 or 1.
    /// </summary>
    private void OnTeamSupplyInfoSyncNotify(RecvProtoEvent ev)
    {
        var ts = (TeamSupplyInfoSync)ev.proto;
        m_data.teamInfos[ts.teamid].exchangeSmallBulletPackageCount = ts.exchangeSmallBulletPackageCount;
        m_data.teamInfos[ts.teamid].exchangeBigBulletPackageCount = ts.exchangeBigBulletPackageCount;
        m_data.teamInfos[ts.teamid].exchangeRemoteHealCount = ts.exchangeRemoteHealCount;
        m_data.teamInfos[ts.teamid].smallBulletPackageUnitPrice = ts.smallBulletPackageUnitPrice;
        m_data.teamInfos[ts.teamid].bigBulletPackageUnitPrice = ts.bigBulletPackageUnitPrice;
        m_data.teamInfos[ts.teamid].bigBulletUnitPrice = ts.bigBulletUnitPrice;
        m_data.teamInfos[ts.teamid].smallBulletUnitPrice = ts.smallBulletUnitPrice;
        m_data.teamInfos[ts.teamid].currentRemoteHealPrice = ts.currentRemoteHealPrice;
    }
    /// <summary>
    /// The packet holds 22 entries in compact order. Each index is mapped back to a client robot ID
    /// with GetRobotIDByIndex before writing.
    /// </summary>
    private void OnRobotBattleInfoNotify(RecvProtoEvent ev)
    {
        var ri = (ServerRobotsBattleInfoSync)ev.proto;
        for (int i = 0; i < 22; ++i)
        {
            var clientID = UserIDConvertor.GetRobotIDByIndex(i);
            m_data.robotsData[clientID].battleState = ri.robotsBattleInfoSyncDatas[i].battleState;
            m_data.robotsData[clientID].canRemoteHeal = ri.robotsBattleInfoSyncDatas[i].canRemoteHeal;
            m_data.robotsData[clientID].canRemoteExchangeSmallBullet = ri.robotsBattleInfoSyncDatas[i].canRemoteExchangeSmallBullet;
            m_data.robotsData[clientID].canRemoteExchangeBigBullet = ri.robotsBattleInfoSyncDatas[i].canRemoteExchangeBigBullet;
            m_data.robotsData[clientID].remaindBuyRevivalCount = ri.robotsBattleInfoSyncDatas[i].remaindBuyRevivalCount;
            m_data.robotsData[clientID].buyRevivalPrice = ri.robotsBattleInfoSyncDatas[i].buyRevivalPrice;
        }
    }
    /// <summary>
    /// The effective, contention and outpost-speed values are always copied. Each team's occupy
    /// rate and time are kept only while the opposing outpost is alive and that outpost's speed is
    /// above 0; otherwise they are zeroed. Example: blue outpost dead means red rate and time are 0
    /// whatever the packet says.
    /// </summary>
    private void OnTeamControlZoneInfoNotify(RecvProtoEvent ev)
    {
        var tcz = (TeamControlZoneInfoSync)ev.proto;
        m_data.controlZoneInfo.isEffective = tcz.isEffective;
        m_data.controlZoneInfo.isContention = tcz.isContention;
        m_data.controlZoneInfo.redOutpostSpeed = tcz.redOutpostSpeed;
        m_data.controlZoneInfo.blueOutpostSpeed = tcz.blueOutpostSpeed;
        // 敌方前哨站存活代表我方在控制区占领
        if (m_data.robotsData[(int)RobotIDName.Blue_1Out].robotStatus.survivalState && tcz.blueOutpostSpeed > 0.0)
        {
            m_data.controlZoneInfo.redOccupyRate = tcz.redOccupyRate;
            m_data.controlZoneInfo.redOccupyTotalTime = tcz.redOccupyTotalTime;
        }
        else
        { m_data.controlZoneInfo.redOccupyRate = 0; m_data.controlZoneInfo.redOccupyTotalTime = 0; }
        // 敌方前哨站存活代表我方在控制区占领
        if (m_data.robotsData[(int)RobotIDName.Red_1Out].robotStatus.survivalState && tcz.redOutpostSpeed > 0.0)
        {
            m_data.controlZoneInfo.blueOccupyRate = tcz.blueOccupyRate;
            m_data.controlZoneInfo.blueOccupyTotalTime = tcz.blueOccupyTotalTime;
        }
        else
        { m_data.controlZoneInfo.blueOccupyRate = 0; m_data.controlZoneInfo.blueOccupyTotalTime = 0; }
    }
}
