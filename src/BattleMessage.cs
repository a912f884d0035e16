/*
 * Keeps a rolling on-screen list of at most five coloured battle messages, and reports when the
 * local robot's modules go offline or come back. OnEnable builds the colour table, finds the
 * hidden template text and resets the module flags and cooldown timers. Start subscribes to server
 * protocol and UI events on the main loop; each handler filters by team or robot id and then calls
 * AppendMessage with localized text, or shows a centre banner through MessageCenter. While
 * connected and logged in, Update advances the cooldown timers every frame and, about every 0.3
 * seconds, compares the module status with bit flags to report changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class BattleMessage : MonoBehaviour
{
    /// <summary>
    /// Each colour is built from 0–255 channel values divided by 255. OnEnable copies these fields
    /// into ColorDict, so Inspector edits take effect the next time the panel is enabled.
    /// </summary>
    public Color colorYellow = new Color(1, (float)(238.0 / 255.0), (float)(69 / 255.0));
    public Color colorRed = new Color(1, (float)(69.0 / 255.0), (float)(69 / 255.0));
    public Color colorGreen = new Color((float)(168.0 / 255.0), (float)(253.0 / 255.0), (float)(45.0 / 255.0));
    public Color colorMid = new Color(1, 1, 1);
    public Color colorBlue = new Color((float)(9.0 / 255.0), (float)(69.0 / 255.0), (float)(118.0 / 255.0), (float)(200.0 / 255.0));
    /// <summary>
    /// Maximum number of messages on screen at once; AppendMessage drops the oldest message when
    /// this count is reached.
    /// </summary>
    static int QueueSize = 5;
    /// <summary>
    /// Child object cloned for every message; it stays inactive itself, so only its clones are
    /// visible.
    /// </summary>
    GameObject TemplateTextBattleMessageItem;
    /// <summary>
    /// The visible message Text objects in display order, oldest first; ClearMessage and the
    /// overflow path in AppendMessage destroy their GameObjects.
    /// </summary>
    Queue<Text> messageQueue;
    CanvasGroup mCanvasGroup;
    /// <summary>
    /// Holds the message strings, enqueued and dequeued alongside messageQueue in AppendMessage.
    /// </summary>
    Queue<String> strQueue;
    Notifier notifier;
    Dictionary<MessageColorType, Color> ColorDict = new Dictionary<MessageColorType, Color>();
    ClientDataManager data;
    /// <summary>
    /// Seconds gathered since the last module poll; GetOffModule sets it back to 0.
    /// </summary>
    float updateTimeSpan;
    /// <summary>
    /// Bit per shooter slot, set when that slot was last seen online. Starting value 7 sets bits
    /// 0–2, so a shooter that is online raises no message, while one that is offline is reported on
    /// the first poll.
    /// </summary>
    byte ShooterModuleFlag;
    /// <summary>
    /// Bit i is set when armour i was last seen online. Starting value 15 sets bits 0–3; armours
    /// with a higher index start cleared, so the first poll reports them as coming online.
    /// </summary>
    ushort ArmorModuleFlag;
    byte UwbModuleFlag;
    byte CapModuleFlag;
    byte PMModuleFlag;
    byte CameraModuleFlag;
    byte RFIDModuleFlag;
    byte LightModuleFlag;
    /// <summary>
    /// Cooldowns in seconds for repeated over-limit tips. Each is reset to 0 when its tip is shown,
    /// and another tip of that kind appears only after more than TipFixTime seconds have passed.
    /// </summary>
    float overheat_timer;
    float overpower_timer;
    float overspeed_timer;
    /// <summary>
    /// Cooldown length shared by the over-limit tips. Because the check is a strict "greater than",
    /// a timer that starts at exactly 5 still needs one frame of time added before the first tip
    /// can appear.
    /// </summary>
    const float TipFixTime = 5f;
    float uav_overspeed_timer;
    float red_base_be_hited_timer;
    float blue_base_be_hited_timer;

    /// <summary>
    /// Item codes compared with the exchange-result parameter in OnShowMessage; only RemoteHeal,
    /// SmallBulletPackage and BigBulletPackage produce a message.
    /// </summary>
    enum ClientExchangeItemEnum
    {
        BigBullet = 1,
        SmallBullet = 2,
        BigBulletPackage = 3,
        SmallBulletPackage = 4,
        RemoteHeal = 5,
        AirPlane = 6,
        Other = 7,
    }

    /// <summary>
    /// The byte values of Red, Blue and Green are also compared directly with
    /// MessageInfo.outlineColor in CreateMsgInfo, so renumbering these members changes how incoming
    /// bytes are read.
    /// </summary>
    public enum MessageColorType
    {
        Yellow = 0,
        Red = 1,
        Blue = 2,
        Green = 3,
        White = 4,
    }

    /// <summary>
    /// Set in Awake, so it points at whichever BattleMessage woke last.
    /// </summary>
    public static BattleMessage Instance { get; set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // Rebuilt before any message can be appended, because AppendMessage indexes this table by
        // colour type. All five enum members are present, so the lookup cannot miss.
        ColorDict = new Dictionary<MessageColorType, Color>()
        {
            { MessageColorType.Red,colorRed},
            { MessageColorType.Green,colorGreen},
            { MessageColorType.White,colorMid},
            { MessageColorType.Yellow,colorYellow},
            { MessageColorType.Blue,colorBlue}
        };
        // Runs first because ClearMessage and AppendMessage depend on the template and CanvasGroup
        // found here.
        UIElementInit();
        InitModuleOfflineFlag();
        // Messages still shown from before the panel was disabled are cleared.
        messageQueue = messageQueue ?? new Queue<Text>(QueueSize);
        // The string queue is always recreated, while the Text queue is kept when it already
        // exists so that its leftover objects can be destroyed.
        strQueue = new Queue<String>(QueueSize);
        ClearMessage();

        // Timers start at the cooldown length rather than 0, so the first over-limit tip is not
        // held back for five seconds.
        overheat_timer = TipFixTime;
        overpower_timer = TipFixTime;
        overspeed_timer = TipFixTime;
        uav_overspeed_timer = TipFixTime;
        red_base_be_hited_timer = 30f;
        blue_base_be_hited_timer = 30f;
    }

    /// <summary>
    /// Marks every tracked module as online, so that after a reset only modules that are actually
    /// offline produce a message on the next poll.
    /// </summary>
    void InitModuleOfflineFlag()
    {
        ShooterModuleFlag = 7;
        ArmorModuleFlag = 15;
        UwbModuleFlag = 1;
        CapModuleFlag = 1;
        PMModuleFlag = 1;
        CameraModuleFlag = 1;
        RFIDModuleFlag = 1;
        LightModuleFlag = 1;
    }

    void UIElementInit()
    {
        // The panel needs a direct child with exactly this name; if it is missing, Find returns
        // null and the .gameObject access throws.
        this.TemplateTextBattleMessageItem = transform.Find("TemplateTextBattleMessageItem").gameObject;
        TemplateTextBattleMessageItem.SetActive(false);
        // The GameObject needs a CanvasGroup component, which is made fully opaque each time the
        // panel is enabled.
        mCanvasGroup = GetComponent<CanvasGroup>();
        mCanvasGroup.alpha = 1;
    }

    /// <summary>
    /// Clones the template, sets its text and colour, and puts it at the end of the list. When five
    /// messages are already shown, the oldest is removed first, so the count never goes above
    /// QueueSize.
    /// </summary>
    public void AppendMessage(string message, MessageColorType colorType)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, message);

        // The clone is created under the template so that it starts from the template's layout. It
        // is moved onto the panel right after this.
        GameObject go = Instantiate<GameObject>(this.TemplateTextBattleMessageItem, this.TemplateTextBattleMessageItem.transform);
        Text go_Text = go.GetComponent<Text>();
        go_Text.text = message;
        go_Text.color = ColorDict[colorType];
        // Moving the clone onto the panel makes it a sibling of the other messages, so the panel's
        // VerticalLayoutGroup stacks it with them.
        go_Text.transform.SetParent(transform);
        go_Text.gameObject.SetActive(true);

        // White messages keep the template's outline; every other colour gets an outline in its
        // own hue at alpha 0.15.
        Outline outline = go.GetComponent<Outline>();
        if (colorType != MessageColorType.White)
        {
            outline.effectColor = new Color(ColorDict[colorType].r, ColorDict[colorType].g, ColorDict[colorType].b, 0.15f);
        }

        // Example: with five messages shown, a sixth destroys the first, leaving messages two to
        // six.
        if (messageQueue.Count == QueueSize)
        {
            strQueue.Dequeue();
            Destroy(messageQueue.Dequeue().gameObject);
            // Turns the panel's layout group on again before the list is rebuilt.
            this.GetComponent<VerticalLayoutGroup>().enabled = true;
        }
        messageQueue.Enqueue(go_Text);
        strQueue.Enqueue(message);
        // Rebuilds the layout in this frame, so the new line is placed correctly straight away
        // instead of on the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    /// <summary>
    /// Destroys every displayed message object and empties messageQueue; strQueue is left as it is.
    /// This is safe on an empty queue.
    /// </summary>
    void ClearMessage()
    {
        while (messageQueue.Count != 0)
        {
            Destroy(messageQueue.Dequeue().gameObject);
        }
        return;
    }

    // Use this for initialization
    void Start()
    {
        updateTimeSpan = 0;
        // Cached once here; Update and every handler read the shared client state through this
        // reference.
        data = ClientDataManager.Instance;

        // Every subscription below goes through this notifier and runs on the main loop, so
        // handlers can safely touch Unity objects.
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.WarningAck, OnWarnAck);
        notifier.AddEvent(ProtoDef.RobotDeathNotify, OnRobotDeathNotify);
        notifier.AddEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);
        notifier.AddEvent(ProtoDef.ShowMessage, OnShowMessage);
        notifier.AddEvent(EventDef.UILoginStatus, new Action<UILoginStatusEvent>(OnLoginStatus));
        notifier.AddEvent(ProtoDef.S2C_中心增益点_Notify_添加血包, OnAddBloodPack);
        notifier.AddEvent(ProtoDef.S2C_中心增益点_Notify_状态切换, OnCenterPointActivated);
        notifier.AddEvent(ProtoDef.RobotResurgenceNotify, OnRobotResurgence);
        notifier.AddEvent(ProtoDef.S2C_经济系统_Notify_数据, OnCoinConsumption);
        notifier.AddEvent(ProtoDef.HitNotify, OnHitNotify);
    }

    /// <summary>
    /// Shows over-limit tips only for hits on the local robot. Each hit type has its own cooldown,
    /// so a stream of identical hits shows one line per five seconds.
    /// </summary>
    private void OnHitNotify(RecvProtoEvent ev)
    {
        HitNotify proto = ev.proto as HitNotify;
        if (data.rdata.robotID != proto.robot_id)
            return;

        // Example: two shooting-speed hits two seconds apart produce one message, because the
        // timer went back to 0 after the first.
        if (proto.hit_type == (int)RobotHurtType.HURT_TYPE_SHOOt_SPEED && overspeed_timer > TipFixTime)
        {
            overspeed_timer = 0;
            AppendMessage(LanguageManager.GetString("Message_CurrentRobotOverShootSpeed"), MessageColorType.Red);
        }

        if (proto.hit_type == (int)RobotHurtType.HURT_TYPE_SHOOT_POWER && overpower_timer > TipFixTime)
        {
            overpower_timer = 0;
            AppendMessage(LanguageManager.GetString("Message_CurrentRobotOverPower"), MessageColorType.Red);
        }

        if (proto.hit_type == (int)RobotHurtType.HURT_TYPE_SHOOT_HEAT && overheat_timer > TipFixTime)
        {
            overheat_timer = 0;
            AppendMessage(LanguageManager.GetString("Message_CurrentRobotOverHeat"), MessageColorType.Red);
        }
    }

    void OnCoinConsumption(RecvProtoEvent ev)
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing advances while disconnected, so cooldown timers and module polling pause too.
        if (!data.rdata.robotStatus.connState)
            return;

        if (data.LoginStatus == (int)LoginState.ESTABLISHED)
        {
            // Only the ESTABLISHED state accumulates time; any other login state leaves the timers
            // and polling frozen.
            updateTimeSpan += Time.deltaTime;
            // Cooldowns tick every frame, independent of the slower module poll.
            processOverLimitTimer();
            // Example: at 60 frames per second, about 18 frames pass between polls; GetOffModule
            // resets the counter to 0.
            if (updateTimeSpan >= 0.3f)
                DoUpdate();
        }
        else if (data.LoginStatus == -1)
            return;
    }

    void processOverLimitTimer()
    {
        overheat_timer += Time.deltaTime;
        overpower_timer += Time.deltaTime;
        overspeed_timer += Time.deltaTime;
        uav_overspeed_timer += Time.deltaTime;
        red_base_be_hited_timer += Time.deltaTime;
        blue_base_be_hited_timer += Time.deltaTime;
    }

    void DoUpdate()
    {
        GetOffModule();
    }

    /// <summary>
    /// Non-robot messages are shown only when outlineColor equals the byte value of Red, Blue or
    /// Green; any other value adds nothing. Robot messages ignore that byte and always show a red
    /// destruction line.
    /// </summary>
    void CreateMsgInfo(MessageInfo info)
    {
        if (!info.isRobotMessage)
        {
            if (info.outlineColor == (byte)MessageColorType.Red)
            {
                AppendMessage(info.message, MessageColorType.Red);
            }
            else if (info.outlineColor == (byte)MessageColorType.Blue)
            {
                AppendMessage(info.message, MessageColorType.Blue);
            }
            else if (info.outlineColor == (byte)MessageColorType.Green)
            {
                AppendMessage(info.message, MessageColorType.Green);
            }
        }
        else
        {
            AppendMessage(GetDeathMessage(info.robotid_death), MessageColorType.Red);
        }
    }

    /// <summary>
    /// Example: ids 1–11 give 0 and ids 101–111 give 1; any other id, such as 50, also gives 0.
    /// </summary>
    int GetTeamID(int robotid)
    {
        if (robotid >= 1 && robotid <= 11)
            return 0;
        else if (robotid >= 100 + 1 && robotid <= 100 + 11)
            return 1;
        else
            return 0;
    }

    /// <summary>
    /// Reports only a server-caused death of robot 8 to team 0, or of robot 108 to team 1; every
    /// other death notification is ignored.
    /// </summary>
    void OnRobotDeathNotify(RecvProtoEvent ev)
    {
        RobotDeathNotify proto = ev.proto as RobotDeathNotify;
        if (proto.robotid_death == 8 && proto.deathReason == (ushort)RobotHurtType.HURT_TYPE_DEATH_SERVER && data.ClientTeamID == 0)
        {
            AppendMessage(LanguageManager.GetString("Message_ServerKillDartSystem"), MessageColorType.Red);
        }
        else if (proto.robotid_death == 8 + 100 && proto.deathReason == (ushort)RobotHurtType.HURT_TYPE_DEATH_SERVER && data.ClientTeamID == 1)
        {
            AppendMessage(LanguageManager.GetString("Message_ServerKillDartSystem"), MessageColorType.Red);
        }
    }

    void OnWarnAck(RecvProtoEvent ev)
    {
        WarningNotify proto = (WarningNotify)ev.proto;
        if (data.rdata.robotID != proto.robotID)
            return;
    }

    /// <summary>
    /// Allies are shown in green and enemies in red. Ids above 100 have 100 taken off for display,
    /// so robot 104 appears as 4.
    /// </summary>
    void OnRobotResurgence(RecvProtoEvent ev)
    {
        RobotResurgenceNotify proto = ev.proto as RobotResurgenceNotify;
        if (Utility.GetTeamByRobotId(proto.robotId) == Utility.GetTeamByRobotId(data.rdata.robotID))
        {
            AppendMessage(string.Format(LanguageManager.GetString("Message_OurRobotRevive"), proto.robotId > 100 ? proto.robotId - 100 : proto.robotId), MessageColorType.Green);
        }
        else
        {
            AppendMessage(string.Format(LanguageManager.GetString("Message_EnemyRobotRevive"), proto.robotId > 100 ? proto.robotId - 100 : proto.robotId), MessageColorType.Red);
        }
    }

    /// <summary>
    /// Clears the list when progress enters Gaming, Freeze or Ready. When it enters Battle, the
    /// module flags are reset and a performance-type reminder may be shown.
    /// </summary>
    void OnCurGameProgress(RecvProtoEvent ev)
    {
        CurrentProgress proto = (CurrentProgress)ev.proto;

        if (proto.curProgress == (byte)GameProgressStatus.Gaming || proto.curProgress == (byte)GameProgressStatus.Freeze || proto.curProgress == (byte)GameProgressStatus.Ready)
            ClearMessage();

        // This comparison uses GameProgress, a different enum from the GameProgressStatus used in
        // the clear check above.
        if (proto.curProgress == (int)GameProgress.Battle)
        {
            // Resetting the flags here means the next poll reports only modules that are actually
            // offline once the battle starts.
            InitModuleOfflineFlag();

            // The performance check covers only robot types 1 and 2, and is skipped while no
            // performance data has arrived.
            if (data.rdata.robotType != 2 && data.rdata.robotType != 1)
                return;
            if (data.rdata.performance.data == null)
                return;

            // Entries 0 and 1 are Base64 GB2312 text compared with a fixed string, so the data
            // array needs at least two entries. Entry 2 is read only when the robot has the extra
            // shooter, and then needs a third entry.
            if (UserIDConvertor.GetGB2312FromBase64(data.rdata.performance.data[0].性能类型) == "初始设置" || UserIDConvertor.GetGB2312FromBase64(data.rdata.performance.data[1].性能类型) == "初始设置")
                AppendMessage(LanguageManager.GetString("Message_PerformanceTypeTip"), MessageColorType.Red);
            else if (data.rdata.robotModule.hasExShooter && UserIDConvertor.GetGB2312FromBase64(data.rdata.performance.data[2].性能类型) == "初始设置")
                AppendMessage(LanguageManager.GetString("Message_PerformanceTypeTip"), MessageColorType.Red);
        }
    }
    /// <summary>
    /// Handles parameterised server notices for the client's own team or for team 255. Each case
    /// reads its fields by position from the comma-separated parameters; a missing or non-numeric
    /// field throws, and unlisted message types do nothing.
    /// </summary>
    void OnShowMessage(RecvProtoEvent ev)
    {
        ShowMessage proto = (ev.proto as ShowMessage);
        if (proto.teamid != data.ClientTeamID && proto.teamid != 255)
            return;
        // The bytes are read as GB2312 text with trailing NULs cut off. That text is then decoded
        // from Base64 as GB2312, trimmed again and split on commas, for example into "7", "2",
        // "40".
        string[] parms = UserIDConvertor.GetGB2312FromBase64(System.Text.Encoding.GetEncoding("gb2312").GetString(proto.msg_params).TrimEnd('\0')).TrimEnd('\0').Split(',');
        switch ((MarqueeType)proto.msg_enum)
        {
            case MarqueeType.AddGoldAuto:
                {
                    // Dots in the first field become colons before display, so "2.30" shows as
                    // "2:30".
                    AppendMessage(string.Format(LanguageManager.GetString("Message_AddGoldAuto"), parms[0].Replace('.', ':'), parms[1]), MessageColorType.White);
                    break;
                }
            case MarqueeType.ExchangeBullet:
                {
                    // An empty robot name from the lookup suppresses the message.
                    string message = Utility.GetRobotNameFromRobotID(int.Parse(parms[0]));
                    if (message != "")
                        AppendMessage(string.Format(LanguageManager.GetString("Message_RobotExchangeBullet"), message, parms[1], parms[2]), MessageColorType.White);
                    break;
                }
            case MarqueeType.beHitedByMissile:
                {
                    // No text is shown here; the time and producer values go straight to
                    // MaskManager.
                    int time = int.Parse(parms[0]);
                    int producer = int.Parse(parms[1]);
                    MaskManager.Instance.OnMissleHitNotify(time, producer);
                    break;
                }
            case MarqueeType.S0_ReleaseOre:
                {
                    int remainOre = int.Parse(parms[0]);
                    AppendMessage(string.Format(LanguageManager.GetString("Message_OreRelease"), remainOre), MessageColorType.White);
                    break;
                }
            case MarqueeType.S0_AddTeamGoldByReason:
                {
                    // Fields are team, reason and amount. Every branch below also requires the
                    // team to be the client's own, so enemy gold changes never appear.
                    int _team = int.Parse(parms[0]);
                    int _reason = int.Parse(parms[1]);
                    // The amount is parsed as a float and truncated toward zero, so "12.7" becomes
                    // 12 and "-3.9" becomes -3.
                    int goldGain = (int)float.Parse(parms[2]);
                    if (_reason == (int)AddTeamGoldReason.HeroShootAtSniperPoint && _team == data.ClientTeamID)
                    {
                        AppendMessage(string.Format(LanguageManager.GetString("Message_HeroShootAtSniperPoint"), goldGain), MessageColorType.Green);
                    }
                    if (_reason == (int)AddTeamGoldReason.ExchangeGoldMine && _team == data.ClientTeamID)
                    {
                        if (_team == 0) { AppendMessage(string.Format(LanguageManager.GetString("Message_RedTeamExchangedGoldOre"), goldGain), MessageColorType.Green); }
                        else { AppendMessage(string.Format(LanguageManager.GetString("Message_BlueTeamExchangedGoldOre"), goldGain), MessageColorType.Green); }
                    }

                    if (_reason == (int)AddTeamGoldReason.ExchangeSilverMine && _team == data.ClientTeamID)
                    {
                        if (_team == 0) { AppendMessage(string.Format(LanguageManager.GetString("Message_RedTeamExchangedSilverOre"), goldGain), MessageColorType.Green); }
                        else { AppendMessage(string.Format(LanguageManager.GetString("Message_BlueTeamExchangedSilverOre"), goldGain), MessageColorType.Green); }
                    }

                    if (_team == data.ClientTeamID && _reason == (int)AddTeamGoldReason.ResearchInstitute)
                    {
                        // A gain is shown in green with an explicit plus sign, for example "+50".
                        // A loss is shown in red and keeps its own minus sign, for example "-20".
                        if (goldGain >= 0)
                        {
                            AppendMessage(string.Format(LanguageManager.GetString("Message_TechnicalSolutionGold"), "+" + goldGain), MessageColorType.Green);
                        }
                        else
                        {
                            AppendMessage(string.Format(LanguageManager.GetString("Message_TechnicalSolutionGold"), goldGain), MessageColorType.Red);
                        }
                    }
                    if (_team == data.ClientTeamID && _reason == (int)AddTeamGoldReason.Project)
                    {
                        if (goldGain >= 0)
                        {
                            AppendMessage(string.Format(LanguageManager.GetString("Message_ProjectDocumentGold"), "+" + goldGain), MessageColorType.Green);
                        }
                        else
                        {
                            AppendMessage(string.Format(LanguageManager.GetString("Message_ProjectDocumentGold"), goldGain), MessageColorType.Red);
                        }
                    }
                    if (_team == data.ClientTeamID && _reason == (int)AddTeamGoldReason.AirSupportReady)
                    {
                        // The absolute value is shown, so an amount of -100 reads as 100.
                        AppendMessage(string.Format(LanguageManager.GetString("Message_CallAirSupportConsumeGold"), Math.Abs(goldGain)), MessageColorType.White);
                    }
                    // The first exchange of this kind appears as a centre banner in the team's
                    // colour instead of a list line.
                    if (_team == data.ClientTeamID && _reason == (int)AddTeamGoldReason.ExchangeFirstGoldMine)
                    {
                        if (_team == (int)TeamType.Red)
                        {
                            MessageCenter.ShowMiddleRed(string.Format(LanguageManager.GetString("Message_RedTeamExchangedFirstGoldOre"), goldGain));
                        }
                        else if (_team == (int)TeamType.Blue)
                        {
                            MessageCenter.ShowMiddleBlue(string.Format(LanguageManager.GetString("Message_BlueTeamExchangedFirstGoldOre"), goldGain));
                        }
                    }
                    break;
                }
            case MarqueeType.S0_OpenSilo:
                {
                    int _team = int.Parse(parms[0]);
                    if (_team == (int)TeamType.Red)
                        AppendMessage(LanguageManager.GetString("Message_RedDartGateOpen"), MessageColorType.White);
                    else if (_team == (int)TeamType.Blue)
                        AppendMessage(LanguageManager.GetString("Message_BlueDartGateOpen"), MessageColorType.White);
                    break;
                }
            // Shown only for the local robot, and only for counts 4 and 2; each of those counts
            // maps to its own fixed red text, and other counts show nothing.
            case MarqueeType.S0_WarningCretNofty:
                {
                    int robotId = int.Parse(parms[0]);
                    int count = int.Parse(parms[1]);
                    if (robotId == data.rdata.robotID)
                    {
                        if (count == 4)
                        {
                            AppendMessage("注意，违规记分已达4分，违规记分达8分则罚下机器人", MessageColorType.Red);
                        }
                        else if (count == 2)
                        {
                            AppendMessage("注意，违规记分已达6分，再收到警告则罚下机器人", MessageColorType.Red);
                        }
                    }
                    break;
                }
            // Announces only the local robot's level change, and also plays a named sound.
            case MarqueeType.S0_RobotUpgrade:
                {
                    int robotId = int.Parse(parms[0]);
                    int level = int.Parse(parms[1]);
                    if (robotId != data.rdata.robotID)
                        break;
                    AppendMessage(string.Format(LanguageManager.GetString("Message_RobotUpgradelevel"), level), MessageColorType.Green);
                    AudioManager.GetInstance().PlayByName("18升级", false);
                    break;
                }
            case MarqueeType.S0_BaseGet42mmDenfenceBuff:
                {
                    // A defence buff on one team's base adds a list line for that base and also
                    // shows the other team's banner.
                    int _team = int.Parse(parms[0]);
                    if (_team == (int)TeamType.Red)
                    {
                        AppendMessage(LanguageManager.GetString("Message_RedBaseGetsDefense"), MessageColorType.White);
                        MessageCenter.ShowMiddleBlue(LanguageManager.GetString("Message_BlueTeamHeroSnipeBase"));
                    }
                    else if (_team == (int)TeamType.Blue)
                    {
                        AppendMessage(LanguageManager.GetString("Message_BlueBaseGetsDefense"), MessageColorType.White);
                        MessageCenter.ShowMiddleRed(LanguageManager.GetString("Message_RedTeamHeroSnipeBase"));
                    }

                    break;
                }
            case MarqueeType.S0_RuneRoundNofitfy:
                {
                    int _team = int.Parse(parms[0]);
                    int round = int.Parse(parms[1]);
                    if (_team == (int)TeamType.Red)
                        MessageCenter.ShowMiddleRed(string.Format(LanguageManager.GetString("Message_RedTeamLightingBracket"), round));
                    else if (_team == (int)TeamType.Blue)
                        MessageCenter.ShowMiddleBlue(string.Format(LanguageManager.GetString("Message_BlueTeamLightingBracket"), round));
                    break;
                }
            case MarqueeType.S0_GuardBulletExhausted:
                {
                    int _robotId = int.Parse(parms[0]);
                    // Only robot ids 7 and 107 are considered, and only when they are on the same
                    // team as the local robot.
                    if ((_robotId == 7 || _robotId == 107) && Utility.BelongSameTeam(_robotId, data.rdata.robotID))
                        AppendMessage(LanguageManager.GetString("Message_GuardProjectilesExhausted"), MessageColorType.Red);
                    break;
                }
            case MarqueeType.S0_AutoRobotUseBullets:
                {
                    int _robotId = int.Parse(parms[0]);
                    int use = int.Parse(parms[1]);
                    int remain = int.Parse(parms[2]);
                    if (Utility.BelongSameTeam(_robotId, data.rdata.robotID))
                    {
                        string name = Utility.GetRobotNameFromRobotID(_robotId);
                        if (name != "")
                            AppendMessage(string.Format(LanguageManager.GetString("Message_AutoInfantryConsumesProjectiles"), name, use, remain), MessageColorType.White);
                    }
                    break;
                }
            case MarqueeType.S0_UavOverSpeed:
                {
                    // Shares the throttling pattern of OnHitNotify: after a tip, further same-team
                    // over-speed notices are dropped for five seconds.
                    if (Utility.BelongSameTeam(int.Parse(parms[0]), data.rdata.robotID) && uav_overspeed_timer > TipFixTime)
                    {
                        uav_overspeed_timer = 0;
                        AppendMessage(LanguageManager.GetString("Message_AirSupportOvershoot"), MessageColorType.Red);
                    }
                    break;
                }
            case MarqueeType.S0_GuardChassisPowerOff:
                {
                    int _robotId = int.Parse(parms[0]);
                    int isPowerOff = int.Parse(parms[1]);

                    if (Utility.BelongSameTeam(_robotId, data.rdata.robotID))
                    {
                        // The second field reads 0 for powered off; any other value is shown as
                        // powered up.
                        if (isPowerOff == 0)
                        {
                            AppendMessage(LanguageManager.GetString("Message_GuardChassisPoweredOff"), MessageColorType.Red);
                        }
                        else
                        {
                            AppendMessage(LanguageManager.GetString("Message_GuardChassisPoweredUp"), MessageColorType.Green);
                        }
                    }
                    break;
                }
            case MarqueeType.S0_LostVirtualShield:
                {
                    int _team = int.Parse(parms[0]);
                    if (_team == (int)TeamType.Blue)
                        MessageCenter.ShowMiddleBlue(LanguageManager.GetString("Message_BlueBaseVirtualShieldLifted"));
                    else if (_team == (int)TeamType.Red)
                        MessageCenter.ShowMiddleRed(LanguageManager.GetString("Message_RedBaseVirtualShieldLifted"));
                    break;
                }
            case MarqueeType.S0_WarningCount:
                {
                    int robotId = int.Parse(parms[0]);
                    int count = int.Parse(parms[1]);
                    if (robotId != data.rdata.robotID)
                        break;
                    if (count == 2)
                    {
                        AppendMessage(LanguageManager.GetString("Message_2YellowCardsInfo"), MessageColorType.Red);
                    }
                    else if (count == 3)
                    {
                        AppendMessage(LanguageManager.GetString("Message_3YellowCardsInfo"), MessageColorType.Red);
                    }
                    break;
                }
            case MarqueeType.S0_GainEx:
                {
                    int _robotId = int.Parse(parms[0]);
                    float experience = float.Parse(parms[1]);
                    if (_robotId == data.rdata.robotID)
                        AppendMessage(string.Format(LanguageManager.GetString("Message_GainExByAttOutpost"), experience), MessageColorType.Green);
                    break;
                }
            case MarqueeType.S0_OutPostStop:
                {
                    int robotid = int.Parse(parms[0]);
                    // The first field is compared with team values even though it is read into a
                    // variable named robotid.
                    if (robotid == (int)TeamType.Blue)
                        MessageCenter.ShowMiddleBlue(LanguageManager.GetString("Message_BlueOutpostStop"));
                    else if (robotid == (int)TeamType.Red)
                        MessageCenter.ShowMiddleRed(LanguageManager.GetString("Message_RedOutpostStop"));
                    break;
                }
            case MarqueeType.S0_ClientExchangeItemResult:
                {
                    int robotid = int.Parse(parms[0]);
                    int item = int.Parse(parms[1]);
                    int result = int.Parse(parms[2]);
                    // The result event is sent for every exchange, whatever the team or result, so
                    // other listeners see failures and enemy exchanges as well.
                    ExchangeResultNotifyEvent resultEvent = new ExchangeResultNotifyEvent();
                    resultEvent.robotid = robotid;
                    resultEvent.exchangeItem = item;
                    resultEvent.result = result;
                    notifier.SendEvent(resultEvent);

                    // Only successful exchanges by the client's own team produce text. The robot
                    // number is the id modulo 100, so 103 shows as 3.
                    if (Utility.GetTeamByRobotId(robotid) == data.ClientTeamID && result == (int)TipsResult.Suceessful)
                    {
                        if (item == (int)ClientExchangeItemEnum.RemoteHeal)
                        {
                            AppendMessage(string.Format(LanguageManager.GetString("Message_RemoteExchange60hpEffective"), (robotid % 100)), MessageColorType.Green);
                            break;
                        }
                        else if (item == (int)ClientExchangeItemEnum.SmallBulletPackage)
                        {
                            AppendMessage(string.Format(LanguageManager.GetString("Message_RemoteExchange17mmEffective"), (robotid % 100)), MessageColorType.Green);
                            break;
                        }
                        else if (item == (int)ClientExchangeItemEnum.BigBulletPackage)
                        {
                            AppendMessage(string.Format(LanguageManager.GetString("Message_RemoteExchange42mmEffective"), (robotid % 100)), MessageColorType.Green);
                            break;
                        }
                    }
                    break;
                }
            case MarqueeType.S0_OccupyControlZoneNotify:
                {
                    // The three control-zone notices are ignored unless
                    // controlZoneInfo.isEffective is exactly 1.
                    if (data.controlZoneInfo.isEffective != 1)
                        break;
                    int _team = int.Parse(parms[0]);
                    if (_team == (int)TeamType.Blue)
                        MessageCenter.ShowMiddleBlue(LanguageManager.GetString("Message_BlueOccupyControlZone"));
                    else if (_team == (int)TeamType.Red)
                        MessageCenter.ShowMiddleRed(LanguageManager.GetString("Message_RedOccupyControlZone"));
                    break;
                }
            case MarqueeType.S0_LoseControlZoneNotify:
                {
                    if (data.controlZoneInfo.isEffective != 1)
                        break;
                    int _team = int.Parse(parms[0]);
                    // The parameter names the team losing the zone, and the banner shown is the
                    // other team's text and colour.
                    if (_team == (int)TeamType.Blue)
                        MessageCenter.ShowMiddleRed(LanguageManager.GetString("Message_RedOutpostResume"));
                    else if (_team == (int)TeamType.Red)
                        MessageCenter.ShowMiddleBlue(LanguageManager.GetString("Message_BlueOutpostResume"));
                    break;
                }
            case MarqueeType.S0_EnterControlZoneNotify:
                {
                    if (data.controlZoneInfo.isEffective != 1)
                        break;
                    int _team = int.Parse(parms[0]);
                    if (_team == data.ClientTeamID)
                        AppendMessage(LanguageManager.GetString("Message_EnterControlZone"), MessageColorType.Green);
                    else
                        AppendMessage(LanguageManager.GetString("Message_EnemyEnterControlZone"), MessageColorType.Red);
                    break;
                }
            case MarqueeType.S0_RuneShareExpNotify:
                {
                    int robotid = int.Parse(parms[0]);
                    float exp = float.Parse(parms[1]);
                    if (robotid == data.rdata.robotID)
                        AppendMessage(string.Format(LanguageManager.GetString("Message_AcquireDamageExperienceOfSmallEnergy"), exp), MessageColorType.Green);
                    break;
                }
            case MarqueeType.S0_BaseArmorExpandedNotify:
                {
                    int team = int.Parse(parms[0]);
                    // The sound plays only for the client's own team, while a banner is shown for
                    // either team.
                    if (team == data.ClientTeamID)
                        AudioManager.GetInstance().PlayByName("6-2基地变形", false);
                    if (team == (int)TeamType.Red)
                        MessageCenter.ShowMiddleRed(LanguageManager.GetString("Message_RedBaseArmorExpanded"));
                    if (team == (int)TeamType.Blue)
                        MessageCenter.ShowMiddleBlue(LanguageManager.GetString("Message_BlueBaseArmorExpanded"));
                    break;
                }
            case MarqueeType.S0_RobotOverBulletNotify:
                {
                    int robotid = int.Parse(parms[0]);
                    if (robotid == data.rdata.robotID)
                        AppendMessage(LanguageManager.GetString("Message_OverBulletNotify"), MessageColorType.Red);
                    break;
                }
        }
    }

    /// <summary>
    /// Any login status change restarts the poll counter and clears the list. Only the success text
    /// resets the shooter and armour flags; the other module flags keep their values.
    /// </summary>
    void OnLoginStatus(UILoginStatusEvent ev)
    {
        updateTimeSpan = 0;
        ClearMessage();
        if (ev.msg == "登录成功")
        {
            ShooterModuleFlag = 7;
            ArmorModuleFlag = 15;
        }

    }

    /// <summary>
    /// A blood pack for the client's team is reported in green, and one for any other team in red.
    /// </summary>
    void OnAddBloodPack(RecvProtoEvent ev)
    {
        if (((S2C_中心增益点_Notify_添加血包)ev.proto).teamid == data.ClientTeamID)
            AppendMessage(LanguageManager.GetString("Message_WeGainsTwoHP"), MessageColorType.Green);
        else
            AppendMessage(LanguageManager.GetString("Message_EnemyGainsTwoHP"), MessageColorType.Red);
    }

    void OnCenterPointActivated(RecvProtoEvent ev)
    {
        // Only the switch to state 1 is announced; other states show nothing.
        if (((S2C_中心增益点_Notify_状态切换)ev.proto).state == 1)
        {
            AppendMessage(LanguageManager.GetString("Message_CentralBuffPointsActivate"), MessageColorType.White);
        }
    }

    /// <summary>
    /// Builds "team + robot kind" text. The team is red by default, or blue when GetTeamID gives 1.
    /// robotsData must hold an entry for this id, and robot types not matched below keep the
    /// standard name.
    /// </summary>
    string GetDeathMessage(int robotid)
    {
        string team = LanguageManager.GetString("Message_Red");
        if (GetTeamID(robotid) == 1)
            team = LanguageManager.GetString("Message_Blue");
        string name = LanguageManager.GetString("Robot_Standard");
        if (data.robotsData[robotid].robotType == (int)RobotType.Hero)
            name = LanguageManager.GetString("Robot_Hero");
        else if (data.robotsData[robotid].robotType == (int)RobotType.PatrolArmor)
            name = LanguageManager.GetString("Message_RobotGuard");
        else if (data.robotsData[robotid].robotType == (int)RobotType.Infantry)
            name = LanguageManager.GetString("Robot_Engineer");
        else if (data.robotsData[robotid].robotType == (int)RobotType.Outpost)
            name = LanguageManager.GetString("Robot_Outpost");
        else if (data.robotsData[robotid].robotType == (int)RobotType.AirUaV)
            name = LanguageManager.GetString("Message_RobotAir");

        return string.Format(LanguageManager.GetString("Message_RobotDestroyed"), team, name);
    }

    /// <summary>
    /// Polls the module status and compares each module with its flag bit. A module seen online
    /// while its bit is clear sets the bit and shows a green line; a module seen offline while its
    /// bit is set clears the bit and shows a red line. Anything else is unchanged, so each change
    /// is reported once.
    /// </summary>
    void GetOffModule()
    {
        updateTimeSpan = 0;
        string tip;
        bool isonline;
        bool check;

        // The loop runs over strikeNum entries; the flag has a bit for each of the ten armours.
        for (int i = 0; i < data.rdata.robotModule.strikeNum; ++i)
        {
            // check is true when bit i is clear, meaning this armour was last recorded as offline.
            check = ((ArmorModuleFlag & (1 << i)) == 0);
            isonline = data.rdata.robotModule.strike[i];
            if (isonline && check)
            {
                ArmorModuleFlag |= (ushort)(1 << i);
                tip = string.Format(LanguageManager.GetString("Message_RobotArmorOnline"), i);
                AppendMessage(tip, MessageColorType.Green);
            }
            else if (!isonline && !check)
            {
                Debuger.Log(DebugLogEnum.GAMESERVICE, "模块" + i + "离线前：" + ArmorModuleFlag);
                // Subtracting the bit is the same as clearing it here, because this branch runs
                // only when the bit is set. Example: 15 with armour 2 going offline becomes 11.
                ArmorModuleFlag -= (ushort)(1 << i);
                Debuger.Log(DebugLogEnum.GAMESERVICE, "模块" + i + "离线后：" + ArmorModuleFlag);
                tip = string.Format(LanguageManager.GetString("Message_RobotArmorOffline"), i);
                AppendMessage(tip, MessageColorType.Red);
            }
        }
        // Heroes track the big shooter in bit 1 and the optional extra shooter in bit 0. Other
        // robots use bit 0 for the first small shooter and bit 2 for the second. The number shown
        // in the message is the pos argument, not the bit.
        if (data.rdata.robotType == (int)RobotType.Hero)
        {
            check = ((ShooterModuleFlag & (1 << 1)) == 0);
            isonline = data.rdata.robotModule.bigShooterDetect;
            ProcessShooterModule(isonline, check, 1, 1);
            if (data.rdata.robotModule.hasExShooter)
            {
                check = ((ShooterModuleFlag & (1)) == 0);
                isonline = data.rdata.robotModule.smallShooterDetect[0];
                ProcessShooterModule(isonline, check, 2, 0);
            }
        }
        else
        {
            // The second small shooter is checked only when exactly two are reported.
            if (data.rdata.robotModule.smallShooterDetectNum >= 1)
            {
                check = ((ShooterModuleFlag & 1) == 0);
                isonline = data.rdata.robotModule.smallShooterDetect[0];
                ProcessShooterModule(isonline, check, 1, 0);
            }
            if (data.rdata.robotModule.smallShooterDetectNum == 2)
            {
                check = ((ShooterModuleFlag & (1 << 2)) == 0);
                isonline = data.rdata.robotModule.smallShooterDetect[1];
                ProcessShooterModule(isonline, check, 2, 2);

            }
        }

        // Each single-instance module is checked only when its count is exactly 1.
        ProcessModuleOffline(ref UwbModuleFlag, data.rdata.robotModule.uwb, "UWB", data.rdata.robotModule.uwbNum);
        ProcessModuleOffline(ref CapModuleFlag, data.rdata.robotModule.cap, LanguageManager.GetString("Module_CAP"), data.rdata.robotModule.capNum);
        ProcessModuleOffline(ref CameraModuleFlag, data.rdata.robotModule.camera, LanguageManager.GetString("Module_VTM"), data.rdata.robotModule.cameraNum);
        // The power module is always checked, because its count is passed as the constant 1.
        ProcessModuleOffline(ref PMModuleFlag, data.rdata.robotModule.powerModule, LanguageManager.GetString("Message_PowerModule"), 1);
        // The first element of rfid and blood is read here even when the count is not 1, so those
        // arrays must not be empty.
        ProcessModuleOffline(ref RFIDModuleFlag, data.rdata.robotModule.rfid[0], "RFID", data.rdata.robotModule.rfidNum);
        ProcessModuleOffline(ref LightModuleFlag, data.rdata.robotModule.blood[0], LanguageManager.GetString("Module_LightInd"), data.rdata.robotModule.bloodNum);

    }

    /// <summary>
    /// Applies one shooter transition. role is the bit index in ShooterModuleFlag, and pos is the
    /// slot number shown to the player. check must mean "bit is clear", as the callers compute it.
    /// </summary>
    void ProcessShooterModule(bool isonline, bool check, int pos, int role)
    {
        string tip;
        if (isonline && check) //上线
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人射速模块" + pos + "上线前：" + ShooterModuleFlag);
            ShooterModuleFlag |= (byte)(1 << role);
            Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人射速模块" + pos + "上线后：" + ShooterModuleFlag);
            tip = string.Format(LanguageManager.GetString("Message_ShooterModuleOnline"), pos);
            AppendMessage(tip, MessageColorType.Green);
        }
        else if (!isonline && !check)//离线
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人射速模块" + pos + "离线前：" + ShooterModuleFlag);
            // The bit is known to be set in this branch, so subtracting it clears that bit alone.
            ShooterModuleFlag -= (byte)(1 << role);
            Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人射速模块" + pos + "离线后：" + ShooterModuleFlag);
            tip = string.Format(LanguageManager.GetString("Message_ShooterModuleOffline"), pos);
            AppendMessage(tip, MessageColorType.Red);
        }
    }

    /// <summary>
    /// Single-bit tracking for UWB, like ProcessModuleOffline, with its own messages and debug
    /// logs; it acts only when uwbNum is 1.
    /// </summary>
    void ProcessUWBModule()
    {
        if (data.rdata.robotModule.uwbNum == 1)
        {
            string tip;
            bool check = ((UwbModuleFlag & 1) == 0);
            if (check && data.rdata.robotModule.uwb)
            {
                Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人UWB模块上线前：" + UwbModuleFlag);
                UwbModuleFlag = 1;
                Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人UWB模块上线后：" + UwbModuleFlag);
                tip = LanguageManager.GetString("Message_UWBOnline");
                AppendMessage(tip, MessageColorType.Green);
            }
            else if (!check && !data.rdata.robotModule.uwb)
            {
                Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人UWB模块离线前：" + UwbModuleFlag);
                UwbModuleFlag = 0;
                Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人UWB模块离线后：" + UwbModuleFlag);
                tip = LanguageManager.GetString("Message_UWBOffline");
                AppendMessage(tip, MessageColorType.Red);
            }
        }

    }

    /// <summary>
    /// Same transition logic for the capacitor module, checked without any count condition.
    /// </summary>
    void ProcessCAPModule()
    {
        string tip;
        bool check = ((CapModuleFlag & 1) == 0);
        if (check && data.rdata.robotModule.cap)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人CAP模块上线前：" + CapModuleFlag);
            CapModuleFlag = 1;
            Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人CAP模块上线后：" + CapModuleFlag);
            tip = LanguageManager.GetString("Message_CAPOnline");
            AppendMessage(tip, MessageColorType.Green);
        }
        else if (!check && !data.rdata.robotModule.cap)
        {
            Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人CAP模块离线前：" + CapModuleFlag);
            CapModuleFlag = 0;
            Debuger.Log(DebugLogEnum.GAMESERVICE, "机器人CAP模块离线后：" + CapModuleFlag);
            tip = LanguageManager.GetString("Message_CAPOffline");
            AppendMessage(tip, MessageColorType.Red);
        }
    }

    /// <summary>
    /// Shared single-module tracker. The flag is passed by ref so the caller's field is updated.
    /// When num is not 1 the flag is neither read nor changed.
    /// </summary>
    void ProcessModuleOffline(ref byte flag, bool isonline, string name, int num)
    {
        if (num == 1)
        {
            string tip;
            // Only bit 0 is read, and the flag is then overwritten with exactly 1 or 0.
            bool check = ((flag & 1) == 0);
            if (check && isonline)
            {
                flag = 1;
                tip = string.Format(LanguageManager.GetString("Message_AirSupportOnline"), name);
                AppendMessage(tip, MessageColorType.Green);
            }
            else if (!check && !isonline)
            {
                flag = 0;
                tip = string.Format(LanguageManager.GetString("Message_RobotModuleOffline"), name);
                AppendMessage(tip, MessageColorType.Red);
            }
        }
    }
    /// <summary>
    /// notifier is created in Start, so it is still null if the object is destroyed before Start
    /// runs; hence the null check.
    /// </summary>
    void OnDestroy()
    {
        if (notifier != null)
            notifier.Clear();
    }
}
