/*
 * Runs a revive panel for the player's robot. Every frame, Update enables or disables the
 * buy-revive button and sets its tip from the connection state, the team's coins and the purchases
 * left. Every 0.1 s it also refreshes the remaining-count and price texts. While the robot waits,
 * outside code calls Reviving, which fills a progress bar and switches between paused and normal
 * styling through PauseRevival. Once reviving is possible, outside code calls ReviveReady. Both
 * buttons send the same BuyRevivalReq with a different type, and the matching ack is only logged;
 * the subscription made in Start is removed in OnDestroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using Newtonsoft.Json;

public class Reborn : MonoBehaviour {
    public Image background;
    public Image forehpbar;
    public Text revivetime;
    public Text title;
    public Text buytip;
    public Text revivetip;
    public Text coinnum;
    public Button buy_revive;
    public Button free_revive;
    public GameObject bg;
    public GameObject revive_interactive;
    public GameObject percent;
    private ClientDataManager m_data = ClientDataManager.Instance;  //MaskManager 在 Start 之前调用 Reviving
    /// <summary>
    /// Cached copy of the remaining purchase count, used only to format the revive tip.
    /// </summary>
    int showBuyRevivalCount = 0;
    /// <summary>
    /// Last styling applied by PauseRevival, so sprites and colours are swapped only on a change;
    /// it starts false, so a first call with false changes nothing and the scene's own styling
    /// stays.
    /// </summary>
    bool isPause;
    INotifier notifier;

    void Start () {
        notifier = new Notifier(ThreadPool.MainLoop);
        m_data = ClientDataManager.Instance;
        buy_revive.onClick.AddListener(BuyRevive);
        free_revive.onClick.AddListener(FreeRevive);
        notifier.AddEvent(ProtoDef.BuyRevivalAck, OnBuyRevivalAckLog);
    }
    /// <summary>
    /// Time accumulated since the last text refresh; CheckReviveCount runs only when it reaches 0.1
    /// s.
    /// </summary>
    float updateTimeSpan = 0;
    void Update() {
        CheckAvailable();
        updateTimeSpan += Time.deltaTime;
        // The accumulator is reset to zero rather than reduced, so any overshoot is dropped; at 60
        // fps this is about every sixth frame.
        if (updateTimeSpan >= 0.1f) {
            updateTimeSpan = 0f;
            CheckReviveCount();
        }
    }
    void CheckConnState() {
        if (!m_data.rdata.robotStatus.connState) {
            PauseRevival(true);
        } else {
            PauseRevival(false);
        }
    }
    /// <summary>
    /// Checks run in a fixed order and the first failing one picks the tip, so an offline robot
    /// with too few coins shows the offline message, not the coin message.
    /// </summary>
    void CheckAvailable() {
        if (!m_data.rdata.robotStatus.connState) {
            SetBuyReviveEnable(buy_revive,false);
            buytip.text = LanguageManager.GetString("Message_RobotOffline");
        } else if (m_data.teamInfos[m_data.ClientTeamID].coinNum < m_data.rdata.buyRevivalPrice) {
            SetBuyReviveEnable(buy_revive, false);
            buytip.text = LanguageManager.GetString("Message_ReviveNoEnoughCoin");
        } else if (m_data.rdata.remaindBuyRevivalCount <= 0) {
            SetBuyReviveEnable(buy_revive, false);
            buytip.text = LanguageManager.GetString("Message_ReviveNoEnoughTimes");
        } else {
            SetBuyReviveEnable(buy_revive, true);
            buytip.text = LanguageManager.GetString("Message_BuyRevive");
        }
    }
    void CheckReviveCount() {
        showBuyRevivalCount = m_data.rdata.remaindBuyRevivalCount;
        revivetip.text = string.Format(LanguageManager.GetString("Message_ReviveTip"), showBuyRevivalCount);
        coinnum.text = m_data.rdata.buyRevivalPrice.ToString();
    }

    /// <summary>
    /// Reached while the revive countdown runs. It styles the panel for the connection state, shows
    /// the countdown and grows the bar as left_time falls toward zero.
    /// </summary>
    public void Reviving(float left_time, float max_time) {
        SetFreeReviveEnable(free_revive, false);
        // This must run before the timer is re-shown, because PauseRevival(true) hides the timer;
        // the timer comes back only on a later call made while connected.
        CheckConnState();
        if(!revivetime.gameObject.activeSelf&&m_data.rdata.robotStatus.connState)
            revivetime.gameObject.SetActive(true);
        // The text is written even when the timer is hidden, so it is current whenever the timer
        // reappears.
        revivetime.text = left_time.ToString()+"s";   
        if (m_data.rdata.robotStatus.connState) {
            // The accelerate title is shown when RFIDData.CheckHPPoint returns true for the
            // robot's RFID slots and its team value plus one.
            if (RFIDData.CheckHPPoint(m_data.rdata.rfidSlots, Utility.GetTeamByRobotId(m_data.rdata.robotID)+1)){
                        title.text = LanguageManager.GetString("Message_AccelerateRevival");
                    }else{
                        title.text = LanguageManager.GetString("Message_Reviving");
                    }
        } else {
            title.text = LanguageManager.GetString("Message_RevivPause");
        }
        if (!percent.activeSelf) {
            percent.SetActive(true);
        }
        // The bar's x scale is the finished fraction, e.g. left_time 6 and max_time 10 give 1 -
        // 0.6 = 0.4; a zero max_time gives an empty bar instead of dividing by zero.
        if (max_time != 0)
            forehpbar.transform.localScale = new Vector3(1-left_time/max_time, 0.8f, 1);
        else
            forehpbar.transform.localScale = new Vector3(0, 0.8f, 1);
       

    }

    /// <summary>
    /// Switches the panel to the ready view. Free revive is clickable only while connected, and the
    /// countdown and percent display are hidden.
    /// </summary>
    public void ReviveReady() {
        if (m_data.rdata.robotStatus.connState) {
            SetFreeReviveEnable(free_revive, true);
        } else {
            SetFreeReviveEnable(free_revive, false);
        }
        title.text = LanguageManager.GetString("Message_RevivReady");
        if (revivetime.gameObject.activeSelf)
            revivetime.gameObject.SetActive(false);
        if (percent.activeSelf) {
            percent.SetActive(false);
        }
    }

    /// <summary>
    /// Sends a request with type 1, which OnBuyRevivalAckLog logs as the coin revival; the outcome
    /// arrives only through BuyRevivalAck.
    /// </summary>
    void BuyRevive() {
        BuyRevivalTypeReq req = new BuyRevivalTypeReq();
        req.robotId = m_data.rdata.robotID;
        req.type = 1;
        var data = ProtoManager.StructToBytes(req);
        UINetManager.Instance.SendProto(ProtoDef.BuyRevivalReq, data);
    }
    /// <summary>
    /// Same request with type 0, the free revival in the ack log.
    /// </summary>
    void FreeRevive() {
        BuyRevivalTypeReq req = new BuyRevivalTypeReq();
        req.robotId = m_data.rdata.robotID;
        req.type = 0;
        var data = ProtoManager.StructToBytes(req);
        UINetManager.Instance.SendProto(ProtoDef.BuyRevivalReq, data);
    }
    /// <summary>
    /// Acts only when the state actually changes, so CheckAvailable can call it every frame. It
    /// needs children named CoinNum, Coin and Tip, the last with an Outline. A CrossFadeAlpha
    /// duration of 0 applies the alpha at once.
    /// </summary>
    void SetBuyReviveEnable(Button btn,bool active) {
        if (active != btn.interactable) {
            btn.interactable = active;
            if(active) {
                btn.transform.Find("CoinNum").GetComponent<Text>().CrossFadeAlpha(1f, 0, false);
                btn.transform.Find("Coin").GetComponent<Image>().CrossFadeAlpha(1f, 0, false);
                btn.transform.Find("Tip").GetComponent<Text>().color = new Color(0.356862754f,0.9333333f,0.584313750f);
                btn.transform.Find("Tip").GetComponent<Outline>().enabled = true;
            } else {
                btn.transform.Find("CoinNum").GetComponent<Text>().CrossFadeAlpha(0.5f, 0, false);
                btn.transform.Find("Coin").GetComponent<Image>().CrossFadeAlpha(0.5f, 0, false);
                btn.transform.Find("Tip").GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
                btn.transform.Find("Tip").GetComponent<Outline>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Unpausing restores the normal sprites and colours but does not re-show the timer; Reviving
    /// does that on its next call while connected.
    /// </summary>
    void PauseRevival(bool ispause) {
        if(ispause!=isPause) {
            isPause = ispause;
            if(ispause) {
                title.color = new Color (0.9725490f,0.8666667f,0.75686275f);
                title.gameObject.GetComponent<Outline>().effectColor = new Color(0.721568644f,0.580392154f,0.435294122f,0.19607843f);
                if(revivetime.gameObject.activeSelf)
                    revivetime.gameObject.SetActive(false);
                background.sprite = SpriteManager.Get("MaskTips-Ad-Yellow-320");
                forehpbar.sprite = SpriteManager.Get("revive_yellow");
            } else {
                title.color = new Color (0.803921580f,0.996078432f,0.8392157f);
                title.gameObject.GetComponent<Outline>().effectColor = new Color(0.603921592f,0.713725507f,0.6392157f,0.19607843f);
                background.sprite = SpriteManager.Get("MaskTips-Ad-320");
                forehpbar.sprite = SpriteManager.Get("revive");
            }
        }
    }
    /// <summary>
    /// Same change-only pattern as SetBuyReviveEnable; only the Tip child's alpha is faded.
    /// </summary>
    void SetFreeReviveEnable(Button btn,bool active) {
        if (active != btn.interactable) {
            btn.interactable = active;
            if(active) {
                btn.transform.Find("Tip").GetComponent<Text>().CrossFadeAlpha(1f, 0, false);
            } else {
                btn.transform.Find("Tip").GetComponent<Text>().CrossFadeAlpha(0.5f, 0, false);
            }
        }
    }
    /// <summary>
    /// If the cursor is hidden, restores the default cursor, unlocks and shows it, and clears
    /// GameManager's bReadUserInput flag.
    /// </summary>
    void CheckCursorEnable() {
        if(!Cursor.visible) {
            Cursor.SetCursor(null,Vector2.zero,CursorMode.Auto);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            GameManager.Instance.bReadUserInput = false;
        }
    }

    /// <summary>
    /// Only acks for this robot are handled; a result of 1 is logged as success, and any other
    /// value is logged with its code.
    /// </summary>
    void OnBuyRevivalAckLog(RecvProtoEvent ev) {
        BuyRevivalTypeAck ack = ev.proto as BuyRevivalTypeAck;
        if (ack.robotId == m_data.rdata.robotID) {
            if (ack.type == 0) {
                if (ack.result == 1)
                    Debuger.Log(DebugLogEnum.GAMESERVICE, "免费复活成功!");
                else
                    Debuger.Log(DebugLogEnum.GAMESERVICE, "免费复活失败!失败码:" + ack.result);
            } else if(ack.type==1) {
                if (ack.result == 1)
                    Debuger.Log(DebugLogEnum.GAMESERVICE, "金币复活成功!");
                else
                    Debuger.Log(DebugLogEnum.GAMESERVICE, "金币复活失败!失败码:" + ack.result);
            }
        }
    }
    /// <summary>
    /// notifier is null if Start never ran, and then there is nothing to unsubscribe.
    /// </summary>
    void OnDestroy() {
        if (notifier == null)
            return;
        notifier.RemoveEvent(ProtoDef.BuyRevivalAck, OnBuyRevivalAckLog);
    }
}
