/*
 * Controls a four-tab remote exchange panel through swappable state objects. Start subscribes to
 * exchange results, game progress and login events, caches the tabs, and begins in
 * RemoteExchangeStatusInit on tab 1. Each frame, Update forwards to the current state's DoUpdate.
 * It then shows the panel at alpha 1 only while logged in, connected, in the Gaming progress and
 * with robot type 1 or 2. States call back into SetStatus, SetPanel and CheckCanRemoteExchange.
 * Exchange results reach the current state only while it is in the Result state.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class RemoteExchange : MonoBehaviour {
    //兑换项：1 远程补血，2 17mm 弹丸，3 42mm 弹丸（即 CheckCanRemoteExchange 的编号）
    public enum ExchangeMode {
        QyErjiAndXiaoyaoManyin = 1,
        SmallBullet = 2,
        BigBullet = 3,
    }
    private GameObject tab1;
    private GameObject tab2;
    private GameObject tab3;
    private GameObject tab4;
    [HideInInspector]
    public ClientDataManager m_data;
    /// <summary>
    /// Handlers added in Start are removed in OnDestroy.
    /// </summary>
    Notifier notifier;
    CanvasGroup canvasGroup;
    /// <summary>
    /// Current state object; it is null until Start calls SetStatus.
    /// </summary>
    RemoteExchangeBaseStatus cur_status;
    [HideInInspector]
    public int exchangemode = 0;
    [HideInInspector]
    public Color green;
    [HideInInspector]
    public Color red;

    /// <summary>
    /// Target canvas alpha for this frame, 0 or 1.
    /// </summary>
    private int display=0;
    #region 生命周期
    void Start() {
        display = 0;
        m_data = ClientDataManager.Instance;
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent(EventDef.ExchangeResultNotify, OnShowMessage);
        notifier.AddEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);
        notifier.AddEvent(EventDef.UILoginStatus, new Action<UILoginStatusEvent>(OnLoginStatus));
        tab1 = transform.Find("Tab1").gameObject;
        tab2 = transform.Find("Tab2").gameObject;
        tab3 = transform.Find("Tab3").gameObject;
        tab4 = transform.Find("Tab4").gameObject;
        canvasGroup = transform.GetComponent<CanvasGroup>();
        green = new Color(61f / 255, 244f / 255, 150f / 255);
        red = new Color(255f / 255, 55f / 255, 84f / 255);
        SetPanel(1);
        SetStatus(typeof(RemoteExchangeStatusInit));
    }
    void OnCurGameProgress(RecvProtoEvent ev) {
        CurrentProgress progress = ev.proto as CurrentProgress;
        // Entering the Gaming progress resets the panel to tab 1 and the initial state, discarding
        // any state in progress.
        if(progress.curProgress==(byte)GameProgressStatus.Gaming) {
            SetPanel(1);
            SetStatus(typeof(RemoteExchangeStatusInit));
        }
    }
    /// <summary>
    /// The type must derive from RemoteExchangeBaseStatus and have a constructor taking a
    /// RemoteExchange. Activator throws if that constructor is missing, and the as cast yields null
    /// for an unrelated type.
    /// </summary>
    public void SetStatus(Type type) {
        cur_status = null;
        cur_status = Activator.CreateInstance(type, new object[] { this }) as RemoteExchangeBaseStatus;
    }
    void OnLoginStatus(UILoginStatusEvent ev) {
        // Reacts only to the login-success message, hiding the panel for robot types other than 1
        // or 2; Update applies the same rule every frame.
        if (ev.msg == "登录成功") {
            if (m_data.rdata.robotType != 2 && m_data.rdata.robotType != 1) {
                canvasGroup.alpha = 0;
            }
        }
    }
    /// <summary>
    /// True when at least one of the three robot flags is nonzero, e.g. only canRemoteHeal = 1 is
    /// enough.
    /// </summary>
    public bool CanExchange() {
        if (m_data.rdata.canRemoteExchangeBigBullet == 0 && m_data.rdata.canRemoteExchangeSmallBullet == 0 && m_data.rdata.canRemoteHeal == 0)
            return false;
        return true;
    }
    void OnShowMessage(ExchangeResultNotifyEvent ev) {
        if (ev.robotid != m_data.rdata.robotID)
            return;
        // Only items 3, 4 and 5 are handled. Result 1 reports success and 0 reports failure, other
        // results are ignored, and nothing is forwarded unless the state is waiting in Result.
        if (ev.exchangeItem == 3 || ev.exchangeItem == 4 || ev.exchangeItem == 5) {
            if (ev.result == 1) {
                if(cur_status.status == RemoteExchangeState.Result) {
                    cur_status.SetResult(true);
                }
                
            } else {
                if(ev.result==0) {
                   
                    if(cur_status.status == RemoteExchangeState.Result) {
                        cur_status.SetResult(false);
                    }
                }
            }
        }

    }
    void Update() {
        // Starts each frame visible, then any failing condition below forces 0; the state's
        // DoUpdate still runs while the panel is hidden.
        display = 1;
        if (cur_status != null)
            cur_status.DoUpdate();
        if(m_data.LoginStatus!=(int)LoginState.ESTABLISHED) {
            display = 0;
        }
        if(!m_data.rdata.robotStatus.connState) {
            display = 0;
        }
        if(m_data.GameProgressStatus!=(byte)GameProgressStatus.Gaming) {
            display = 0;
        }
        if(m_data.rdata.robotType!=2&&m_data.rdata.robotType!=1) {
            display = 0;
        }
        if(canvasGroup.alpha!=display) {
            canvasGroup.alpha = display;
        }
    }
    /// <summary>
    /// Shows exactly one of the four tabs; any other number leaves all tabs as they are.
    /// </summary>
    public void SetPanel(int tab) {
        if(tab==1) {
            SetPanelActive(tab1, true);
            SetPanelActive(tab2, false);
            SetPanelActive(tab3, false);
            SetPanelActive(tab4, false);
        } else if(tab == 2) {
            SetPanelActive(tab1, false);
            SetPanelActive(tab2, true);
            SetPanelActive(tab3, false);
            SetPanelActive(tab4, false);
        } else if(tab == 3) {
            SetPanelActive(tab1, false);
            SetPanelActive(tab2, false);
            SetPanelActive(tab3, true);
            SetPanelActive(tab4, false);
        } else if(tab == 4) {
            SetPanelActive(tab1, false);
            SetPanelActive(tab2, false);
            SetPanelActive(tab3, false);
            SetPanelActive(tab4, true);
        }
    }
    /// <summary>
    /// The activeSelf guards skip redundant SetActive calls.
    /// </summary>
    public void SetPanelActive(GameObject panel,bool active) {
        if(active) {
            if(!panel.activeSelf) {
                panel.SetActive(active);
            }
        } else {
            if(panel.activeSelf) {
                panel.SetActive(false);
            }
        }
    }

    public void OnDestroy() {
        if (notifier == null)
            return;
        notifier.RemoveEvent(EventDef.ExchangeResultNotify, OnShowMessage);
        notifier.RemoveEvent(ProtoDef.CurGameProgressAck, OnCurGameProgress);
        notifier.RemoveEvent(EventDef.UILoginStatus, new Action<UILoginStatusEvent>(OnLoginStatus));
    }
    /// <summary>
    /// Index 1 is heal, 2 is the small bullet, and any other value is treated as the big bullet.
    /// Each condition can only clear the result. Small needs a package count of at least 1, the
    /// robot flag 1, 200 coins and a quota of 100, plus an extra shooter on robot type 2. Big needs
    /// a package, the flag, a robot type other than 1, 300 coins and a quota of 10; e.g. 250 coins
    /// pass the small check but fail the big one.
    /// </summary>
    public bool CheckCanRemoteExchange(int index) {
        bool canExchange = true;
        if (index == 1) {
            if (m_data.teamInfos[m_data.ClientTeamID].exchangeRemoteHealCount < 1 || m_data.rdata.canRemoteHeal != 1)
                canExchange = false;
        } else if (index == 2) {
            if (m_data.teamInfos[m_data.ClientTeamID].exchangeSmallBulletPackageCount < 1 || m_data.rdata.canRemoteExchangeSmallBullet != 1)
                canExchange = false;
            if(m_data.rdata.robotType == 2) {
                if (m_data.rdata.robotModule.hasExShooter) {
                    if (m_data.teamInfos[m_data.ClientTeamID].exchangeSmallBulletPackageCount < 1 || m_data.rdata.canRemoteExchangeSmallBullet != 1)
                        canExchange = false;
                } else {
                    canExchange = false;
                }
            }
            if(m_data.teamInfos[m_data.ClientTeamID].coinNum < 200)
                canExchange = false;
            if(m_data.teamInfos[m_data.ClientTeamID].SmallBulletQuotaNum < 100)
                canExchange = false;
        } else {
            if (m_data.teamInfos[m_data.ClientTeamID].exchangeBigBulletPackageCount < 1 || m_data.rdata.canRemoteExchangeBigBullet != 1)
                canExchange = false;
            if(m_data.rdata.robotType == 1) {
                canExchange = false;
            }
            if(m_data.teamInfos[m_data.ClientTeamID].coinNum < 300)
                canExchange = false;
            if(m_data.teamInfos[m_data.ClientTeamID].BigBulletQuotaNum < 10)
                canExchange = false;
        }
        return canExchange;
    }
    #endregion
}
