/*
 * Drives the root canvas each frame. In Start, an RM client gets one video panel prefab, chosen by
 * VideoConfig.video_version. Each frame it measures frame rate, handles the F10 and F11 hotkeys,
 * and, by game state, switches the CPU video image between a black material and the blur material.
 * F10 opens a command panel whose send button encodes the typed text as UTF-8, sends it through
 * UINetManager and then destroys the panel. SetGuassianBlur and SetBlackTex compare against a
 * cached flag, so shader keywords and materials change only when the value changes.
 */
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Vectrosity;
using System.Text;
using System.Timers;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainCanvas : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it stays null until then and afterwards points at the last instance whose
    /// Start ran.
    /// </summary>
    public static MainCanvas self;

    public GameObject videoPanel;
    public GameObject videoPanel2019CPU;
    public GameObject videoPanel2019;

    GameObject videoPanel_obj;
    GameObject videoPanel2019CPU_obj;
    GameObject videoPanel2019_obj;

    RawImage videoPanel_img;
    RawImage videoPanel2019CPU_img;
    RawImage videoPanel2019_img;

    public Material guassianBlurCPU;
    public Material guassianBlurGPU;

    public Material blackTex;

    public GameObject prefGMGround;
    [HideInInspector]
    public GameObject gmGroundEntity;
    InputField m_field;
    Button sendBtn;

    /// <summary>
    /// Time of the last FPS sample in seconds since startup; it starts at 0, so the first reading
    /// appears once realtime reaches updateInterval.
    /// </summary>
    private float lastInterval;
    private int frames = 0;
    private float fps;
    public float updateInterval = 0.5f;
    bool mEnableFPS = false;

    /// <summary>
    /// Starts true so that the SetGuassianBlur(false) call in Start passes the change check and
    /// actually disables the keyword.
    /// </summary>
    bool isGuassianBlur = true;//default enable
    bool isBlackTex = false;//临时弹幕伪装

    INotifier notifier;//抄送对象

    public ClientDataManager m_data; 
    void Start()
    {
        // Cached here because CheckShowVideo reads it every frame from Update.
        m_data = ClientDataManager.Instance;
        self = this;

        // Non-RM clients get no video panel, so videoPanel2019CPU_img stays null and SetBlackTex
        // does nothing for them.
        if (ClientDataManager.Instance.isRMClient)
        {
            //实例化视频窗口panel
            if(VideoConfig.Instance.video_version == 0)//无回传视频
            {
                videoPanel_obj = Instantiate(videoPanel, transform, false);
            }
            else if(VideoConfig.Instance.video_version == 1)//CPU回传视频
            {
                // Only this branch stores a RawImage, the one image SetBlackTex turns black.
                videoPanel2019CPU_obj = Instantiate(videoPanel2019CPU, transform, false);
                videoPanel2019CPU_img = videoPanel2019CPU_obj.GetComponentInChildren<RawImage>();
            }
            else if(VideoConfig.Instance.video_version == 2)//GPU回传视频
            {
                videoPanel2019_obj = Instantiate(videoPanel2019, transform, false);
            }
        }

        notifier = new Notifier(ThreadPool.MainLoop);

        SetGuassianBlur(false);
    }

    void Update()
    {
        //计算FPS
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow >= lastInterval + updateInterval)
        {

            // Averages over the whole window rather than one frame: for example, 30 frames counted
            // across 0.5 seconds gives an fps of 60.
            fps = frames / (timeNow - lastInterval);
            frames = 0;
            lastInterval = timeNow;
        }
        if (Input.GetKeyDown(KeyCode.F11))
            mEnableFPS = !mEnableFPS;
        // The null check keeps F10 from stacking a second panel while one is open; closing sets
        // the field back to null.
        if (Input.GetKeyDown(KeyCode.F10) && gmGroundEntity == null)
            OnOpenGMGround();

        CheckShowVideo();
    }

    void OnOpenGMGround()
    {
        gmGroundEntity = GameObject.Instantiate(prefGMGround, transform, false);
        // The prefab must have its InputField on child 0 and a Button below it; the first Button
        // found gets the send handler.
        m_field = gmGroundEntity.transform.GetChild(0).GetComponent<InputField>();
        m_field.ActivateInputField();
        sendBtn = gmGroundEntity.GetComponentInChildren<Button>();
        sendBtn.onClick.AddListener(OnSendGMClicked);
    }

    void OnCloseGMGround()
    {
        //不论如何，点击退出按钮都可以关闭
        GameObject.Destroy(gmGroundEntity);
        gmGroundEntity = null;
    }

    void OnSendGMClicked()
    {
       // Sending empty text only closes the panel, with no network call.
       if(m_field.text.Length <= 0)
        {
            OnCloseGMGround();
            return;
        }

        Debuger.Log(DebugLogEnum.GAMESERVICE, new string[] { "Send: " + m_field.text });

        GameMangerCommand gmc = new GameMangerCommand();
        string str = m_field.text;
        m_field.text = "";
        gmc.cmd = Encoding.UTF8.GetBytes(str);
        // len counts the encoded bytes.
        gmc.len = (byte)gmc.cmd.Length;
        UINetManager.Instance.SendProto(ProtoDef.GMCommand, ProtoManager.StructToBytes(gmc));

        OnCloseGMGround();
    }

    /// <summary>
    /// 设置毛玻璃
    /// </summary>
    /// <param name="value"></param>
    public void SetGuassianBlur(bool value)
    {
        // Repeated calls with the same value are ignored; for video_version 0 the flag still
        // changes but no material is touched.
        if (isGuassianBlur != value)
        {
            isGuassianBlur = value;

            if (value)
            {
                if (VideoConfig.Instance.video_version == 1)
                {
                    guassianBlurCPU.EnableKeyword("EnableGaussianBlur");
                    Debuger.Log("Video", new string[] { " Enable blur CPU" });
                }
                else if (VideoConfig.Instance.video_version == 2)
                {
                    guassianBlurGPU.EnableKeyword("EnableGaussianBlur");
                    Debuger.Log("Video", new string[] { " Enable blur GPU" });
                }
            }
            else
            {
                if (VideoConfig.Instance.video_version == 1)
                {
                    guassianBlurCPU.DisableKeyword("EnableGaussianBlur");
                    Debuger.Log("Video", new string[] { " Disable blur CPU" });
                }
                else if (VideoConfig.Instance.video_version == 2)
                {
                    guassianBlurGPU.DisableKeyword("EnableGaussianBlur");
                    Debuger.Log("Video", new string[] { " Disable blur GPU" });
                }
            }

        }
    }

    /// <summary>
    /// 根据游戏状态，让视频发送一段时间的黑图
    /// </summary>
    void CheckShowVideo()
    {

        //红方 0
        if(m_data.rdata.robotType ==5 && m_data.ClientTeamID == 0
            && m_data.redAirplaneStatus.isFire != 1 
            && m_data.GameProgressStatus == (byte)GameProgressStatus.Gaming)
        {
            // Black is shown for robotType 5 during Gaming while the client's own airplane isFire
            // is not 1; team 0 reads the red status and team 1 reads the blue one.
            SetBlackTex(true);
        }
        //蓝方 1
        else if (m_data.rdata.robotType == 5 && m_data.ClientTeamID == 1
            && m_data.blueAirplaneStatus.isFire != 1
            && m_data.GameProgressStatus == (byte)GameProgressStatus.Gaming)
        {
            SetBlackTex(true);
        }
        else
        {
            // Any other team, robot type or game stage lands here and restores the blur material,
            // once per change.
            SetBlackTex(false);
        }
    }

    /// <summary>
    /// 设置当前视频为黑图
    /// </summary>
    /// <param name="value"></param>
    public void SetBlackTex(bool value)
    {
        // Guarded so the material is assigned once per change, not every frame, and only where
        // there is a CPU video image (version 1).
        if (isBlackTex != value && videoPanel2019CPU_img != null)
        {
            isBlackTex = value;

            if (value)
            {
                videoPanel2019CPU_img.material = blackTex;
            }
            else
            {
                // Turning black off puts the CPU blur material back, so its current blur keyword
                // state applies again.
                videoPanel2019CPU_img.material = guassianBlurCPU;
            }
           
        }
    }
    /// <summary>
    /// 输出Fps
    /// </summary>
    void OnGUI()
    {
        if (mEnableFPS)
        {
            // Drawn in a fixed screen rectangle at 200,40, sized 300 by 90, showing the unrounded
            // float.
            GUI.Label(new Rect(200, 40, 300, 90), new StringBuilder().Append(fps).ToString());
        }
    }
}
