/*
 * Drives a team's dart silo panel. Each frame it reads the silo record for the client's team from
 * ClientDataManager and picks a SiloStatus subclass from the online flag, the door status and the
 * cooldown. That state's DoUpdate then fills the panel's labels and keys. The states reach back
 * into this component's public fields and call SetPanelExpand, SetPanelSmall, SetYesAndNoEnable
 * and ControlGate. When a state sets siloAnimation, Update grows or shrinks the panel over several
 * frames. The component destroys itself once the login is no longer established.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class SiloItem : MonoBehaviour
{
    /// <summary>
    /// Current state object. It is null until the first silo record arrives and again while the
    /// silo is offline; in both cases Update skips the state step.
    /// </summary>
    SiloStatus siloStatus;
    public Text title;
    public Text SentOfLabel;
    public Text speed;
    public Text count;
    public Text keyLable;
    public Text validTiming;
    public GameObject no, yes, key, info,time, loading, bottomArea;
    public SiloBottom siloBottom;
    public Image background;
    [HideInInspector]
    public SiloDevStatus silo;
    /// <summary>
    /// Units per second that the background height and the bottom area move during the Spread and
    /// Shrink animations.
    /// </summary>
    public float animationSpeed;
    [HideInInspector]
    public ClientDataManager data;
    [HideInInspector]
    public SiloAnimation siloAnimation;

    float updateTimeSpan;

    /// <summary>
    /// Door status codes compared against silo.door_status in DoUpdate.
    /// </summary>
    private const int gate_opend = 0;
    private const int gate_closed = 1;
    private const int gate_running = 2;


    // Start is called before the first frame update
    void Start()
    {
        data = ClientDataManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (data.LoginStatus != (int)LoginState.ESTABLISHED)
        {
            // Leaving the established login removes the whole panel object, and the return keeps
            // the rest of this frame from touching data.
            Destroy(gameObject);
            return;
        }
        updateTimeSpan += Time.deltaTime;
        // Once the accumulated time exceeds 0.1 s, the silo record and the dart warning label are
        // refreshed on each frame.
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
            CheckDartSentof();
        }

        // The state update runs after DoUpdate, so a state chosen this frame draws at once.
        if (siloStatus!=null)
        {
            siloStatus.DoUpdate();
        }

        if (siloAnimation==SiloAnimation.Spread)
        {
            PlaySpreadAnimation();
        }

        if (siloAnimation==SiloAnimation.Shrink)
        {
            PlayShrinkAnimation();
        }

    }

    /// <summary>
    /// 检查导弹是否到达目标，动态设置面板状态
    /// </summary>
    void CheckDartSentof()
    {
        if (data.GameProgressStatus == (byte)GameProgressStatus.Gaming)
        {
            if (data.ClientTeamID == 0)
            {

                // Team 0 checks robot slot 8 and any other team checks slot 108. The warning shows
                // only when that robot is in sub-state 10 with no HP left.
                if (data.robotsData[8].robotStatus.deathSubState == 10
                    && data.robotsData[8].curHP <= 0)
                {
                    SentOfLabel.text = "<color=#ff0000>" + LanguageManager.GetString("DartState_ServerKill") + "</color>";
                }
                else
                {
                    SentOfLabel.text = "";
                }
           }
            else
            {
                if (data.robotsData[108].robotStatus.deathSubState == 10
                    && data.robotsData[108].curHP <= 0)
                {
                    SentOfLabel.text = "<color=#ff0000>" + LanguageManager.GetString("DartState_ServerKill") + "</color>";
                }
                else
                {
                    SentOfLabel.text = "";
                }
            }
        }
        else
        {
            SentOfLabel.text = "";
        }
    }

    void DoUpdate()
    {
        if (data.siloData.silotDevStatus != null)
        {
            // The array is indexed by ClientTeamID, so it must hold an entry for the client's
            // team.
            silo = data.siloData.silotDevStatus[data.ClientTeamID];
           
        }
        else
        {
            return;
        }

        // While the silo is offline this returns before the speed and count labels are refreshed,
        // so they keep their last values; no state runs, so the offline title stays.
        if (silo.online == 2)
        {
            title.text = LanguageManager.GetString("DartState_DartSilosOffline");
            siloStatus = null;
            return;
        }
        else if (silo.door_status == gate_closed)
        {
            if (silo.silo_cooldown > 0)
            {

                if (siloStatus == null || siloStatus.status != SiloSatusType.Freeze)
                {
                    SetStatus(typeof(SiloStatus_Freeze), new object[] { this });
                }
            }
            else
            {
                if (siloStatus == null || siloStatus.status != SiloSatusType.Close)
                {
                    SetStatus(typeof(SiloStatus_Close), new object[] { this });
                    SetPanelSmall();
                }
            }

        }
        else if (silo.door_status == gate_running)
        {
            // This branch has no type check, so a new Running state is created on each pass while
            // the door moves.
            SetStatus(typeof(SiloStatus_Running), new object[] { this });
        }
        else if (silo.door_status == gate_opend)
        {
            if (siloStatus == null || siloStatus.status != SiloSatusType.Opend)
            {
                SetStatus(typeof(SiloStatus_Opend), new object[] { this });
            }

        }

        // Raw speed is in tenths, so 185 becomes "18.5m/s".
        speed.text = string.Format("{0:F1}m/s", silo.speed / 10f);
        count.text = "" + silo.missileCount;
    }

    /// <summary>
    /// Builds the state by reflection. The type needs a constructor taking a single SiloItem, which
    /// the argument array supplies.
    /// </summary>
    void SetStatus(Type type, params object[] arryParas)
    {
        siloStatus = null;
        siloStatus = Activator.CreateInstance(type, arryParas) as SiloStatus;
    }

    /// <summary>
    /// 播放发射器状态自动改变的动画
    /// </summary>
    void PlaySpreadAnimation()
    {
        Vector2 size = background.rectTransform.sizeDelta;
        size.y += Time.deltaTime * animationSpeed;
        // Height is capped at 310 and the bottom area at -210. From the small layout both travel
        // 140 units, so with animationSpeed 700 and 0.02 s frames (14 units per frame) they finish
        // together after 10 frames.
        if (size.y > 310)
        {
            size.y = 310;
        }
        background.rectTransform.sizeDelta = size;

        Vector3 pos = bottomArea.transform.localPosition;
        pos.y += -Time.deltaTime * animationSpeed;
        if(pos.y < -210)
        {
            pos.y = -210;
        }
        bottomArea.transform.localPosition = pos;

        // Only when both ends are reached do the yes/no prompts appear and the animation stop.
        // That also lets F, N and Y work again in the Close state.
        if(size.y==310 && pos.y==-210)
        {
            no.SetActive(true);
            yes.SetActive(true);
            siloAnimation = SiloAnimation.None;
        }
    }

    /// <summary>
    /// 设置发射器状态到开打
    /// </summary>
    public void SetPanelExpand()
    {
        Vector2 backSize = background.rectTransform.sizeDelta;
        backSize.y = 310;
        background.rectTransform.sizeDelta = backSize;

        Vector2 pos = bottomArea.transform.localPosition;
        pos.y = -210;
        bottomArea.transform.localPosition = pos;
    }

    /// <summary>
    /// 播放状态自动变小的动画
    /// </summary>
    void PlayShrinkAnimation()
    {
        Vector2 size = background.rectTransform.sizeDelta;
        size.y -= Time.deltaTime * animationSpeed;
        if (size.y < 170)
        {
            size.y = 170;
        }
        background.rectTransform.sizeDelta = size;

        Vector3 pos = bottomArea.transform.localPosition;
        // Subtracting a negative step moves the bottom area up towards -70.
        pos.y -= -Time.deltaTime * animationSpeed;
        if (pos.y>-70)
        {
            pos.y = -70;
        }
        bottomArea.transform.localPosition = pos;

        // The animation ends once both the height and the position rest at the small-layout
        // values.
        if (size.y==170 && pos.y==-70)
        {
            siloAnimation = SiloAnimation.None;
        }
    }

    /// <summary>
    /// 状态设置到小的状态，直接设置本身的值
    /// </summary>
    public void SetPanelSmall()
    {
        SetYesAndNoEnable(false);

        Vector2 backSize = background.rectTransform.sizeDelta;
        backSize.y = 170;
        background.rectTransform.sizeDelta = backSize;

        Vector2 pos = bottomArea.transform.localPosition;
        pos.y = -70;
        bottomArea.transform.localPosition = pos;
    }

    public void SetYesAndNoEnable(bool enable)
    {
        no.SetActive(enable);
        yes.SetActive(enable);
    }

    public void ControlGate(int ctrl)
    {
        SiloCtrlReq req = new SiloCtrlReq();
        req.teamid = data.ClientTeamID;
        // The Close state passes 0, giving control code 2. The fire request in the Opend state
        // sends code 0 with a target instead.
        req.controlCode = (byte)(ctrl+2);
        byte[] bytes = ProtoManager.StructToBytes(req);
        UINetManager.Instance.SendProto(ProtoDef.SiloCtrlReq, bytes);
    }
}
