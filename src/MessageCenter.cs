/*
 * Shows two kinds of on-screen messages: short colored pop lines that stack in a grid, and
 * centered banners that are queued and shown one at a time. Static Show and ShowMiddle calls reach
 * the single live instance stored in Start. Pops are created at once; banners go into a queue that
 * Update drains only when no banner is on screen and the game stage has not changed. Robot death
 * notifications become banner entries and may add base-invincibility and wiped-out banners behind
 * them. CreateMsgInfo picks the prefab, texts and sounds for each entry when it is dequeued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageCenter : MonoBehaviour {
    /// <summary>
    /// Set in Start. The static methods use it and do nothing while it is null, which under Unity's
    /// equality also covers a destroyed instance.
    /// </summary>
    private static MessageCenter self;

    public Color colorYellow;

    public Color colorRed;

    public Color colorGreen;

    public Color colorMid;

    public GameObject pop;

    public GameObject middle;

    public GameObject singleRobot;

    public GameObject doubleRobot;

    /// <summary>
    /// Game stage seen on the last frame; banners are shown only while this matches
    /// data.GameProgressStatus.
    /// </summary>
    private int progress;

    private Notifier notifier;

    public Transform middlePos;

    public GridLayoutGroup popGrid;

    /// <summary>
    /// Pops still tracked for the five-item cap; some entries may already have been destroyed by
    /// their four-second timer.
    /// </summary>
    private Queue<GameObject> popQue;

    private Queue<MidMessageInfo> middleQue;

    /// <summary>
    /// The banner currently on screen. It compares equal to null once its object is destroyed,
    /// which is what lets Update show the next one.
    /// </summary>
    private GameObject middleMsgShowing;

    private ClientDataManager data;

    void Start() {
        self = this;
        progress = 0;

        data = ClientDataManager.Instance;

        popQue = new Queue<GameObject>();
        middleQue = new Queue<MidMessageInfo>();

        // The handler enqueues into middleQue, so the queues are created before it is registered.
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.RobotDeathNotify, OnRobotDeathNotify);
    }

    void Update() {
        // Shows at most one banner per frame, and only while none is showing. The stage check
        // keeps a banner from appearing on the frame the stage changes.
        if (middleMsgShowing == null && middleQue.Count > 0 && progress == data.GameProgressStatus) {
            CreateMsgInfo(middleQue.Dequeue());
        }

        // On a stage change, banners still waiting from the old stage are dropped rather than
        // shown later.
        if (progress != data.GameProgressStatus) {
            progress = data.GameProgressStatus;
            middleQue.Clear();
        }
    }

    public static void Show(string message) {
        if (self == null) {
            return;
        }
        self.ShowPop(message, self.colorMid);
    }

    /// <summary>
    /// Formats with string.Format first, so a bad placeholder or too few arguments throws
    /// FormatException here.
    /// </summary>
    public static void Show(string message, params object[] para) {
        Show(string.Format(message, para));
    }

    public static void ShowRedPop(string message) {
        if (self == null) {
            return;
        }
        self.ShowPop(message, self.colorRed);
    }

    public static void ShowRedPop(string message, params object[] para) {
        ShowRedPop(string.Format(message, para));
    }

    public static void ShowYellowPop(string message) {
        if (self == null) {
            return;
        }
        self.ShowPop(message, self.colorYellow);
    }

    public static void ShowYellowPop(string message, params object[] para) {
        ShowYellowPop(string.Format(message, para));
    }

    public static void ShowGreenPop(string message) {
        if (self == null) {
            return;
        }
        self.ShowPop(message, self.colorGreen);
    }

    public static void ShowGreenPop(string message, params object[] para) {
        ShowGreenPop(string.Format(message, para));
    }

    private void ShowPop(string message, Color color) {
        // Keeps at most five pops: with five tracked, the oldest is destroyed before the new one
        // is added. A burst of seven therefore leaves the last five.
        if (popQue.Count >= 5) {
            Destroy(popQue.Dequeue());
        }
        GameObject msgObj = Instantiate(pop, popGrid.transform, false);
        // Moving the pop to the first sibling puts the newest pop at the start of the grid's
        // layout order.
        msgObj.transform.SetAsFirstSibling();
        Text msgText = msgObj.GetComponent<Text>();
        msgText.text = message;
        msgText.color = color;
        popQue.Enqueue(msgObj);
        // Each pop also removes itself after four seconds, whether or not the cap was reached.
        Destroy(msgObj, 4);
    }

    /// <summary>
    /// Builds the on-screen item for one dequeued entry and plays its sounds. Plain banners use the
    /// middle prefab. Robot deaths use the single-robot prefab for death reason 10 and for killer
    /// IDs 0, 10, 110, 8, 108 or equal to the victim; any other killer gets the double-robot
    /// prefab.
    /// </summary>
    private void CreateMsgInfo(MidMessageInfo info) {
        // The match is by localized text, so any banner whose text equals the wiped-out string
        // plays this sound when shown. That includes the banner IsAce queues.
        if (info.message == LanguageManager.GetString("Message_WipedOut"))
        {
            AudioManager.GetInstance().PlayByName("ace", false);
        }
        if (!info.isRobotMessage) {
            middleMsgShowing = Instantiate(middle, middlePos, false);
            middleMsgShowing.GetComponentInChildren<Text>().text = info.message;
            middleMsgShowing.GetComponentInChildren<Image>().sprite = info.background;

            // ShowMiddleRed, ShowMiddleBlue and ShowMiddleGreen pass 1, 2 and 3, and
            // OnRobotDeathNotify uses 1 or 3. Any other value keeps the prefab's outline color.
            if(info.outlineColor == 1)
            {
                middleMsgShowing.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0.38039216f, 0.019607844f, 0.18039216f, 0.78431374f);
            }else if(info.outlineColor == 2)
            {
                middleMsgShowing.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0.03529412f, 0.27058825f, 0.4627451f, 0.78431374f);
            }else if(info.outlineColor == 3)
            {
                middleMsgShowing.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0f, 0.44705883f, 0.4392157f, 0.78431374f);
            }

        } else if(info.deathReason == 10) {//服务器杀
            // These cases only queue a plain banner and leave middleMsgShowing null, so nothing
            // appears now. The queued text is shown from Update on a later frame, after anything
            // already waiting.
            if (info.robotid_death == 8 || info.robotid_death == 108) //发射机构服务器杀
            {
                if (info.robotid_death == 8)
                {
                    ShowMiddleRed(LanguageManager.GetString("Message_RedLaunchServerKill"));
                }
                else
                {
                    ShowMiddleBlue(LanguageManager.GetString("Message_BlueLaunchServerKill"));
                }
            }
            else if (info.robotid_death == 9 || info.robotid_death == 109) //雷达杀
            {
                if (info.robotid_death == 9)
                {
                    ShowMiddleRed(LanguageManager.GetString("Message_RedRadarServerKill"));
                }
                else
                {
                    ShowMiddleBlue(LanguageManager.GetString("Message_BlueRadarServerKill"));
                }
            }
            else
            {
                // Server kills of other robots show the single item with the victim only; this
                // branch does not use the killer ID.
                middleMsgShowing = Instantiate(singleRobot, middlePos, false);
                MiddleRobotDeathItem deathItem = middleMsgShowing.GetComponent<MiddleRobotDeathItem>();

				if (info.outlineColor == 1)
				{
                    deathItem.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0.38039216f, 0.019607844f, 0.18039216f, 0.78431374f);
                }
                else if (info.outlineColor == 2)
                {
                    deathItem.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0.03529412f, 0.27058825f, 0.4627451f, 0.78431374f);
                }
                else if (info.outlineColor == 3)
                {
                    deathItem.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0f, 0.44705883f, 0.4392157f, 0.78431374f);
                }

                // The generic death sound plays for every server-killed robot shown here, before
                // any first-blood or team sound.
                AudioManager.GetInstance().PlayByName("4-机器人死亡", false);
                if (info.isFirstboold)
                {
                    deathItem.SetSingle(LanguageManager.GetString("Message_FirstBloodDeath"), info.robotid_death);
                    AudioManager.GetInstance().PlayByName("firstblood", false);
                }
                else
                {
                    deathItem.SetSingle(LanguageManager.GetString("Message_SentOff"), info.robotid_death);

                    // Team sounds are checked against the local robot in order: its own death,
                    // then the same team by GetTeamID, then any other team.
                    if (info.robotid_death == data.rdata.robotID)
                    {
                        AudioManager.GetInstance().PlayByName("bekilled", false);
                    }
                    else if (GetTeamID(info.robotid_death) == GetTeamID(data.rdata.robotID))
                    {
                        AudioManager.GetInstance().PlayByName("allybykilled", false);
                    }
                    else if (GetTeamID(info.robotid_death) != GetTeamID(data.rdata.robotID))
                    {
                        AudioManager.GetInstance().PlayByName("enemybykilled", false);
                    }
                }
            }
        } else if((info.robotid_killer == 10) || (info.robotid_killer == 110) || (info.robotid_killer == 0) || (info.robotid_killer == info.robotid_death) || (info.robotid_killer == 8 || info.robotid_killer == 108))
        {
            middleMsgShowing = Instantiate(singleRobot, middlePos, false);
            MiddleRobotDeathItem deathItem = middleMsgShowing.GetComponent<MiddleRobotDeathItem>();

            if (info.outlineColor == 1)
            {
                deathItem.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0.38039216f, 0.019607844f, 0.18039216f, 0.78431374f);
            }
            else if (info.outlineColor == 2)
            {
                deathItem.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0.03529412f, 0.27058825f, 0.4627451f, 0.78431374f);
            }
            else if (info.outlineColor == 3)
            {
                deathItem.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0f, 0.44705883f, 0.4392157f, 0.78431374f);
            }

            if (info.isFirstboold)
            {
                // In Individual_MODE a first blood sets no text on the item and plays no
                // first-blood sound; only the generic death sound below plays.
                if(data.gamemode != "Individual_MODE")
                {
                    deathItem.SetSingle(LanguageManager.GetString("Message_FirstBloodDeath"), info.robotid_death);
                    AudioManager.GetInstance().PlayByName("firstblood", false);
                }
                AudioManager.GetInstance().PlayByName("4-机器人死亡", false);
            }
            else
            {
                // Picks the text by death reason. Any reason not listed, such as 0 or 4, falls to
                // Message_Destroyed.
                switch (info.deathReason)
                {
                    case 8:
                        deathItem.SetSingle(LanguageManager.GetString("Message_ModuleOfflineDeath"), info.robotid_death);
                        break;
                    case 3:
                        deathItem.SetSingle(LanguageManager.GetString("Message_CollideDeath"), info.robotid_death);
                        break;
                    case 9:
                        deathItem.SetSingle(LanguageManager.GetString("Message_WifiOfflineDeath"), info.robotid_death);
                        break;
                    case 10:
                        if (info.robotid_death == 8 || info.robotid_death == 108)
                        {
                            deathItem.SetSingle(LanguageManager.GetString("Message_DartServerKillDeath"), info.robotid_death);
                        }
                        else
                        {
                            deathItem.SetSingle(LanguageManager.GetString("Message_ServerKillDeath"), info.robotid_death);
                        }
                        break;
                    case 5:
                        deathItem.SetSingle(LanguageManager.GetString("Message_OverPowerDeath"), info.robotid_death);
                        break;
                    case 6:
                        deathItem.SetSingle(LanguageManager.GetString("Message_OverSpeedDeath"), info.robotid_death);
                        break;
                    case 7:
                        deathItem.SetSingle(LanguageManager.GetString("Message_OverHeatDeath"), info.robotid_death);
                        break;
                    default:
                        //展示机器人死亡-----被摧毁的
                        deathItem.SetSingle(LanguageManager.GetString("Message_Destroyed"), info.robotid_death);
                        break;

                }

				AudioManager.GetInstance().PlayByName("4-机器人死亡", false);
                if (info.robotid_death == data.rdata.robotID)
                {
                    AudioManager.GetInstance().PlayByName("bekilled", false);
                }
                else if (GetTeamID(info.robotid_death) == GetTeamID(data.rdata.robotID))
                {
                    AudioManager.GetInstance().PlayByName("allybykilled", false);
                }
                else if (GetTeamID(info.robotid_death) != GetTeamID(data.rdata.robotID))
                {
                    AudioManager.GetInstance().PlayByName("enemybykilled", false);
                }
            }


        }
        else {
            // The double item shows both killer and victim. A first blood here plays the death and
            // first-blood sounds but no team sound.
            middleMsgShowing = Instantiate(doubleRobot, middlePos, false);
            MiddleRobotDeathItem deathItem = middleMsgShowing.GetComponent<MiddleRobotDeathItem>();

            if (info.outlineColor == 1)
            {
                deathItem.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0.38039216f, 0.019607844f, 0.18039216f, 0.78431374f);
            }
            else if (info.outlineColor == 2)
            {
                deathItem.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0.03529412f, 0.27058825f, 0.4627451f, 0.78431374f);
            }
            else if (info.outlineColor == 3)
            {
                deathItem.GetComponentInChildren<Text>().GetComponent<Outline>().effectColor = new Color(0f, 0.44705883f, 0.4392157f, 0.78431374f);
            }

            if (info.isFirstboold) {
                deathItem.SetDouble(LanguageManager.GetString("Message_FirstBlood"), info.robotid_killer, info.robotid_death);
                AudioManager.GetInstance().PlayByName("4-机器人死亡", false);
                AudioManager.GetInstance().PlayByName("firstblood", false);
            } else {
                // Kill counts 2 to 5 play only their streak sound. Any other count, including 1 or
                // 6, falls to the plain destroy text with the death and team sounds.
                if (info.kill_count == 3)
                {
                    AudioManager.GetInstance().PlayByName("triplekill", false);
                    deathItem.SetDouble(LanguageManager.GetString("Message_TripleKill"), info.robotid_killer, info.robotid_death);
                }
                else if (info.kill_count == 2)
                {
                    AudioManager.GetInstance().PlayByName("doublekill", false);
                    deathItem.SetDouble(LanguageManager.GetString("Message_DoubleKill"), info.robotid_killer, info.robotid_death);
                }
                else if (info.kill_count == 4)
                {
                    AudioManager.GetInstance().PlayByName("quandrakill", false);
                    deathItem.SetDouble(LanguageManager.GetString("Message_QuadraKill"), info.robotid_killer, info.robotid_death);
                }
                else if (info.kill_count == 5)
                {
                    AudioManager.GetInstance().PlayByName("pentakill", false);
                    deathItem.SetDouble(LanguageManager.GetString("Message_PentaKill"), info.robotid_killer, info.robotid_death);
                }
                else
                {//展示机器人死亡-----摧毁

                    deathItem.SetDouble(LanguageManager.GetString("Message_Destroy"), info.robotid_killer, info.robotid_death);
                    AudioManager.GetInstance().PlayByName("4-机器人死亡", false);
                    if (info.robotid_death == data.rdata.robotID)
                    {
                        AudioManager.GetInstance().PlayByName("bekilled", false);
                    }
                    else if (GetTeamID(info.robotid_death) == GetTeamID(data.rdata.robotID))
                    {
                        AudioManager.GetInstance().PlayByName("allybykilled", false);
                    }
                    else if (GetTeamID(info.robotid_death) != GetTeamID(data.rdata.robotID))
                    {
                        AudioManager.GetInstance().PlayByName("enemybykilled", false);
                    }

                }
            }

        }
    }

    /// <summary>
    /// Maps IDs 1–11 to 0 and 101–111 to 1. Every other ID, including 0, also yields 0 and so
    /// counts as the first range's team.
    /// </summary>
    private int GetTeamID(int robotid)
    {
        if(robotid >= 1 && robotid <= 11)
        {
            return 0;
        }else if(robotid >= 101 && robotid <= 111)
        {
            return 1;
        }
        return 0;
    }

    //蓝色
    public static void ShowMiddle(string msg) {
        if (self == null) {
            return;
        }
        // Uses the same sprite and outline value as ShowMiddleBlue.
        self.ShowMiddle(msg, SpriteManager.Get("message_blue"), 2);
    }

    //蓝色
    public static void ShowMiddleBlue(string msg) {
        if (self == null) {
            return;
        }
        self.ShowMiddle(msg, SpriteManager.Get("message_blue"), 2);
    }

    //红色
    public static void ShowMiddleRed(string msg) {
        if (self == null) {
            return;
        }
        self.ShowMiddle(msg, SpriteManager.Get("message_red"), 1);
    }

    //绿色
    public static void ShowMiddleGreen(string msg) {
        if (self == null) {
            return;
        }
        self.ShowMiddle(msg, SpriteManager.Get("message_green"), 3);
    }

    /// <summary>
    /// Only queues the banner. It appears from Update once nothing else is showing and the stage is
    /// unchanged, so it is lost if the stage changes first.
    /// </summary>
    private void ShowMiddle(string msg, Sprite bg, int outlineColor) {
        MidMessageInfo info = new MidMessageInfo();
        info.isRobotMessage = false;
        info.message = msg;
        info.background = bg;
        info.outlineColor = outlineColor;
        middleQue.Enqueue(info);
    }

    /// <summary>
    /// Turns a death notification into a queued banner entry, but only while the stage is Gaming;
    /// deaths of 10 and 110 are dropped. The outline value is 1 when the dead robot is on the
    /// client's team and 3 otherwise. The death banner is queued before any base or wiped-out
    /// banner, so those show after it.
    /// </summary>
    private void OnRobotDeathNotify(RecvProtoEvent ev) {
        if (ClientDataManager.Instance.GameProgressStatus != (byte)GameProgressStatus.Gaming) {
            return;
        }
        RobotDeathNotify deathInfo = (RobotDeathNotify)ev.proto;
        if(deathInfo.robotid_death == 10 || deathInfo.robotid_death == 110)
        {
            return;
        }
        MidMessageInfo info = new MidMessageInfo();
        info.isRobotMessage = true;
        info.robotid_death = deathInfo.robotid_death;
        info.robotid_killer = deathInfo.robotid_killer;
        // Only a bFirstBlood of exactly 1 counts as first blood.
        info.isFirstboold = deathInfo.bFirstBlood == 1;
        info.deathReason = deathInfo.deathReason;
        info.kill_count = deathInfo.kill_count;
        if (Utility.GetTeamByRobotId(deathInfo.robotid_death) == data.ClientTeamID)
        {
            info.outlineColor = 1;
        }
        else
        {
            info.outlineColor = 3;
        }
        middleQue.Enqueue(info);
        CheckInvincibleAndShiled(info.robotid_death);
        // Deaths of 6, 106, 9, 109, 8, 108, 11 and 111 skip the wiped-out check. All other deaths
        // run it, and its return value is not used.
        if (deathInfo.robotid_death == 6 || deathInfo.robotid_death == 106)
        {
            return;
        }
        if (deathInfo.robotid_death == 9 || deathInfo.robotid_death == 109)
        {
            return;
        }
        //如果是打击机器人死亡
        if (deathInfo.robotid_death == 8 || deathInfo.robotid_death == 108)
        {
            return;
        }
        if (deathInfo.robotid_death == 11 || deathInfo.robotid_death == 111)
        {
            return;
        }
        IsAce(deathInfo.robotid_death);
    }

    /// <summary>
    /// Only deaths of 11 and 111 queue a banner. If robot 7 (or 107) is still above 0 HP, the
    /// banner uses the remove-invincibility text; otherwise it uses the invincible text.
    /// </summary>
    private void CheckInvincibleAndShiled(int robotid_death)
    {
        if (robotid_death == 11)
        {
            if (data.robotsData[7].curHP > 0)
            {
                ShowMiddleRed(LanguageManager.GetString("Message_RedBaseRemoveInvincibility"));
            }
            else
            {
                ShowMiddleRed(LanguageManager.GetString("Message_RedBaseInvincible"));
            }
        }
        else if (robotid_death == 111)
        {
            if (data.robotsData[107].curHP > 0)
            {
                ShowMiddleBlue(LanguageManager.GetString("Message_BlueBaseRemoveInvincibility"));
            }
            else
            {
                ShowMiddleBlue(LanguageManager.GetString("Message_BlueBaseInvincible"));
            }
        }
    }

    private bool IsOurTeamFirstBlood(int robotid) {
		if (robotid >= 1 && robotid <= 11 && data.ClientTeamID == 1) {
			return true;
		} else if (robotid >= 101 && robotid <= 111 && data.ClientTeamID == 0) {
			return true;
		} 
        return false;
	}

    /// <summary>
    /// Sums current HP over robots 1–7 (or 101–107) that are connected, leaving out the dead robot
    /// and 6 (or 106); a sum of 0 queues the wiped-out banner. Example: robots 1, 2 and 3 are
    /// connected, 1 dies, and 2 and 3 are at 0 HP, so the sum is 0. A team whose other robots are
    /// all disconnected also sums to 0.
    /// </summary>
    private bool IsAce(int deadRobotId) {
        int total = 0;
        bool isAce = false;
        // A team other than 0 or 1 returns false without any check.
        if (Utility.GetTeamByRobotId(deadRobotId) == 0) {
            for (int i = 1; i <= 7; i++) {
                if (i != deadRobotId && i != 6 && data.robotsData[i].robotStatus.connState) {
                    total += data.robotsData[i].curHP;
                }
            }
            if (total == 0) {
                ShowMiddleRed(LanguageManager.GetString("Message_WipedOut"));
                isAce = true;
            }

        } else if(Utility.GetTeamByRobotId(deadRobotId) == 1){
            for (int i = 101; i <= 107; i++) {
                if (i != deadRobotId && i != 106 && data.robotsData[i].robotStatus.connState) {
                    total += data.robotsData[i].curHP;
                }
            }
            if (total == 0) {
                ShowMiddleBlue(LanguageManager.GetString("Message_WipedOut"));
                isAce = true;
            }
        }
        return isAce;
    }

}

/// <summary>
/// Queue entry for one banner. Plain banners fill message, background and outlineColor; robot
/// deaths fill the IDs, first-blood flag, reason, kill count and outlineColor.
/// </summary>
public class MidMessageInfo {
    public string message;
    public Sprite background;
    public bool isRobotMessage;
    public byte robotid_death;
    public byte robotid_killer;
    public bool isServerKill;
    public bool isFirstboold;
    public int kill_count;
    public int outlineColor;

    public int deathReason;
}
