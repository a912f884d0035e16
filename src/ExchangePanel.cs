/*
 * Runs the exchange-station control panel as a state machine. ExchangePanel holds the current
 * ExchangeBaseStatus object; each subclass's constructor picks one of four sub-panels and fills
 * its labels, and its DoUpdate reads keys and sends GM orders through Utility.SendGMOrder. Each
 * frame, Update first lets the current state handle input. It then forces Init when the login, the
 * robot connection or the station is down, switches to GoAwayTip on IrState 1, and finally maps
 * the server state onto a panel state in CheckExchageStation. MineralExchangeNotify moves a
 * pending exchange into Success, InvalidMinner or NoMinner, and each of these falls back to
 * Aborting after about two seconds.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ExchangePanel : MonoBehaviour {

    [HideInInspector]
    public ClientDataManager m_data;
    int cur_state = 0;
    ExchangeBaseStatus cur_status;
    /// <summary>
    /// Status code of the state replaced by the most recent SetStatus(Type) call; only
    /// BackToLastStatus reads it.
    /// </summary>
    int last_status=0;
    /// <summary>
    /// Sub-panels chosen by SetPanel index 1–4: p1 holds the Init prompt, p2 the stop confirmation,
    /// p3 the two-line prompts, and p4 the progress and result messages.
    /// </summary>
    public GameObject p1;
    public GameObject p2;
    public GameObject p3;
    public GameObject p4;
    public Text p1_label;
    public Text p3_label1;
    public Text p3_label2;
    public Text p4_label;
    public Text p4_label2;

    /// <summary>
    /// Init sets this background to h_able when pressing H can start an exchange and to h_unable
    /// otherwise.
    /// </summary>
    public Image H_bg;
    public Sprite h_unable;
    public Sprite h_able;

    INotifier notifier;
    #region Unity Method

    [HideInInspector]
    public int value;
    private void Start() {
        this.m_data = ClientDataManager.Instance;

        // The notifier is created on ThreadPool.MainLoop, and OnDestroy removes both handlers
        // registered here.
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(ProtoDef.MineralExchangeNotify, OnMineralExchangeNotify);
        notifier.AddEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);
        // cur_status gets its first value here, before Update reads cur_status.status.
        SetStatus(typeof(ExchangeStatusInit));
    }

    private void OnCurGameProgress(RecvProtoEvent ev) {
        // Any progress acknowledgement resets the panel to Init, whatever state it is in.
        SetStatus(typeof(ExchangeStatusInit));
    }

    private void OnMineralExchangeNotify(RecvProtoEvent ev) {
        MineralExchangeNotify proto = ev.proto as MineralExchangeNotify;
        // Notifications for the other team's station are ignored.
        if (proto.teamId != m_data.ClientTeamID) {
            return;
        }
        //移动矿
        if (proto.mineralType == 1 || proto.mineralType == 2) {
            // Only an exchange waiting for a result (Checking or ConfirmExchange) reacts; in any
            // other state a type 1 or 2 report is dropped. value is stored before SetStatus
            // because the Success constructor reads it at once.
            if (cur_status.status == ExchangeState.Checking || cur_status.status == ExchangeState.ConfirmExchange) {
                value = proto.value;
                SetStatus(typeof(ExchangeStatusSuccess));
            }
        }
        else if (proto.mineralType == 0) {//错误矿
            if (cur_status.status == ExchangeState.Checking || cur_status.status == ExchangeState.ConfirmExchange) {
                SetStatus(typeof(ExchangeStatusInvalidMinner));
            }
            else {
                // Outside a pending exchange the error still reaches the player, as a red battle
                // message instead of a panel change.
                BattleMessage.Instance.AppendMessage(LanguageManager.GetString("Exchange_OreInvalid"), BattleMessage.MessageColorType.Red);
            }
        }
        else if (proto.mineralType == 255) {//检查不到矿
            // Same rule as for type 0: a panel change during a pending exchange, a battle message
            // otherwise.
            if (cur_status.status == ExchangeState.Checking || cur_status.status == ExchangeState.ConfirmExchange) {
                SetStatus(typeof(ExchangeStatusNoMinner));
            }
            else {
                BattleMessage.Instance.AppendMessage(LanguageManager.GetString("Exchange_NoOreDetected"), BattleMessage.MessageColorType.Red);

            }
        }
    }
    private void Update() {
        // The current state handles input first, so any transition it makes is what the checks
        // below see.
        if (cur_status != null) {
            cur_status.DoUpdate();
        }

        
        // If the login, the robot connection or the station is down, force Init, whose DoUpdate
        // shows the disabled background and the cause, and skip the remaining checks for this
        // frame.
        if (m_data.LoginStatus != (int)LoginState.ESTABLISHED || !m_data.rdata.robotStatus.connState
            || m_data.exchange_pro_data[m_data.ClientTeamID].is_online == 0) {
            if (cur_status.status != ExchangeState.Init) {
                SetStatus(typeof(ExchangeStatusInit));
            }
            return;
        }


        // Runs every frame while IrState is 1, so any other state, ConfirmStop included, is
        // replaced by GoAwayTip on the next frame; only ConfirmExchange is exempt. The GoAwayTip
        // guard in CheckExchageStation then keeps the server mapping from overriding the tip.
        if (m_data.exchange_pro_data[m_data.ClientTeamID].IrState == 1 && cur_status.status!=ExchangeState.ConfirmExchange) {
            SetStatus(typeof(ExchangeStatusGoAwayTip));
        }

        CheckExchageStation();
        
    }

    private void CheckExchageStation() {
        // The stop prompt waits for Y or N and is never overridden by the server state.
        if (cur_status.status == ExchangeState.ConfirmStop) {
            return;
        }
        // Result states keep their message until their own two-second timeout or a T press; the
        // server state is not applied over them.
        if (cur_status.status == ExchangeState.Success || 
            cur_status.status == ExchangeState.InvalidMinner || 
            cur_status.status == ExchangeState.NoMinner) {
            return;
        }
        if (cur_status.status == ExchangeState.GoAwayTip && m_data.exchange_pro_data[m_data.ClientTeamID].IrState == 1) {
            return;
        }
        if (m_data.exchange_pro_data[m_data.ClientTeamID].state == ExchangeStatusFromServer.Init) {
            // NotOnRFID survives a server Init, so the force-start prompt shown after H stays up
            // while the server is still in Init. Every other state returns to Init.
            if (cur_status.status != ExchangeState.Init && cur_status.status != ExchangeState.NotOnRFID) {
                SetStatus(typeof(ExchangeStatusInit));
            }
        }
        else if (m_data.exchange_pro_data[m_data.ClientTeamID].state == ExchangeStatusFromServer.Move) {
            if (cur_status.status != ExchangeState.Running) {
                SetStatus(typeof(ExchangeStatusRunning));
            }
        }
        else if (m_data.exchange_pro_data[m_data.ClientTeamID].state == ExchangeStatusFromServer.DROP) {
            if (cur_status.status != ExchangeState.ConfirmExchange) {
                SetStatus(typeof(ExchangeStatusConfirmExchange));
            }
        }
        else if (m_data.exchange_pro_data[m_data.ClientTeamID].state == ExchangeStatusFromServer.Clear) {
            if (cur_status.status != ExchangeState.Checking) {
                SetStatus(typeof(ExchangeStatusChecking));
            }
        }
        else if (m_data.exchange_pro_data[m_data.ClientTeamID].state == ExchangeStatusFromServer.Finish) {
            if (cur_status.status != ExchangeState.Init) {
                SetStatus(typeof(ExchangeStatusInit));
            }
        }


    }
    private void OnDestroy() {
        // Guard for an object destroyed before Start created the notifier.
        if (notifier == null) {
            return;
        }

        notifier.RemoveEvent(ProtoDef.MineralExchangeNotify, OnMineralExchangeNotify);
        notifier.RemoveEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);

        notifier = null;
    }
    #endregion
    #region Status Command
    /// <summary>
    /// The new state's constructor receives this panel and switches sub-panel and labels at once,
    /// so the change is visible in the same frame. The type needs a constructor taking an
    /// ExchangePanel, otherwise Activator.CreateInstance throws. The as cast leaves cur_status null
    /// for a type not derived from ExchangeBaseStatus.
    /// </summary>
    public void SetStatus(Type type) {
        if (cur_status != null) {
            last_status = cur_status.status;
        }
        cur_status = null;
        cur_status = Activator.CreateInstance(type, new object[] { this }) as ExchangeBaseStatus;
    }
    public int GetExchangeRobotID() {
        // Team ID 0 gives 13 and any other team gives 113; the result is the first argument of
        // every exchange GM order.
        if (m_data.ClientTeamID == 0) {
            return 13;
        }
        return 113;
    }
    /// <summary>
    /// Maps an ExchangeState code to its state class. Unlike SetStatus(Type), this overload leaves
    /// last_status unchanged, and a code outside 1–11 keeps the current state. arryParas is not
    /// read.
    /// </summary>
    public void SetStatus(int status, params object[] arryParas) {
        switch (status) {
            case 1:
                cur_status = Activator.CreateInstance(typeof(ExchangeStatusInit), new object[] { this }) as ExchangeBaseStatus;
                break;
            case 2:
                cur_status = Activator.CreateInstance(typeof(ExchangeStatusNotOnRFID), new object[] { this }) as ExchangeBaseStatus;
                break;
            case 3:
                cur_status = Activator.CreateInstance(typeof(ExchangeStatusConfirmStop), new object[] { this }) as ExchangeBaseStatus;
                break;
            case 4:
                cur_status = Activator.CreateInstance(typeof(ExchangeStatusGoAwayTip), new object[] { this }) as ExchangeBaseStatus;
                break;
            case 5:
                cur_status = Activator.CreateInstance(typeof(ExchangeStatusConfirmExchange), new object[] { this }) as ExchangeBaseStatus;
                break;
            case 6:
                cur_status = Activator.CreateInstance(typeof(ExchangeStatusChecking), new object[] { this }) as ExchangeBaseStatus;
                break;
            case 7:
                cur_status = Activator.CreateInstance(typeof(ExchangeStatusSuccess), new object[] { this }) as ExchangeBaseStatus;
                break;
            case 8:
                cur_status = Activator.CreateInstance(typeof(ExchangeStatusInvalidMinner), new object[] { this }) as ExchangeBaseStatus;
                break;
            case 9:
                cur_status = Activator.CreateInstance(typeof(ExchangeStatusNoMinner), new object[] { this }) as ExchangeBaseStatus;
                break;
            case 10:
                cur_status = Activator.CreateInstance(typeof(ExchangeStatusRunning), new object[] { this }) as ExchangeBaseStatus;
                break;
            case 11:
                cur_status = Activator.CreateInstance(typeof(ExchangeStatusAborting), new object[] { this }) as ExchangeBaseStatus;
                break;
        }
    }
    /// <summary>
    /// Shows exactly one of the four sub-panels for index 1–4; any other index leaves all four as
    /// they are.
    /// </summary>
    public void SetPanel(int index) {
        if (index == 1) {
            SetPanelActive(p1, true);
            SetPanelActive(p2, false);
            SetPanelActive(p3, false);
            SetPanelActive(p4, false);

        }
        else if (index == 2) {
            SetPanelActive(p1, false);
            SetPanelActive(p2, true);
            SetPanelActive(p3, false);
            SetPanelActive(p4, false);
        }
        else if (index == 3) {
            SetPanelActive(p1, false);
            SetPanelActive(p2, false);
            SetPanelActive(p3, true);
            SetPanelActive(p4, false);
        }
        else if (index == 4) {
            SetPanelActive(p1, false);
            SetPanelActive(p2, false);
            SetPanelActive(p3, false);
            SetPanelActive(p4, true);
        }

    }
    /// <summary>
    /// Calls SetActive only when activeSelf differs from the wanted value.
    /// </summary>
    public void SetPanelActive(GameObject panel, bool active) {
        if (active) {
            if (!panel.activeSelf) {
                panel.SetActive(true);
            }
        }
        else {
            if (panel.activeSelf) {
                panel.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Called by the stop prompt's N key. Example: in Running, T opens ConfirmStop with last_status
    /// 10, and N rebuilds Running. A result state is not rebuilt, because that would restart its
    /// timeout and, for InvalidMinner and NoMinner, append the battle message again; Aborting is
    /// shown instead.
    /// </summary>
    public void BackToLastStatus() {
        if (last_status == ExchangeState.Success ||
            last_status == ExchangeState.NoMinner ||
            last_status == ExchangeState.InvalidMinner) {
            SetStatus(ExchangeState.Aborting);
        }
        else {
            SetStatus(last_status);
        }
    }
    #endregion
}

public class ExchangeStatusInit : ExchangeBaseStatus {

    public ExchangeStatusInit(ExchangePanel _parent) : base(_parent) {
        this.parent = _parent;
        this.status = ExchangeState.Init;
        parent.SetPanel(1);
    }

    public override void DoUpdate() {
        // The checks run in order and the first one that fails names the reason, so a logged-out
        // client is reported before a disconnected, dead or offline robot. H only works once every
        // check passes.
        if (parent.m_data.LoginStatus != (int)LoginState.ESTABLISHED) {
            parent.p1_label.text = LanguageManager.GetString(key: "Exchange_ClientLogOut");
            parent.H_bg.sprite=parent.h_unable;
            return;
        }
        if (!parent.m_data.rdata.robotStatus.connState) {
            parent.p1_label.text = LanguageManager.GetString(key: "Exchange_SapperLogOut");
            parent.H_bg.sprite = parent.h_unable;
            return;
        }
        if (parent.m_data.rdata.curHP == 0) {
            parent.p1_label.text= LanguageManager.GetString(key: "Exchange_SapperDead");
            parent.H_bg.sprite = parent.h_unable;
            return;
        }
        // Offline station: no text, only the disabled background.
        if (parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].is_online == 0) {
            parent.p1_label.text = "";
            parent.H_bg.sprite = parent.h_unable;
            return;
        }
        // The server is still finishing the previous exchange, so H is not accepted yet.
        if (this.parent.m_data.exchange_pro_data[this.parent.m_data.ClientTeamID].state == ExchangeStatusFromServer.Finish) {
            parent.p1_label.text = LanguageManager.GetString(key: "Exchange_WaitExchangeFinish");
            parent.H_bg.sprite = parent.h_unable;
            return;
        }
        parent.p1_label.text = LanguageManager.GetString(key: "Exchange_PressHStart");
        parent.H_bg.sprite = parent.h_able;
        if(Input.GetKeyDown(KeyCode.H)) {

            // Sends Start. If IrState reads 0, the panel asks whether to force the start;
            // otherwise it stays in Init until CheckExchageStation follows a server state change.
            Utility.SendGMOrder("-exchangeproaction {0} {1}", parent.GetExchangeRobotID(), ExchangeCommand.Start);
            if (parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].IrState == 0) {
                parent.SetStatus(typeof(ExchangeStatusNotOnRFID));
            }
        }
    }
}

public class ExchangeStatusNotOnRFID : ExchangeBaseStatus {
    public ExchangeStatusNotOnRFID(ExchangePanel _parent) : base(_parent) {
        this.parent = _parent;
        this.status = ExchangeState.NotOnRFID;
        parent.SetPanel(3);
        parent.p3_label1.text =LanguageManager.GetString(key: "Exchange_NotAtExchangePointPressY");
        parent.p3_label2.color = Color.white;
        parent.p3_label2.text= LanguageManager.GetString(key: "Exchange_ForceStart");
    }

    public override void DoUpdate() {
        if(Input.GetKeyDown(KeyCode.Y)) {
            // Y sends Force but keeps this state; the move to Running comes from
            // CheckExchageStation once the server reports Move.
            Utility.SendGMOrder("-exchangeproaction {0} {1}", parent.GetExchangeRobotID(), ExchangeCommand.Force);
        }
        if(Input.GetKeyDown(KeyCode.T)) {
            // last_status becomes NotOnRFID here, so N at the stop prompt returns to this prompt.
            parent.SetStatus(typeof(ExchangeStatusConfirmStop));
        }
    }
}

public class ExchangeStatusConfirmStop :ExchangeBaseStatus {
    public ExchangeStatusConfirmStop(ExchangePanel _parent) : base(_parent) {
        this.parent = _parent;
        this.status = ExchangeState.ConfirmStop;
        parent.SetPanel(2);
    }

    public override void DoUpdate() {
        if (Input.GetKeyDown(KeyCode.Y)) {
            // Finish is sent before Aborting is shown. Aborting does nothing by itself, so the
            // panel leaves it only when CheckExchageStation sees a server state such as Init or
            // Move.
            Utility.SendGMOrder("-exchangeproaction {0} {1}", parent.GetExchangeRobotID(), ExchangeCommand.Finish);
            parent.SetStatus(typeof(ExchangeStatusAborting));
        }
        if (Input.GetKeyDown(KeyCode.N)) {
            parent.BackToLastStatus();
        }
    }
}

public class ExchangeStatusGoAwayTip : ExchangeBaseStatus {
    public ExchangeStatusGoAwayTip(ExchangePanel _parent) : base(_parent) {
        this.parent = _parent;
        this.status = ExchangeState.GoAwayTip;
        parent.SetPanel(4);
        parent.p4_label.color = Color.red;
        parent.p4_label.text = LanguageManager.GetString(key: "Exchange_PleaseLeaveExchangeStation");
        parent.p4_label2.text = LanguageManager.GetString(key: "Exchange_CanNotExit");
    }

    public override void DoUpdate() {
        // T opens the stop prompt, but while IrState stays 1, Update puts this tip back on the
        // next frame.
        if (Input.GetKeyDown(KeyCode.T)) {
            parent.SetStatus(typeof(ExchangeStatusConfirmStop));
        }
    }
}
public class ExchangeStatusConfirmExchange :ExchangeBaseStatus {


    public ExchangeStatusConfirmExchange(ExchangePanel _parent) : base(_parent) {
        this.parent = _parent;
        this.status = ExchangeState.ConfirmExchange;
        parent.SetPanel(3);
        parent.p3_label1.text = LanguageManager.GetString(key: "Exchange_PressYExchange");
        parent.p3_label2.text = "";
    }

    public override void DoUpdate() {
        if (Input.GetKeyDown(KeyCode.Y)) {
            // Confirm is sent and Checking is shown at once, without waiting for the server's
            // Clear state; the result arrives by MineralExchangeNotify.
            Utility.SendGMOrder("-exchangeproaction {0} {1}", parent.GetExchangeRobotID(), ExchangeCommand.Confirm);
            parent.SetStatus(typeof(ExchangeStatusChecking));
        }

        if (Input.GetKeyDown(KeyCode.T)) {
            parent.SetStatus(typeof(ExchangeStatusConfirmStop));
        }

        // The hint is rewritten every frame from the latest data. An RFID state other than 1 is
        // reported first; otherwise the infrared warning shows only when both IR1 and IR2 are
        // nonzero, and a zero in either counts as ore detected. These writes still run after Y or
        // T switched state this frame, but they land on p3, which the new state has hidden.
        if (parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].mineral_rfid_state != 1) {
            parent.p3_label2.color = Color.red;
            parent.p3_label2.text= LanguageManager.GetString(key: "Exchange_NotRFID");
        }
        else if (parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].IR1 != 0 &&
            parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].IR2 != 0) {
            parent.p3_label2.color = Color.red;
            parent.p3_label2.text = LanguageManager.GetString(key: "Exchange_NotInfrared");
        }
        else {
            parent.p3_label2.color = Color.green;
            parent.p3_label2.text = LanguageManager.GetString(key: "Exchange_OreDetected");
        }
    }
}
public class ExchangeStatusChecking :ExchangeBaseStatus {

    public ExchangeStatusChecking(ExchangePanel _parent) : base(_parent) {
        this.parent = _parent;
        this.status = ExchangeState.Checking;
        parent.SetPanel(4);
        parent.p4_label.color = Color.white;
        parent.p4_label.text = LanguageManager.GetString(key: "Exchange_OreDetecting");
        parent.p4_label2.text= LanguageManager.GetString(key: "Exchange_PressTExit");
    }

    public override void DoUpdate() {
        if (Input.GetKeyDown(KeyCode.T)) {
            parent.SetStatus(typeof(ExchangeStatusConfirmStop));
        }
    }
}
public class ExchangeStatusSuccess : ExchangeBaseStatus {

    /// <summary>
    /// Seconds spent in this state, summed from Time.deltaTime. Once past 2 s the panel moves to
    /// Aborting; at 60 frames per second that is after about 121 frames.
    /// </summary>
    public float timeout_timer = 0;
    public ExchangeStatusSuccess(ExchangePanel _parent) : base(_parent) {
        this.parent = _parent;
        this.status = ExchangeState.Success;
        parent.SetPanel(4);
        parent.p4_label.color = Color.green;
        parent.p4_label.text = LanguageManager.GetString(key: "Exchange_ExchangeSuccess")+ parent.value;
        parent.p4_label2.text= LanguageManager.GetString(key: "Exchange_PressTExit");
    }

    public override void DoUpdate() {
        if (Input.GetKeyDown(KeyCode.T)) {
            // T before the timeout opens the stop prompt. Its N then leads to Aborting, because
            // BackToLastStatus never rebuilds a result state.
            parent.SetStatus(typeof(ExchangeStatusConfirmStop));
        }
        timeout_timer += Time.deltaTime;
        if (timeout_timer > 2f) {
            parent.SetStatus(typeof(ExchangeStatusAborting));
        }
    }
}
public class ExchangeStatusInvalidMinner : ExchangeBaseStatus {
    public float timeout_timer = 0;
    public ExchangeStatusInvalidMinner(ExchangePanel _parent) : base(_parent) {
        this.parent = _parent;
        this.status = ExchangeState.InvalidMinner;
        parent.SetPanel(4);
        parent.p4_label.color = Color.red;
        parent.p4_label.text= LanguageManager.GetString(key: "Exchange_OreInvalid");
        parent.p4_label2.text= LanguageManager.GetString(key: "Exchange_PressTExit");
        // The battle message is added to the panel text once each time this state is constructed.
        BattleMessage.Instance.AppendMessage(LanguageManager.GetString("Exchange_OreInvalid"), BattleMessage.MessageColorType.Red);
    }

    public override void DoUpdate() {
        if (Input.GetKeyDown(KeyCode.T)) {
            parent.SetStatus(typeof(ExchangeStatusConfirmStop));
        }
        timeout_timer += Time.deltaTime;
        if (timeout_timer > 2f) {
            parent.SetStatus(typeof(ExchangeStatusAborting));
        }
    }
}
public class ExchangeStatusNoMinner :ExchangeBaseStatus {


    public float timeout_timer = 0;
    public ExchangeStatusNoMinner(ExchangePanel _parent) : base(_parent) {
        this.parent = _parent;
        this.status = ExchangeState.NoMinner;
        parent.SetPanel(4);
        parent.p4_label.color = Color.red;
        parent.p4_label.text = LanguageManager.GetString(key: "Exchange_NoOreDetected");
        parent.p4_label2.text = LanguageManager.GetString(key: "Exchange_PressTExit");
        BattleMessage.Instance.AppendMessage(LanguageManager.GetString("Exchange_NoOreDetected"), BattleMessage.MessageColorType.Red);
    }
    public override void DoUpdate() {
        if (Input.GetKeyDown(KeyCode.T)) {
            parent.SetStatus(typeof(ExchangeStatusConfirmStop));
        }
        timeout_timer += Time.deltaTime;
        if (timeout_timer > 2f) {
            parent.SetStatus(typeof(ExchangeStatusAborting));
        }
    }
}

public class ExchangeStatusRunning : ExchangeBaseStatus {

    public ExchangeStatusRunning(ExchangePanel _parent) : base(_parent) {
        this.parent = _parent;
        this.status = ExchangeState.Running;
        parent.SetPanel(4);
        parent.p4_label.color = Color.white;
        parent.p4_label.text= LanguageManager.GetString(key: "Exchange_Moveing");
        parent.p4_label2.text= LanguageManager.GetString(key: "Exchange_PressTExit");
    }

    public override void DoUpdate() {
        if (Input.GetKeyDown(KeyCode.T)) {
            parent.SetStatus(typeof(ExchangeStatusConfirmStop));
        }
    }
}

public class ExchangeStatusAborting : ExchangeBaseStatus {

    public ExchangeStatusAborting(ExchangePanel _parent) : base(_parent) {
        this.parent = _parent;
        this.status = ExchangeState.Aborting;
        parent.SetPanel(4);
        parent.p4_label.color = Color.white;
        // Reuses the moving text with no key hint. DoUpdate is empty, so this state is left only
        // through Update's checks or OnCurGameProgress.
        parent.p4_label.text= LanguageManager.GetString(key: "Exchange_Moveing");
        parent.p4_label2.text = "";
    }

    public override void DoUpdate() {
        
    }
}
#region 操作状态
/// <summary>
/// Panel state codes stored in ExchangeBaseStatus.status. The same numbers select classes in
/// SetStatus(int), so the two must stay in step.
/// </summary>
public class ExchangeState {
    public static int Init = 1;
    public static int NotOnRFID = 2;
    public static int ConfirmStop = 3;
    public static int GoAwayTip = 4;
    public static int ConfirmExchange = 5;
    public static int Checking = 6;
    public static int Success = 7;
    public static int InvalidMinner = 8;
    public static int NoMinner = 9;
    public static int Running = 10;
    public static int Aborting = 11;
}

/// <summary>
/// Values passed as the second argument of the -exchangeproaction GM order; this file sends Start,
/// Finish, Force and Confirm.
/// </summary>
public class ExchangeCommand {
    public static int Start = 1;
    public static int Finish = 2;
    public static int Force = 3;
    public static int Confirm = 4;
    public static int Reset = 5;
    public static int Clear = 6;
    public static int Stop = 7;
    public static int Boot = 8;

    public static int Level1 = 101;
    public static int Level2 = 102;
    public static int Level3 = 103;
    public static int Level4 = 104;
}

#endregion

#region 数据结构 [com_exchange_general_pos_t]

/// <summary>
/// Plain data holder; each flag and count is a byte, so its values range from 0 to 255.
/// </summary>
public class ExchangeDataPro {
    public byte robot_id;
    public byte is_online;
    public byte radar_state;
    public byte rfid_state;
    public byte IR1;
    public byte IR2;
    public float x;
    public float y;
    public float z;
    public float pitch;
    public float roll;
    public float yaw;
    public byte error_code;
    public byte goldCount;
    public byte silverCount;
    public byte state;
    public byte mineral_rfid_state; //放矿区是否识别到矿石后的标签
}

/// <summary>
/// Server exchange state codes that CheckExchageStation compares with the station state: 0 and 4
/// lead to Init, 1 to Running, 2 to ConfirmExchange and 3 to Checking.
/// </summary>
public class ExchangeStatusFromServer {
    public static int Init = 0;
    public static int Move = 1;
    public static int DROP = 2;
    public static int Clear = 3;
    public static int Finish = 4;
}
#endregion
