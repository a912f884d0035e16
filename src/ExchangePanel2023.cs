/*
 * Drives an on-screen panel for an ore exchange as a state machine, where each state object is
 * created through SetStatus, picks one of five sub-panels in its constructor and polls keys in
 * DoUpdate. Every frame Update runs the current state's DoUpdate, then CheckExchageStation maps
 * robot health, game progress and the server state held in exchange_pro_data[ClientTeamID] onto
 * the matching state. Network events also switch states: a mineral exchange notification for this
 * team opens the result state, and a progress message for a preparation or pause phase forces the
 * idle state. Player actions reach the server as "-exchangeproaction" orders through
 * Utility.SendGMOrder, which carry the robot id from GetExchangeRobotID, an Exchange2023Command
 * code and an argument. Start must finish before Update runs, because it creates the first state
 * object and looks up every UI reference that the states write to.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class ExchangePanel2023 : MonoBehaviour
{
    /// <summary>
    /// Set in Start from ClientDataManager.Instance; every state class reads robot, progress and
    /// exchange data through this reference.
    /// </summary>
    [HideInInspector]
    public ClientDataManager m_data;
    [HideInInspector]
    public static List<string> difficulty_list = new List<string>();

    private GameObject difficulty_ob;
    private GameObject difficulty_grid_ob;
    private Text miner_coin_sum;
    private Text gold_coins_ratio;
    private Button btnConfirm;
    [HideInInspector]
    public CanvasGroup difficulty_goup;
    


    private const string p_difficulty_grid_item = "Prefabs/UI/Exchange/difficultyselectionitem";

    /// <summary>
    /// Five selection items created in Start; an item's position in this list equals the index
    /// passed first to its SetData.
    /// </summary>
    private List<DifficultySelectionItem> choose_items;

    /// <summary>
    /// -1 means nothing is selected, and OnBtnConfirm then sends nothing.
    /// </summary>
    private int cur_selected;
    private int total_exchange_coin;
    private int cur_state;

    /// <summary>
    /// The live state object, replaced only through SetStatus; Update and CheckExchageStation read
    /// its status field every frame.
    /// </summary>
    private ExchangeBaseStatus2023 cur_status;

    
    //---------------part1---------------
    private GameObject p1;

    /// <summary>
    /// Label and background of sub-panel p1, which the Init and ChooseMode states rewrite.
    /// </summary>
    [HideInInspector]
    public Text p1_label;
    [HideInInspector]
    public Image p1_h_bg;
    /// <summary>
    /// Background sprites for p1; Init shows h_able only when the H key is accepted.
    /// </summary>
    [HideInInspector]
    public Sprite h_unable;
    [HideInInspector]
    public Sprite h_able;



    //------------------part2----------------------
    private GameObject p2;

    //-------------------part3----------------------
    private GameObject p3;
    /// <summary>
    /// Widgets of sub-panel p3 that the ConfirmExchange state colours every frame from the IR and
    /// RFID check states.
    /// </summary>
    [HideInInspector]
    public Text p3_tip1;
    [HideInInspector]
    public Image p3_check_icon1;
    [HideInInspector]
    public Text p3_check_label1;
    [HideInInspector]
    public Image p3_check_icon2;
    [HideInInspector]
    public Text p3_check_label2;

    [HideInInspector]
    public Image y_key_bg;
    [HideInInspector]
    public Text y_key;
    [HideInInspector]
    public Text y_key_label;

    [HideInInspector]
    public Text tip2;
    [HideInInspector]
    public Text tip3;
    [HideInInspector]
    public Text tip4;

    //--------------------part4----------------------
    private GameObject p4;

    /// <summary>
    /// Texts of sub-panel p4, written by the Move state.
    /// </summary>
    [HideInInspector]
    public Text p4_level;
    [HideInInspector]
    public Text p4_tip;
    [HideInInspector]
    public Text p4_movetip;

    //--------------------part5---------------------
    private GameObject p5;

    /// <summary>
    /// Texts of sub-panel p5, written once by the Result state's constructor.
    /// </summary>
    [HideInInspector]
    public Text p5_tip1;
    [HideInInspector]
    public Text p5_tip2;

    /// <summary>
    /// Set in Start and used by the states for greyed-out and ready widgets.
    /// </summary>
    [HideInInspector]
    public Color disable_grey;
    [HideInInspector]
    public Color able_green;

    private INotifier notifier;

    /// <summary>
    /// value, result_ore_type and result_level are copied from the exchange notification before the
    /// Result state is built, because its constructor reads them.
    /// </summary>
    [HideInInspector]
    public int value;
    [HideInInspector]
    public int result_ore_type;
    [HideInInspector]
    public int result_level;

    private CanvasGroup canvas_group;
    // Use this for initialization
    void Start()
    {
        m_data = ClientDataManager.Instance;
        // Handlers are registered on the main loop, so OnMineralExchangeNotify and
        // OnCurGameProgress can call SetStatus and touch UI objects.
        notifier = new Notifier(ThreadPool.MainLoop);

        notifier.AddEvent(ProtoDef.MineralExchangeNotify, OnMineralExchangeNotify);
        notifier.AddEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);

        // Mid grey (128/255 per channel) for disabled items and a green for satisfied checks.
        disable_grey = new Color(0.5019608f, 0.5019608f, 0.5019608f);
        able_green = new Color(0.23529412f, 0.9254902f, 0.57254905f);

        // Transform.Find returns null for a missing path, so each lookup below needs the prefab
        // hierarchy to keep these names, or Start throws.
        difficulty_ob = transform.Find("Difficulty").gameObject;
        difficulty_grid_ob = transform.Find("Difficulty/panel/grid").gameObject;
        miner_coin_sum = transform.Find("Difficulty/tip3").GetComponent<Text>();
        gold_coins_ratio = transform.Find("Difficulty/tip4").GetComponent<Text>();

        btnConfirm = transform.Find("Difficulty/Button").GetComponent<Button>();
        btnConfirm.onClick.AddListener(OnBtnConfirm);
        difficulty_goup = difficulty_ob.GetComponent<CanvasGroup>();


        choose_items = new List<DifficultySelectionItem>();
        // The prefab is loaded once; worldPositionStays false keeps each instance's local layout
        // inside the grid.
        GameObject prefab = (GameObject)Resources.Load(p_difficulty_grid_item);
        for (int i = 0; i < 5; i++)
        {
            GameObject item = Instantiate(prefab,difficulty_grid_ob.transform,false);
            choose_items.Add(item.GetComponent<DifficultySelectionItem>());
        }
        // The first argument of SetData is the item's index, which later becomes cur_selected and
        // the argument of the StartExchange order.
        choose_items[0].SetData(0, LanguageManager.GetString("Exchange_FirstLevel"), 75, 100, 575);
        choose_items[1].SetData(1, LanguageManager.GetString("Exchange_SecondLevel"), 100, 125, 750);
        choose_items[2].SetData(2, LanguageManager.GetString("Exchange_ThirdLevel"), 150, 175, 1100);
        choose_items[3].SetData(3, LanguageManager.GetString("Exchange_FourthLevel"), 225, 250, 1625);
        choose_items[4].SetData(4, LanguageManager.GetString("Exchange_FifthLevel"), 375, 400, 100000);

        total_exchange_coin = 0;
        cur_selected = -1;

        // Entries are added in level order, so exchange_level 0 maps to the first text and 4 to
        // the fifth.
        difficulty_list.Add(LanguageManager.GetString("Exchange_FirstLevelText"));
        difficulty_list.Add(LanguageManager.GetString("Exchange_SecondLevelText"));
        difficulty_list.Add(LanguageManager.GetString("Exchange_ThirdLevelText"));
        difficulty_list.Add(LanguageManager.GetString("Exchange_FourthLevelText"));
        difficulty_list.Add(LanguageManager.GetString("Exchange_FifthLevelText"));

        p1  = transform.Find("p1").gameObject;
        p1_h_bg = p1.transform.Find("bg").GetComponent<Image>();
        h_unable = SpriteManager.Get("exchange_h_unable");
        h_able = SpriteManager.Get("exchange_h_able");
        p1_label = p1.transform.Find("label").GetComponent<Text>();

        p2 = transform.Find("p2").gameObject;

        p4 = transform.Find("p4").gameObject;
        p4_level = p4.transform.Find("label").GetComponent<Text>();
        p4_tip = p4.transform.Find("tip").GetComponent<Text>();
        p4_movetip = p4.transform.Find("movetip").GetComponent<Text>();

        p3 = transform.Find("p3").gameObject;
        p3_tip1 = p3.transform.Find("label5").GetComponent<Text>();
        p3_check_icon1 = p3.transform.Find("checkicon1").GetComponent<Image>();
        p3_check_label1 = p3.transform.Find("check1").GetComponent<Text>();
        p3_check_icon2 = p3.transform.Find("checkicon2").GetComponent<Image>();
        p3_check_label2 = p3.transform.Find("check2").GetComponent<Text>();

        y_key_bg = p3.transform.Find("Confirm").GetComponent<Image>();
        y_key = p3.transform.Find("Confirm/y").GetComponent<Text>();
        y_key_label = p3.transform.Find("Confirm/Label").GetComponent<Text>();

        tip2 = p3.transform.Find("label1").GetComponent<Text>();
        tip3 = p3.transform.Find("label2").GetComponent<Text>();
        tip4 = p3.transform.Find("label3").GetComponent<Text>();


        p5 = transform.Find("p5").gameObject;
        p5_tip1 = p5.transform.Find("label1").GetComponent<Text>();
        p5_tip2 = p5.transform.Find("label2").GetComponent<Text>();

        // Done last, because the Init constructor calls SetPanel, which needs p1 to p5 found
        // above.
        SetStatus(typeof(Exchange2023StatusInit));
    }


    /// <summary>
    /// Reacts at once to a progress message; CheckExchageStation applies the same phase rule every
    /// frame from the polled GameProgressStatus.
    /// </summary>
    private void OnCurGameProgress(RecvProtoEvent ev)
    {
        CurrentProgress data = (CurrentProgress)ev.proto;
        if (data.curProgress == (byte)GameState.kReady 
            || data.curProgress == (byte)GameState.kPreparationForRoundTwo||
            data.curProgress == (byte)GameState.kBattlePause)
        {
            // Skipped when already idle so the Init state is not rebuilt.
            if(cur_status.status != ExchangeState2023.Init)
            {
                SetStatus(typeof(Exchange2023StatusInit));
            }
        }
    }

    private void OnMineralExchangeNotify(RecvProtoEvent ev)
    {
        MineralExchangeNotify data = (MineralExchangeNotify)ev.proto;
        // Notifications for the other team are ignored.
        if(data.teamId == m_data.ClientTeamID)
        {
                result_ore_type = data.mineralType;
                result_level = data.level;
                value = data.value;
                // The result fields are set first because the Result constructor reads them while
                // building its texts.
                SetStatus(typeof(Exchange2023StatusResult));
        }
      
    }

    /// <summary>
    /// The old state's OnDestroy runs before the new one is built, so ChooseMode hides the
    /// difficulty canvas group whichever state follows it. The type must derive from
    /// ExchangeBaseStatus2023 and have a public constructor taking this panel, since it is built by
    /// reflection with the panel as its only argument.
    /// </summary>
    public void SetStatus(Type type)
    {
        if(cur_status != null)
        {
            cur_status.OnDestroy();
        }
        cur_status = null;
        cur_status = Activator.CreateInstance(type, new object[] { this }) as ExchangeBaseStatus2023;
    }

    /// <summary>
    /// Shows exactly one of p1 to p5 and hides the rest; p1 is used by Init and ChooseMode, p2 by
    /// PushOre, p3 by ConfirmExchange, p4 by Move and p5 by Result. Any other index changes
    /// nothing.
    /// </summary>
    public void SetPanel(int index)
    {
        if(index == 1)
        {
            SetPanelActive(p1, true);
            SetPanelActive(p2, false);
            SetPanelActive(p3, false);
            SetPanelActive(p4, false);
            SetPanelActive(p5, false);
        }
        else if(index == 2)
        {
            SetPanelActive(p1, false);
            SetPanelActive(p2, true);
            SetPanelActive(p3, false);
            SetPanelActive(p4, false);
            SetPanelActive(p5, false);
        }
        else if(index == 3)
        {
            SetPanelActive(p1, false);
            SetPanelActive(p2, false);
            SetPanelActive(p3, true);
            SetPanelActive(p4, false);
            SetPanelActive(p5, false);
        }

        else if(index == 4)
        {
            SetPanelActive(p1, false);
            SetPanelActive(p2, false);
            SetPanelActive(p3, false);
            SetPanelActive(p4, true);
            SetPanelActive(p5, false);
        }
        else if(index == 5)
        {
            SetPanelActive(p1, false);
            SetPanelActive(p2, false);
            SetPanelActive(p3, false);
            SetPanelActive(p4, false);
            SetPanelActive(p5, true);
        }

    }


    /// <summary>
    /// Calls SetActive only when activeSelf differs from the requested value.
    /// </summary>
    public void SetPanelActive(GameObject panel,bool active)
    {
        if (active)
        {
            if (!panel.activeSelf)
            {
                panel.SetActive(true);
            }
        }
        else
        {
            if (panel.activeSelf)
            {
                panel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Team 0 maps to robot id 13, every other team to 113; the id is the first argument of every
    /// exchange order.
    /// </summary>
    public int GetExchangeRobotID()
    {
        if(m_data.ClientTeamID == 0)
        {
            return 13;
        }
        else
        {
            return 113;
        }
    }
    void OnBtnConfirm()
    {
        // No difficulty chosen yet, so the click is ignored.
        if(cur_selected == -1){
            return;
        }
        // For example, team 0 with item 2 selected sends "-exchangeproaction 13 1 2",
        // StartExchange being command 1.
        Utility.SendGMOrder("-exchangeproaction {0} {1} {2}", 
				            GetExchangeRobotID(), Exchange2023Command.StartExchange, cur_selected);
    }


    /// <summary>
    /// Stores the choice, then lets every item decide through CheckSelected whether it matches, so
    /// at most the matching items show as checked.
    /// </summary>
    public void SetCurSelected(int cur)
    {
        cur_selected = cur;
        for(int i = 0; i < choose_items.Count; i++)
        {
            if (choose_items[i].CheckSelected(cur_selected))
            {
                choose_items[i].SetChecked();
            }
            else
            {
                choose_items[i].SetUnChecked();
            }
        }
    }

    public int GetCurSelected()
    {
        return cur_selected;
    }
    public int GetTotalExchangeCoin()
    {
        // Reads the running coin total from this team's entry; exchange_pro_data is indexed by
        // ClientTeamID throughout.
        return m_data.exchange_pro_data[m_data.ClientTeamID].coins_exchange;
    }
    public float GetGoldCoinsRatio()
    {

        // Rates below 0.01 are shown as 0; for example 0.004 gives 0, while 0.25 is returned
        // unchanged.
        if (m_data.exchange_pro_data[m_data.ClientTeamID].coins_add_rate<0.01)
            return 0;

        return m_data.exchange_pro_data[m_data.ClientTeamID].coins_add_rate;
    }
    
    /// <summary>
    /// Opacity, input and raycast blocking switch together, and the cursor for the Exchange popup
    /// type follows, so the selection grid is usable only while visible.
    /// </summary>
    public void EnableCanvasGroup(CanvasGroup c,bool enable)
    {
        if (enable)
        {
            c.interactable = true;
            c.alpha = 1f;
            c.blocksRaycasts = true;
            Utility.SetCursorVisible(PopType.Exchange, true);
        }
        else
        {
            c.interactable = false;
            c.alpha = 0f;
            c.blocksRaycasts = false;
            Utility.SetCursorVisible(PopType.Exchange, false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The state's key handling runs first, then CheckExchageStation may replace the state in
        // the same frame, then the coin labels are refreshed.
        if(cur_status != null)
        {
            cur_status.DoUpdate();
        }

        CheckExchageStation();
        miner_coin_sum.text = LanguageManager.GetString("Exchange_OreExchangeCumulativeEconomy") + GetTotalExchangeCoin();
        gold_coins_ratio.text = LanguageManager.GetString("Exchange_GoldCoinsRatio") + GetGoldCoinsRatio();
    }

    /// <summary>
    /// Checks run in priority order and the first match returns. The Result state is left alone
    /// here and leaves on its own timer. Each branch compares the current status first so a state
    /// is not rebuilt every frame, which would rerun its constructor and, for ChooseMode, clear the
    /// player's selection. A server state of ClearPoint matches no branch and leaves the current
    /// state as it is.
    /// </summary>
    private void CheckExchageStation()
    {
        if(cur_status.status == 
           ExchangeState2023.Reuslt)
        {
            return;
        }
        if (m_data.rdata.curHP == 0|| !m_data.rdata.robotStatus.connState)//死亡 脱机
        {
            if (cur_status.status != ExchangeState2023.Init)
            {
                SetStatus(typeof(Exchange2023StatusInit));
            }
            return;
        }
        // Preparation, second-round preparation and pause phases force the idle state, as in
        // OnCurGameProgress.
        if (m_data.GameProgressStatus == (byte)GameState.kReady 
            || m_data.GameProgressStatus == (byte)GameState.kPreparationForRoundTwo
            || m_data.GameProgressStatus == (byte)GameState.kBattlePause)
        {
            if (cur_status.status != ExchangeState2023.Init)
            {
                SetStatus(typeof(Exchange2023StatusInit));
            }
            return;
        }

        // Init or ResetPoint on the server still allows ChooseMode, so a player picking a
        // difficulty is not sent back to idle.
        if (m_data.exchange_pro_data[m_data.ClientTeamID].state == Exchange2023StatusFromServer.Init
            || m_data.exchange_pro_data[m_data.ClientTeamID].state == Exchange2023StatusFromServer.ResetPoint)
        {
            if (cur_status.status != ExchangeState2023.Init 
                && cur_status.status != ExchangeState2023.ChooseMode)
            {
                SetStatus(typeof(Exchange2023StatusInit));
            }
            return;
        }
        else if(m_data.exchange_pro_data[m_data.ClientTeamID].state == Exchange2023StatusFromServer.GoClear
            ||m_data.exchange_pro_data[m_data.ClientTeamID].state == Exchange2023StatusFromServer.GoExchangePoint
            ||m_data.exchange_pro_data[m_data.ClientTeamID].state == Exchange2023StatusFromServer.Resetting)
        {
            if (cur_status.status != ExchangeState2023.Running)
            {
                SetStatus(typeof(Exchange2023StatusMove));
            }
            return;
        }
        
        else if(m_data.exchange_pro_data[m_data.ClientTeamID].state == Exchange2023StatusFromServer.Stop)
        {
            if (cur_status.status != ExchangeState2023.Init)
            {
                SetStatus(typeof(Exchange2023StatusInit));
            }

            return;
        }
        else if (m_data.exchange_pro_data[m_data.ClientTeamID].state == Exchange2023StatusFromServer.ExchangePoint)
        {
            // At the exchange point, PushOre and ChooseMode are reachable from ConfirmExchange by
            // key and are kept; any other state is replaced by ConfirmExchange.
            if (cur_status.status != ExchangeState2023.ConfirmExchange
                && cur_status.status != ExchangeState2023.PushOre
                && cur_status.status != ExchangeState2023.ChooseMode)
            {
                SetStatus(typeof(Exchange2023StatusConfirmExchange));
            }
            return;
        }

    }

    /// <summary>
    /// Clears the selection and resets every item; ChooseMode calls it each time it opens.
    /// </summary>
    public void InitDifficultyPanel()
    {
        cur_selected = -1;
        for (int i = 0; i < choose_items.Count; i++)
        {
            choose_items[i].Init();
        }

    }

}

/// <summary>
/// Values of the status field of each state object, compared in CheckExchageStation and
/// OnCurGameProgress.
/// </summary>
public class ExchangeState2023
{
    public static int Init = 1;
    public static int ChooseMode = 2;
    public static int Running = 3;
    public static int ConfirmExchange = 4;
    public static int PushOre = 5;

    public static int Reuslt = 6;
}
	
/// <summary>
/// Idle state on sub-panel p1: it explains why no exchange can start, or accepts H to open
/// difficulty selection.
/// </summary>
public class Exchange2023StatusInit : ExchangeBaseStatus2023
{
    public Exchange2023StatusInit(ExchangePanel2023 _parent) : base(_parent)
    {
        parent = _parent;
        status = ExchangeState2023.Init;
        parent.SetPanel(1);
    }

    /// <summary>
    /// Only the first failing condition is shown, in the order client login, robot connection,
    /// robot HP, game phase, then server travelling to the exchange point; H is read only when none
    /// of them holds.
    /// </summary>
    public override void DoUpdate()
    {
        if(parent.m_data.LoginStatus != (int)ClientStateEnum.RCS_main_in)
        {
            parent.p1_label.text = LanguageManager.GetString("Exchange_ClientLogOut");
            parent.p1_h_bg.sprite = parent.h_unable;
        }
        else if(!parent.m_data.rdata.robotStatus.connState)
        {
            parent.p1_label.text = LanguageManager.GetString("Exchange_SapperLogOut");
            parent.p1_h_bg.sprite = parent.h_unable;
        }
        else if(parent.m_data.rdata.curHP == 0)
        {
            parent.p1_label.text = LanguageManager.GetString("Exchange_SapperDead");
            parent.p1_h_bg.sprite = parent.h_unable;
        }
        else if(parent.m_data.GameProgressStatus == (byte)GameState.kReady
            ||parent.m_data.GameProgressStatus == (byte)GameState.kPreparationForRoundTwo
            ||parent.m_data.GameProgressStatus == (byte)GameState.kBattlePause)
        {
            parent.p1_label.text = LanguageManager.GetString("Exchange_PrepareCanNotExchange");
            parent.p1_h_bg.sprite = parent.h_unable;
        }
        else if(parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].state == Exchange2023StatusFromServer.GoExchangePoint)
        {
            parent.p1_label.text = LanguageManager.GetString("Exchange_WaitExchangeFinish");
            parent.p1_h_bg.sprite = parent.h_unable;
        }
        else 
        {
            parent.p1_label.text = LanguageManager.GetString("Exchange_PressHSelectDifficulty");
            parent.p1_h_bg.sprite = parent.h_able;
            if (Input.GetKeyDown(KeyCode.H))
            {
                parent.SetStatus(typeof(Exchange2023StatusChooseMode));
            }
        }
    }

}
/// <summary>
/// Shows the difficulty grid over p1; OnBtnConfirm sends the chosen level, and Escape returns to
/// idle.
/// </summary>
public class Exchange2023StatusChooseMode : ExchangeBaseStatus2023
{

    public Exchange2023StatusChooseMode(ExchangePanel2023 _parent) : base(_parent)
    {
        parent = _parent;
        status = ExchangeState2023.ChooseMode;
        parent.SetPanel(1);
        parent.p1_label.text = LanguageManager.GetString("Exchange_DifficultySelecting");
        parent.p1_h_bg.sprite = parent.h_unable;

        parent.EnableCanvasGroup(parent.difficulty_goup, true);
        parent.InitDifficultyPanel();
    }

    public override void DoUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            parent.SetStatus(typeof(Exchange2023StatusInit));
        }
    }
    /// <summary>
    /// Runs on every exit through SetStatus, so the grid and its cursor are hidden whichever state
    /// comes next.
    /// </summary>
    public override void OnDestroy()
    {
        parent.EnableCanvasGroup(parent.difficulty_goup, false);
    }
}
/// <summary>
/// Travel state on sub-panel p4: it shows the chosen difficulty and which destination the robot is
/// heading for.
/// </summary>
public class Exchange2023StatusMove : ExchangeBaseStatus2023
{
    public Exchange2023StatusMove(ExchangePanel2023 _parent) : base(_parent)
    {
        parent = _parent;
        status = ExchangeState2023.Running;
        parent.SetPanel(4);
        // exchange_level indexes difficulty_list, so it must lie within the entries added in
        // Start.
        parent.p4_level.text = ExchangePanel2023.difficulty_list[parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].exchange_level];
        parent.p4_tip.text = LanguageManager.GetString("Exchange_Moveing");
        SetMoveLabel();
        // Hides the grid in case the server started moving while selection was open.
        parent.EnableCanvasGroup(parent.difficulty_goup, false);
    }
    /// <summary>
    /// Covers the three server states that lead here; any other state leaves the previous text.
    /// </summary>
    public void SetMoveLabel()
    {
        if(parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].state == Exchange2023StatusFromServer.GoClear)
        {
            parent.p4_movetip.text = LanguageManager.GetString("Exchange_MoveOreClear");
        }
        else if(parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].state == Exchange2023StatusFromServer.GoExchangePoint)
        {
            parent.p4_movetip.text = LanguageManager.GetString("Exchange_MoveOreExchange");
        }
        else if(parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].state == Exchange2023StatusFromServer.Resetting)
        {
            parent.p4_movetip.text = LanguageManager.GetString("Exchange_MoveResetPoint");
        }
    }
    public override void DoUpdate()
    {
        // The server can move between the three travel states without this state being rebuilt, so
        // the label is refreshed every frame.
        SetMoveLabel();
    }
}
/// <summary>
/// Confirmation state on sub-panel p3: the constructor starts every check grey, and DoUpdate
/// recolours them each frame from the IR and RFID states.
/// </summary>
public class Exchange2023StatusConfirmExchange : ExchangeBaseStatus2023
{
    public Exchange2023StatusConfirmExchange(ExchangePanel2023 _parent) : base(_parent)
    {
        parent = _parent;
        status = ExchangeState2023.ConfirmExchange;
        parent.SetPanel(3);
        parent.p3_tip1.text = LanguageManager.GetString("Exchange_PressYExchange");
        parent.p3_check_icon1.gameObject.SetActive(false);
        parent.p3_check_icon2.gameObject.SetActive(false);
        parent.p3_check_label1.color = parent.disable_grey;
        parent.p3_check_label2.color = parent.disable_grey;
        parent.y_key_bg.sprite = SpriteManager.Get("bg_grey");
        parent.y_key.color = parent.disable_grey;
        parent.y_key_label.color = parent.disable_grey;
        parent.tip3.text = LanguageManager.GetString("Exchange_PressTSwitch");
        parent.tip4.text = LanguageManager.GetString("Exchange_PressLExit");
        parent.tip2.color = Color.white;
        parent.tip3.color = Color.white;
        parent.tip4.color = Color.white;
    }

    public override void DoUpdate()
    {
        // The T hint is greyed while either IrState or mineral_rfid_state is 1, and T is refused
        // under the same condition.
        if(parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].mineral_rfid_state == 1
            ||parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].IrState == 1)
        {
            parent.tip3.color = parent.disable_grey;
        }
        else
        {
            parent.tip3.color = Color.white;
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            if(parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].mineral_rfid_state == 1
                ||parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].IrState == 1)
            {
                // Leaves DoUpdate for this frame, so the L and Y keys and the widget updates below
                // are skipped too.
                return;
            }

            parent.SetStatus(typeof(Exchange2023StatusChooseMode));
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            parent.SetStatus(typeof(Exchange2023StatusPushOre));
        }
        // Y sends ConfirmExchange whatever the check states are; the green key art below only
        // mirrors them.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            Utility.SendGMOrder("-exchangeproaction {0} {1} 0", parent.GetExchangeRobotID(), Exchange2023Command.ConfirmExchange);
        }                       

        // Icon 2 follows mineral_rfid_state and icon 1 follows IrState, each lit for any nonzero
        // value, while the Y key turns green only when both equal 1.
        if (parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].mineral_rfid_state == 0)
        {
            parent.p3_check_icon2.gameObject.SetActive(false);
            parent.p3_check_label2.color = parent.disable_grey;
        }
        else
        {
            parent.p3_check_icon2.gameObject.SetActive(true);
            parent.p3_check_label2.color = parent.able_green;
        }
        if (parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].IrState == 0)
        {
            parent.p3_check_icon1.gameObject.SetActive(false);
            parent.p3_check_label1.color = parent.disable_grey;
        }
        else
        {
            parent.p3_check_icon1.gameObject.SetActive(true);
            parent.p3_check_label1.color = parent.able_green;
        }
        if (parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].mineral_rfid_state == 1
            && parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].IrState == 1)
        {
            parent.y_key_bg.sprite = SpriteManager.Get("bg_green");
            parent.y_key.color = parent.able_green;
            parent.y_key_label.color = parent.able_green;
        }
        else
        {
            parent.y_key_bg.sprite = SpriteManager.Get("bg_grey");
            parent.y_key.color = parent.disable_grey;
            parent.y_key_label.color = parent.disable_grey;
        }

        // The difficulty text is refreshed every frame from the server's exchange_level.
        parent.tip2.text = ExchangePanel2023.difficulty_list[parent.m_data.exchange_pro_data[parent.m_data.ClientTeamID].exchange_level];
    }
}
/// <summary>
/// Sub-panel p2: Y sends QuitExchange to the server and N returns to confirmation; the state
/// changes only through these keys or CheckExchageStation.
/// </summary>
public class Exchange2023StatusPushOre : ExchangeBaseStatus2023
{
    public Exchange2023StatusPushOre(ExchangePanel2023 _parent) : base(_parent)
    {
        parent = _parent;
        status = ExchangeState2023.PushOre;
        parent.SetPanel(2);
    }
    public override void DoUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Y))
        {
            Utility.SendGMOrder("-exchangeproaction {0} {1} 0", parent.GetExchangeRobotID(), Exchange2023Command.QuitExchange);
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            parent.SetStatus(typeof(Exchange2023StatusConfirmExchange));
        }
    }
}
/// <summary>
/// Shows the outcome of one exchange on sub-panel p5 for a little over two seconds, then hands over
/// to the Move state.
/// </summary>
public class Exchange2023StatusResult : ExchangeBaseStatus2023
{
    private float timeout_timer = 0;
    /// <summary>
    /// Indexed by result_level, so a level from the notification must be 0 to 4.
    /// </summary>
    private static List<string> diffculty = new List<string>
    {
        LanguageManager.GetString("Exchange_FirstLevel"),
        LanguageManager.GetString("Exchange_SecondLevel"),
        LanguageManager.GetString("Exchange_ThirdLevel"),
        LanguageManager.GetString("Exchange_FourthLevel"),
        LanguageManager.GetString("Exchange_FifthLevel"),
    };
    /// <summary>
    /// Indexed by result_ore_type; only types 1 and 2 reach this lookup.
    /// </summary>
    private static List<string> ore_type_str = new List<string>
    {
        "",
        LanguageManager.GetString("Exchange_GoldOre"),
        LanguageManager.GetString("Exchange_SilverOre")
    };
    public Exchange2023StatusResult(ExchangePanel2023 _parent) : base(_parent)
    {
        parent = _parent;
        status = ExchangeState2023.Reuslt;
        parent.SetPanel(5);
        // Types 1 and 2 are successful exchanges, 0 is an invalid ore and 255 means no ore was
        // detected; any other value leaves the texts as they were.
        if(parent.result_ore_type == 1 || parent.result_ore_type == 2)
        {
            parent.p5_tip1.text = diffculty[parent.result_level] + ore_type_str[parent.result_ore_type]+
                LanguageManager.GetString("Exchange_SuccessfulExchange");
            parent.p5_tip2.text = LanguageManager.GetString("Exchange_GoldPlus") + parent.value;
            parent.p5_tip1.color = parent.able_green;
            parent.p5_tip2.color = parent.able_green;
        }
        else if(parent.result_ore_type == 0)
        {
            parent.p5_tip1.text = LanguageManager.GetString("Exchange_OreIsInvalid");
            parent.p5_tip2.text = "";
            parent.p5_tip1.color = Color.red;
            parent.p5_tip1.color = Color.red;
        }
        else if(parent.result_ore_type == 255)
        {
            parent.p5_tip1.text = LanguageManager.GetString("Exchange_NoOreDetected");
            parent.p5_tip2.text = "";
            parent.p5_tip1.color = Color.red;
            parent.p5_tip1.color = Color.red;
        }
    }

    public override void DoUpdate()
    {
        // Frame time accumulates, and once it passes 2 s the Move state is set; on the next frame
        // CheckExchageStation can replace it if the server state calls for another.
        timeout_timer += Time.deltaTime;
        if(timeout_timer > 2.0f)
        {
            parent.SetStatus(typeof(Exchange2023StatusMove));
        }
    }
}
/// <summary>
/// Command codes sent as the second argument of "-exchangeproaction".
/// </summary>
public class Exchange2023Command
{
    public static int StartExchange = 1;
    public static int QuitExchange = 2;
    public static int ConfirmExchange = 3;
    public static int ClearPoint = 4;
    public static int EmergencyStop = 5;
    public static int StopRecover = 6;
    public static int Reset = 7;
}
/// <summary>
/// Server-side exchange states, compared against Exchange2023DataPro.state.
/// </summary>
public class Exchange2023StatusFromServer
{
    public static int Init = 0;
    public static int ClearPoint = 1;
    public static int GoClear = 2;
    public static int ExchangePoint = 3;
    public static int GoExchangePoint = 4;
    public static int ResetPoint = 5; 
    public static int Resetting = 6;
    public static int Stop = 7;
}
/// <summary>
/// Per-team exchange data, read through m_data.exchange_pro_data[ClientTeamID]; the panel uses
/// state, exchange_level, IrState, mineral_rfid_state, coins_exchange and coins_add_rate.
/// </summary>
public class Exchange2023DataPro
{
    public byte robot_id;                                  // 1
    public byte is_online;                                 // 1
    public byte exchange_level;                            // 1
    public byte  IrState;                                     // 1
    public byte IR1;
    public byte IR2;                                    // 1
    public float x;                                         // 4
    public float y;                                         // 4
    public float z;                                         // 4
    public float pitch;                                        // 4
    public float roll;                                        // 4
    public float yaw;                                         // 4
    public byte error_code;                                // 1
    public byte goldCount;                                 // 1
    public byte silverCount;                               // 1
    public byte state;                                // 1
    public byte mineral_rfid_state;                        // 1

    public int coins_exchange;
    public float coins_add_rate;

    public byte engineer_level;
}
