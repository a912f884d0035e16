/*
 * Drives the performance settings panel, where three dropdowns choose a chassis mode and the modes
 * for the first and second shooter of a hero or infantry robot. Server state comes in through
 * notifier events registered in Start and is stored on ClientDataManager. SetPerformance then
 * redraws every dropdown from that state: during battle a chosen mode is locked, and otherwise all
 * modes are listed. User picks go back through the onValueChanged listeners, which map the option
 * index to a mode string and send a Base64-encoded request. Update polls login state, robot type
 * and connection state every frame to grey out the panel or redraw it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;

/// <summary>
/// The Dropdown and Text fields are assigned in the Inspector. Only DisableDropDown checks for a
/// null dropdown; every other method uses them directly.
/// </summary>
public class SettingPanel_Performance : MonoBehaviour
{
    /// <summary>
    /// Dispatches server messages to the handlers below. It is created in Start and cleared in
    /// OnDestroy.
    /// </summary>
    private INotifier notifier;
    /// <summary>
    /// Shared client state that stays null until Start. OnEnable, InitDropDown and SetPerformance
    /// test it to skip work before initialisation.
    /// </summary>
    private ClientDataManager m_data;
    /// <summary>
    /// Set to true in Start before the first Update, so the panel begins in its enabled look and
    /// Update greys it out on the first frame if needed.
    /// </summary>
    private bool m_active;
    public Dropdown Chassis;
	public Dropdown Shoot1;
    public Dropdown Shoot2;
    public Text ChassisText;
    public Text Shoot1Text;
    public Text Shoot2Text;

    /// <summary>
    /// Caption colour for unavailable controls, 88/255 ≈ 0.345 on each channel. White is used for
    /// selectable and locked dropdowns alike.
    /// </summary>
    private  Color  gray;
    private  Color  white;

    /// <summary>
    /// The last robot connection state that Update saw. Comparing it with robotStatus.connState
    /// lets Update redraw once per change instead of every frame.
    /// </summary>
    private bool isrobotlogin;
    private bool  hasstarted;
    void Start()
    {
        hasstarted = true;
        m_data = ClientDataManager.Instance;
        m_active = true;
        gray= new Color(88.0f / 255.0f, 88.0f / 255.0f, 88.0f / 255.0f);
        white = new Color(1.0f, 1.0f, 1.0f);
        // Listeners are attached before any sync. SetPerformance writes values with
        // SetValueWithoutNotify so that a server sync does not call these handlers and send a
        // request back.
        Chassis.onValueChanged.AddListener(OnChangeChassis);
        Shoot1.onValueChanged.AddListener(OnChangeShoot1);
        Shoot2.onValueChanged.AddListener(OnChangeShoot2);
        isrobotlogin = false;

        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.S2C_性能体系_Ack_设置底盘类型, OnSyncPerformance2021Ack);
        notifier.AddEvent(ProtoDef.S2C_性能体系_Notify_数据, OnPerformanceSync);
        notifier.AddEvent(ProtoDef.LoginClientAck, OnLoginResult);
        // Progress changes switch SetPerformance between the locked in-battle layout and the
        // selectable pre-battle layout.
        notifier.AddEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);
        // InitDropDown fills the chassis options first. SetPerformance then replaces them once
        // stored data and login allow it, and otherwise this default list stays.
        InitDropDown();
        SetPerformance();
    }


    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so m_data is still null then and the
    /// method returns. On later re-activation it rebuilds the lists and resyncs from stored state.
    /// </summary>
    void OnEnable()
    {
        if (m_data == null) return;
        InitDropDown();
        SetPerformance();
    }

    private void OnCurGameProgress(RecvProtoEvent ev)
    {
        // The progress is stored before the redraw because SetPerformance reads GameProgressStatus
        // to choose its layout.
        CurrentProgress data = (CurrentProgress)ev.proto;
        m_data.GameProgressStatus = data.curProgress;
        if (data.curProgress == (int)GameProgressEnum.GameBattling)
        { 
            SetPerformance();
        }
        else 
        {
			SetPerformance();
		}
    }

    private void OnLoginResult(RecvProtoEvent ev)
    {
        // Only logs the reply. Login changes reach the panel through Update polling LoginStatus.
        Debuger.Log(DebugLogEnum.GAMESERVICE, "收到登录回包");
        ClientLoginAck data = (ClientLoginAck)ev.proto;
        int result = data.result;
    }

    /// <summary>
    /// A hero gets the first three chassis modes and any other robot gets all five. The order must
    /// match the index mapping in OnChangeChassis and the indexes SetPerformance selects.
    /// </summary>
    void InitDropDown()
    {
        if (m_data == null) return;
        if (m_data.rdata.robotType == (int)RobotTypeEnum.ROBOTTYPE_HERO)
        {
            Chassis.ClearOptions();
            Chassis.AddOptions(new List<Dropdown.OptionData> {
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_DefaultSetting")),
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_HPPriority")),
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_PowerPriority"))
            });
        }
        else
        {
            Chassis.ClearOptions();
            Chassis.AddOptions(new List<Dropdown.OptionData> {
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_DefaultSetting")),
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_HPPriority")),
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_PowerPriority")),
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_BalancedChassis")),
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_AutomaticChassis")),
            });
        }
    }

    /// <summary>
    /// If there is no client data, no performance payload, no login, or the robot is neither hero
    /// nor infantry, the dropdowns are left untouched. Entries are read by position: data[0] is the
    /// chassis, data[1] the first shooter and data[2] the second shooter, the last only when the
    /// robot has an extra shooter.
    /// </summary>
    void SetPerformance()
    {
		if (m_data == null) return;
		if (m_data.rdata.performance.data == null) return; 
        if (m_data.LoginStatus != (int)LoginStatusEnum.LoginOK) return;
        if (m_data.rdata.robotType != (int)RobotTypeEnum.ROBOTTYPE_HERO && m_data.rdata.robotType != (int)RobotTypeEnum.ROBOTTYPE_INFANTRY) return;

        // In battle, a non-default mode is shown as a single locked option, so index 0 is that
        // option. Only the default mode leaves the full list selectable.
        if (m_data.GameProgressStatus == (int)GameProgressEnum.GameBattling)
        {
            // Decodes the stored Base64 mode string. A string that matches no case leaves the
            // chassis dropdown in whatever state it had.
            string chassisMode = UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型);
            switch (chassisMode)

            {
                case("初始设置"):
                    EnableDropDownChassis(Chassis);
                    Chassis.SetValueWithoutNotify(0);
                    break;
                case ("血量优先"):
                    LockDropDownChassis(Chassis, LanguageManager.GetString("SettingPanel_HPPriority"));
                    Chassis.SetValueWithoutNotify(0);
                    break;
                case ("功率优先"):
                    LockDropDownChassis(Chassis, LanguageManager.GetString("SettingPanel_PowerPriority"));
                    Chassis.SetValueWithoutNotify(0);
                    break; 
                case ("平衡底盘"):
                    LockDropDownChassis(Chassis, LanguageManager.GetString("SettingPanel_BalancedChassis"));
                    Chassis.SetValueWithoutNotify(0);
                    break;
                case ("自动底盘"):
                    LockDropDownChassis(Chassis, LanguageManager.GetString("SettingPanel_AutomaticChassis"));
                    Chassis.SetValueWithoutNotify(0);
                    break;
            }

            // The first shooter follows the same rule. For a hero, EnableDropDownShoot offers only
            // three options here.
            string shoot1Mode = UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型);
            switch (shoot1Mode)
            {
                case ("初始设置"):
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(0);
                    break;
                case ("爆发优先"):
                    LockDropDownShoot(Shoot1, LanguageManager.GetString("SettingPanel_OutBreakPriority"));
                    Shoot1.SetValueWithoutNotify(0);
                    break;
                case ("弹速优先"):
                    LockDropDownShoot(Shoot1, LanguageManager.GetString("SettingPanel_BulletSpeedPriority"));
                    Shoot1.SetValueWithoutNotify(0);
                    break;
                case ("冷却优先"):
                    LockDropDownShoot(Shoot1, LanguageManager.GetString("SettingPanel_CoolingSpeedPriority"));
                    Shoot1.SetValueWithoutNotify(0);
                    break;
                case ("自动模式"):
                    LockDropDownShoot(Shoot1, LanguageManager.GetString("SettingPanel_AutomaticMode"));
                    Shoot1.SetValueWithoutNotify(0);
                    break;
            }

            //对英雄机器人设置property
            if (m_data.rdata.robotModule.hasExShooter)
            {
                string shoot2Mode = UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型);
                switch (shoot2Mode)

                {
                    case ("初始设置"):
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(0);
                        break;
                    case ("爆发优先"):
                        LockDropDownShoot(Shoot2, LanguageManager.GetString("SettingPanel_OutBreakPriority"));
                        Shoot2.SetValueWithoutNotify(0);
                        break;
                    case ("弹速优先"):
                        LockDropDownShoot(Shoot2, LanguageManager.GetString("SettingPanel_BulletSpeedPriority"));
                        Shoot2.SetValueWithoutNotify(0);
                        break;
                    case ("冷却优先"):
                        LockDropDownShoot(Shoot2, LanguageManager.GetString("SettingPanel_CoolingSpeedPriority"));
                        Shoot2.SetValueWithoutNotify(0);
                        break;
                    case ("自动模式"):
                        LockDropDownShoot(Shoot2, LanguageManager.GetString("SettingPanel_AutomaticMode"));
                        Shoot2.SetValueWithoutNotify(0);
                        break;
                }
            }
            else
            {
                DisableDropDown(Shoot2);
            }


        }

        //没开始比赛 英雄和步兵的chassis发射机构1可以发送，不能加锁

        else 
        {
            // Before battle every known mode stays selectable, and the case gives the option
            // index. For example, the mode that matches SettingPanel_BalancedChassis selects index
            // 3, the fourth entry of the five-option list.
            string chassisMode = UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[0].性能类型);
            switch (chassisMode)

            {
                case ("初始设置"):
                    EnableDropDownChassis(Chassis);
                    Chassis.SetValueWithoutNotify(0);
                break;
                case ("血量优先"):
                    EnableDropDownChassis(Chassis);
                    Chassis.SetValueWithoutNotify(1);
                break;
                case ("功率优先"):
                    EnableDropDownChassis(Chassis);
                    Chassis.SetValueWithoutNotify(2);
                break;
                case ("平衡底盘"):
                    EnableDropDownChassis(Chassis);
                    Chassis.SetValueWithoutNotify(3);
                break;
                case ("自动底盘"):
                    EnableDropDownChassis(Chassis);
                    Chassis.SetValueWithoutNotify(4);
                break;
            }

            // Shooter indexes follow the order in EnableDropDownShoot: default 0, OutBreakPriority
            // 1, BulletSpeedPriority 2, CoolingSpeedPriority 3, AutomaticMode 4.
            string shoot1Mode = UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[1].性能类型);
            switch (shoot1Mode)

            {
                case ("初始设置"):
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(0);
                break;
                case ("爆发优先"):
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(1);
                break;
                case ("弹速优先"):
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(2);
                break;
                case ("冷却优先"):
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(3);
                break;
                case ("自动模式"):
                    EnableDropDownShoot(Shoot1);
                    Shoot1.SetValueWithoutNotify(4);
                break;            }

            //对英雄机器人设置property
            if (m_data.rdata.robotModule.hasExShooter)
            {
                // data[2] is read only for robots with the extra shooter, as in the battle branch.
                string shoot2Mode = UserIDConvertor.GetGB2312FromBase64(m_data.rdata.performance.data[2].性能类型);
                switch (shoot2Mode)

                {
                    case ("初始设置"):
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(0);
                        break;
                    case ("爆发优先"):
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(1);
                        break;
                    case ("弹速优先"):
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(2);
                        break;
                    case ("冷却优先"):
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(3);
                        break;
                    case ("自动模式"):
                        EnableDropDownShoot(Shoot2);
                        Shoot2.SetValueWithoutNotify(4);
                        break;
                }
            }
            else 
            {
                DisableDropDown(Shoot2);
            }
        }
    }


    /// <summary>
    /// Maps the chosen index to the same mode strings that SetPerformance decodes. Robots other
    /// than hero and infantry are rejected with a log.
    /// </summary>
    void OnChangeShoot1(int index)
    {

        if (m_data.rdata.robotType != (int)RobotTypeEnum.ROBOTTYPE_INFANTRY && m_data.rdata.robotType != (int)RobotTypeEnum.ROBOTTYPE_HERO)
        {
            Debuger.LogFormat(DebugLogEnum.GAMESERVICE, "该机器人类型无法设置枪口 机器人类型{0}", m_data.rdata.robotType);
            return;
        }

        // Any index outside 0–4 keeps this value, so the default mode is sent.
        string mode = "初始设置";
        switch (index)
        {
            case 0:
                mode = "初始设置";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构1设置]  初始设置");
                break;
            case 1:
                mode = "爆发优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构1设置]  爆发优先");
                break;
            case 2:
                mode = "弹速优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构1设置]  弹速优先");
                break;
            case 3:
                mode = "冷却优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构1设置]  冷却优先");
                break;
            case 4:
                mode = "自动模式";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构1设置]  自动步兵");
                break;
        }

        C2S_性能体系_Req_设置性能类型 data = new C2S_性能体系_Req_设置性能类型();
        data.clientid = m_data.rdata.robotID;
        // The mode is Base64-encoded here, the counterpart of the decode in SetPerformance.
        data.性能类型 = UserIDConvertor.GetBase64FromStr(mode);

        // The first shooter's target type is 42mm on a hero and 17mm on infantry.
        if (m_data.rdata.robotType == (int)RobotTypeEnum.ROBOTTYPE_HERO)
        {
            data.目标类型 = UserIDConvertor.GetBase64FromStr("42mm");
        }
		else
		{
			data.目标类型 = UserIDConvertor.GetBase64FromStr("17mm");
		}
		// 是否设置副武器 is 0 here and 1 in OnChangeShoot2. Apart from the target type, this is what
		// tells the two shooter requests apart.
		data.是否设置副武器 = 0;
        // The panel does not update its own state after sending. It redraws only when
        // OnPerformanceSync receives the server's data, so the dropdown keeps the user's pick
        // until then.
        UINetManager.Instance.SendProto(ProtoDef.C2S_性能体系_Req_设置底盘类型, ProtoManager.StructToBytes(data));
    }


    /// <summary>
    /// Handles the second shooter. Unlike the first shooter, there is no hero branch for the target
    /// type: it is always 17mm.
    /// </summary>
    void OnChangeShoot2(int index)
    {

        if (m_data.rdata.robotType != (int)RobotTypeEnum.ROBOTTYPE_INFANTRY && m_data.rdata.robotType != (int)RobotTypeEnum.ROBOTTYPE_HERO)
        {
            Debuger.LogFormat(DebugLogEnum.GAMESERVICE, "该机器人类型无法设置枪口 机器人类型{0}", m_data.rdata.robotType);
            return;
        }

        string mode = "初始设置";
        switch (index)
        {
            case 0:
                mode = "初始设置";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构2设置]  初始设置");
                break;
            case 1:
                mode = "爆发优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构2设置]  爆发优先");
                break;
            case 2:
                mode = "弹速优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构2设置]  弹速优先");
                break;
            case 3:
                mode = "冷却优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构2设置]  冷却优先");
                break;
            case 4:
                mode = "自动模式";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[发射机构2设置]  自动步兵");
                break;
        }

        // Same message type and id as the first-shooter request; only the target type and 是否设置副武器
        // differ.
        C2S_性能体系_Req_设置性能类型 data = new C2S_性能体系_Req_设置性能类型();
        data.clientid = m_data.rdata.robotID;
        data.目标类型 = UserIDConvertor.GetBase64FromStr("17mm");
        data.性能类型 = UserIDConvertor.GetBase64FromStr(mode);
        data.是否设置副武器 = 1;
        UINetManager.Instance.SendProto(ProtoDef.C2S_性能体系_Req_设置底盘类型, ProtoManager.StructToBytes(data));
    }

    /// <summary>
    /// Chassis requests use the robot kind as the target type instead of a calibre, and 是否设置副武器 is
    /// not assigned.
    /// </summary>
    void OnChangeChassis(int index)
    {
        if (m_data.rdata.robotType != (int)RobotTypeEnum.ROBOTTYPE_INFANTRY && m_data.rdata.robotType != (int)RobotTypeEnum.ROBOTTYPE_HERO)
        {
            Debuger.LogFormat(DebugLogEnum.GAMESERVICE, "该机器人类型无法设置底盘 机器人类型{0}", m_data.rdata.robotType);
            return;
        }
        string mode = "初始设置";
        // Indexes 3 and 4 exist only in the five-option list, so from the lists built by
        // InitDropDown and EnableDropDownChassis a hero can send at most index 2.
        switch (index)
        {
            case 0:
                mode = "初始设置";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[底盘设置]  初始设置");
                break;
            case 1:
                mode = "血量优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[底盘设置]  血量优先");
                break;
            case 2:
                mode = "功率优先";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[底盘设置]  功率优先");
                break;
            case 3:
                mode = "平衡底盘";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[底盘设置]  平衡底盘");
                break;
            case 4:
                mode = "自动底盘";
                Debuger.Log(DebugLogEnum.GAMESERVICE, "[底盘设置]  自动底盘");
                break;
        }

        C2S_性能体系_Req_设置性能类型 data = new C2S_性能体系_Req_设置性能类型();
        data.clientid = m_data.rdata.robotID;
        data.性能类型 = UserIDConvertor.GetBase64FromStr(mode);

		// The hero branch and the infantry branch each encode their own fixed target-type string.
		if (m_data.rdata.robotType == (int)RobotTypeEnum.ROBOTTYPE_HERO)
		{
			data.目标类型 = UserIDConvertor.GetBase64FromStr("英雄");
		}
		else
		{
			data.目标类型 = UserIDConvertor.GetBase64FromStr("步兵");
		}
		UINetManager.Instance.SendProto(ProtoDef.C2S_性能体系_Req_设置底盘类型, ProtoManager.StructToBytes(data));
    }

    /// <summary>
    /// Polled every frame. m_active makes sure the grey-out or re-enable only happens on a change
    /// of login state, not every frame. Re-enabling restores interactable and text colour, then
    /// SetPerformance rebuilds the option lists from the stored server state.
    /// </summary>
    private void Update()
    {
        // Hero and infantry follow login state. Any other robot is greyed out once and stays that
        // way while its type is unchanged.
        if (m_data.rdata.robotType == (int)RobotTypeEnum.ROBOTTYPE_HERO || m_data.rdata.robotType == (int)RobotTypeEnum.ROBOTTYPE_INFANTRY)
        {
            if (m_active && m_data.LoginStatus != (int)LoginStatusEnum.LoginOK)
            {
                m_active = false;
                ChassisText.color = gray;
                Shoot1Text.color = gray;
                Shoot2Text.color = gray;
                DisableDropDown(Chassis);
                DisableDropDown(Shoot1);
                DisableDropDown(Shoot2);
            }
            if (!m_active && m_data.LoginStatus == (int)LoginStatusEnum.LoginOK)
            {
                m_active = true;
                ChassisText.color = white;
                Shoot1Text.color = white;
                Shoot2Text.color = white;
                // interactable is set directly here. SetPerformance then replaces the options only
                // if its own guards pass.
                Chassis.interactable = true;
                Shoot1.interactable = true;
                Shoot2.interactable = true;
                SetPerformance();
            }
		}
        else
        {
            if (m_active )
            {
                m_active = false;
                ChassisText.color = gray;
                Shoot1Text.color = gray;
                Shoot2Text.color = gray;
                DisableDropDown(Chassis);
                DisableDropDown(Shoot1);
                DisableDropDown(Shoot2);

            }

        }

        // Redraws only when the connection turns true. Losing the connection only updates the
        // stored flag.
        if (isrobotlogin!=m_data.rdata.robotStatus.connState)
        { 
            isrobotlogin = m_data.rdata.robotStatus.connState;
            if (isrobotlogin) 
            { 
                SetPerformance();

            }
        
        }

    }

    private void OnSyncPerformance2021Ack(RecvProtoEvent ev)
    {
        // The cast payload is not used beyond logging. The dropdowns are redrawn when
        // OnPerformanceSync delivers the data.
        S2C_性能体系_Ack_设置性能类型 data = (S2C_性能体系_Ack_设置性能类型)ev.proto;


        Debuger.Log(DebugLogEnum.GAMESERVICE, "性能设置成功");

    }

    /// <summary>
    /// Ignores payloads with client id 0 and those for other robots. Otherwise it stores the
    /// payload and redraws.
    /// </summary>
    private void OnPerformanceSync(RecvProtoEvent ev)
    {
        S2C_性能体系_Notify_数据 data = (S2C_性能体系_Notify_数据)ev.proto;
        int clientID = data.clientid;
        if (clientID == 0) return;
        if (clientID != m_data.rdata.robotID) return;

        // The payload is stored in robotsData under its client id. SetPerformance then reads
        // m_data.rdata.performance, not this local variable.
        m_data.robotsData[clientID].performance = data;

        SetPerformance();
    }

    /// <summary>
    /// Shows one localized "cannot be set" option with a grey caption and blocks input. It is the
    /// only helper here that returns early on a null dropdown.
    /// </summary>
    public void DisableDropDown(Dropdown dp)
    {
        if (dp == null) return;
        dp.ClearOptions();
        dp.AddOptions(new List<Dropdown.OptionData> {
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_CannotBeSet")),
            });
        dp.captionText.color = gray;
        dp.interactable = false;
    }

    /// <summary>
    /// Rebuilds the full chassis list for the current robot type with a white caption and
    /// re-enables input. Callers set the selected index afterwards.
    /// </summary>
    public void EnableDropDownChassis(Dropdown dp)
    {
        dp.ClearOptions();

        if (m_data.rdata.robotType == (int)RobotTypeEnum.ROBOTTYPE_HERO)
        {
            dp.AddOptions(new List<Dropdown.OptionData> {
                    new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_DefaultSetting")),
                    new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_HPPriority")),
                    new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_PowerPriority"))
                });
        }
        else
        {
            dp.AddOptions(new List<Dropdown.OptionData> {
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_DefaultSetting")),
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_HPPriority")),
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_PowerPriority")),
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_BalancedChassis")),
                new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_AutomaticChassis"))
            });
        }
        dp.captionText.color = white;
        dp.interactable = true;
    }

    /// <summary>
    /// Locks by replacing the list with one option carrying the current mode's label, so index 0
    /// always shows it. The white caption keeps it readable, unlike the grey of DisableDropDown.
    /// </summary>
    public void LockDropDownChassis(Dropdown dp, string status)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "锁定底盘设置");
        dp.ClearOptions();
        dp.AddOptions(new List<Dropdown.OptionData> {
                new Dropdown.OptionData(status)
            });
        dp.captionText.color = white;
        dp.interactable = false;
    }

    /// <summary>
    /// Chooses the list by GameObject name: a hero's dropdown named Shoot1Op gets three modes, and
    /// every other case gets five. Renaming that object changes which list a hero sees.
    /// </summary>
    public void EnableDropDownShoot(Dropdown dp)
    {
        dp.ClearOptions();

		if (m_data.rdata.robotType == (int)RobotTypeEnum.ROBOTTYPE_HERO && dp.name == "Shoot1Op")
		{
            dp.ClearOptions();
            dp.AddOptions(new List<Dropdown.OptionData> {
                    new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_DefaultSetting")),
                    new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_OutBreakPriority")),
                    new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_BulletSpeedPriority"))
                });
        }
        else
		{
            dp.ClearOptions();
            dp.AddOptions(new List<Dropdown.OptionData> {
                    new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_DefaultSetting")),
                    new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_OutBreakPriority")),
                    new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_BulletSpeedPriority")),
                    new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_CoolingSpeedPriority")),
                    new Dropdown.OptionData(LanguageManager.GetString("SettingPanel_AutomaticMode"))
                });
        }
		dp.captionText.color = white;
        dp.interactable = true;
    }

    /// <summary>
    /// Same single-option lock as LockDropDownChassis, logged separately for shooters.
    /// </summary>
    public void LockDropDownShoot(Dropdown dp, string status)
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "锁定枪口设置");
        dp.ClearOptions();
        dp.AddOptions(new List<Dropdown.OptionData> {
                new Dropdown.OptionData(status)
            });
        dp.captionText.color = white;
        dp.interactable = false;
    }

    /// <summary>
    /// Clears the notifier made in Start. The null check covers a panel destroyed before Start ran.
    /// </summary>
    void OnDestroy()
    {
        if (notifier != null)
        {
            notifier.Clear();
        }
    }

}
