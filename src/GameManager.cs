using System.IO;
using UnityEngine;

/// <summary>
/// 程序入口：读取设置，启动线程与事件循环，连接服务器并登录；每帧在主线程处理主循环事件
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    //为 false 时不向机器人发送键鼠输入
    public bool bReadUserInput = true;

    private void Awake()
    {
        Instance = this;
        // The robot thread reads the server address as soon as the pool starts.
        ServerIPConfig.Instance.LoadConfig();
        ThreadPool pool = ThreadPool.Instance;
        pool.InitSerialThread();
        pool.InitRongyuDownLinkThread();
        pool.InitVideoSerialThread();
        pool.InitCCSSerialThread();
        VideoSerialPortManager.Instance.OpenPort(ReadSetting("VideoSerialPort"));
        ThreadPool.PortLoop.PostEvent(new OpenSerialPortEvent { portname = ReadSetting("SerialPort") });
    }

    private void Start()
    {
        UILoginManager.Instance.loginID = byte.Parse(ReadSetting("ClientID"));
        UINetManager.Instance.Connect(ServerIPConfig.Instance.ServerIP, int.Parse(ReadSetting("ServerPort")));
    }

    private void Update()
    {
        // Nothing else serves the main loop: its events are handled here, on the main thread.
        EventLoop loop = ThreadPool.MainLoop;
        BaseEvent ev;
        while ((ev = loop.GetEvent()) != null)
        {
            loop.SendEvent(ev);
        }
    }

    private void OnDestroy()
    {
        ThreadPool.Instance.ExitAllSubThread();
    }

    //StreamingAssets/Config/<name>.txt
    public static string ReadSetting(string name)
    {
        return File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Config", name + ".txt")).Trim();
    }
}
