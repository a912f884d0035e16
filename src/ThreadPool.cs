/*
 * Owns the program's named event loops and the worker threads that serve them, as a lazily created
 * singleton. Constructing it registers the main loop and starts the videorecord, uiNet, redundancy
 * uplink and robot UDP threads. The serial port, redundancy downlink, video serial and CCS serial
 * threads start only when their Init method is called. Static properties resolve each loop by name
 * on first use with double-checked locking and cache it, and ExitAllSubThread asks every started
 * thread to quit.
 */
using System.Collections.Generic;
using System.Threading;

public class ThreadPool
{
    private static object m_lockNew = new object();
    private static ThreadPool m_ins = null;
    public static ThreadPool Instance
    {
        get
        {
            // The lock stays held while the constructor runs, so a worker thread started inside
            // InitThreadPool that reaches Instance waits here until m_ins is assigned instead of
            // building a second pool.
            if (m_ins == null)
            {
                lock (m_lockNew)
                {
                    if (m_ins == null)
                    {
                        // Assigned only after InitThreadPool returns, so the always-on threads
                        // have all been started by then.
                        m_ins = new ThreadPool();
                    }
                }
            }

            return m_ins;
        }
    }


    private object m_lockDic;
    /// <summary>
    /// Maps loop names to loops; every access takes m_lockDic, since the Init methods and the
    /// worker threads can reach it from different threads.
    /// </summary>
    private Dictionary<string, EventLoop> m_dic;
    private ThreadPool()
    {
        m_lockDic = new object();
        m_dic = new Dictionary<string, EventLoop>();
        InitThreadPool();
    }
    private void InitThreadPool()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "InitThreadPool");
        // Each loop is registered before its thread is created, because the WorkerThread
        // constructor starts the thread at once and its procedure looks the loop up by name.
        EventLoop loop = CreateEventLoop("main");
        loop.name = "main";

        EventLoop loopVideoRecord = CreateEventLoop("videorecord");
        loopVideoRecord.name = "videorecord";
        m_videorecordThread = new VideoRecordThread(loopVideoRecord);

        EventLoop loopUINet = CreateEventLoop("uiNet");
        loopUINet.name = "uiNet";
        m_uiNetThread = new UINetThread(loopUINet);

        EventLoop loopRedundancyUpLink = CreateEventLoop("redundancyUpLinkLoop");
        loopRedundancyUpLink.name = "redundancyUpLinkLoop";
        m_redundancyUpLinkThread = new RedundancyUpLinkThread(loopRedundancyUpLink);

        EventLoop loopRobotUDP = CreateEventLoop("robotUDPLoop");
        loopRobotUDP.name = "robotUDPLoop";
        m_robotUDPThread = new RobotUDPThread(loopRobotUDP);
    }

    public void InitSerialThread()
    {
        // A second call to any Init method finds the name taken, gets null from CreateEventLoop
        // and throws on the name assignment.
        EventLoop loopPort = CreateEventLoop("port");
        loopPort.name = "port";
        m_portThread = new SerialPortThread(loopPort);
    }

    public void InitRongyuDownLinkThread()
    {
        EventLoop loopRedundancyDownLink = CreateEventLoop("redundancyDownLinkLoop");
        loopRedundancyDownLink.name = "redundancyDownLinkLoop";
        m_redundancyDownLinkThread = new RedundancyDownLinkThread(loopRedundancyDownLink);
    }

    public void InitVideoSerialThread()
    {
        EventLoop loopVideoPort = CreateEventLoop("videoPort");
        loopVideoPort.name = "videoPort";
        m_videoPortThread = new VideoSerialPortThread(loopVideoPort);
    }
    
    public void InitCCSSerialThread()
    {
        EventLoop loopCCSPort = CreateEventLoop("ccsPort");
        loopCCSPort.name = "ccsPort";
        m_ccsThread = new CCSPortThread(loopCCSPort);
    }

    public EventLoop CreateEventLoop(string _name)
    {
        lock (m_lockDic)
        {
            // A duplicate name returns null rather than replacing the existing loop, so the first
            // loop registered under a name is kept.
            if (m_dic.ContainsKey(_name))
            {
                return null;
            }
            EventLoop loop = new EventLoop();
            m_dic.Add(_name, loop);
            return loop;
        }
    }


    public EventLoop GetEventLoop(string _name)
    {
        lock (m_lockDic)
        {
            // An unregistered name makes the dictionary indexer throw KeyNotFoundException; for
            // the optional loops this happens until their Init method has run.
            return m_dic[_name];
        }
    }


    /// <summary>
    /// Each stays null until the thread for that slot is created; they are kept so ExitAllSubThread
    /// can send quit requests.
    /// </summary>
    WorkerThread m_portThread;
    WorkerThread m_videoPortThread;
    WorkerThread m_uiNetThread;
    WorkerThread m_ccsThread;
    WorkerThread m_redundancyUpLinkThread;
    WorkerThread m_redundancyDownLinkThread;
    WorkerThread m_videorecordThread;
    WorkerThread m_robotUDPThread;

    private static EventLoop m_mainloop;
    public static EventLoop MainLoop
    {
        get
        {
            if (m_mainloop == null)
            {
                lock (m_lockMainLoop)
                {
                    if (m_mainloop == null)
                    {
                        // The pool's constructor runs here on first use if nothing created it
                        // earlier.
                        m_mainloop = ThreadPool.Instance.GetEventLoop("main");
                    }
                }
            }
            return m_mainloop;
        }
    }

    private static EventLoop m_portLoop;
    public static EventLoop PortLoop
    {
        get
        {
            // PortLoop throws until InitSerialThread has registered "port"; the exception leaves
            // the cache null, so a later access tries again.
            if (m_portLoop == null)
            {
                lock (m_lockPortLoop)
                {
                    if (m_portLoop == null)
                    {
                        m_portLoop = ThreadPool.Instance.GetEventLoop("port");
                    }
                }
            }
            return m_portLoop;
        }
    }

    private static EventLoop m_portCCSLoop;
    public static EventLoop CCSPortLoop
    {
        get
        {
            if (m_portCCSLoop == null)
            {
                lock (m_lockCCSPortLoop)
                {
                    if (m_portCCSLoop == null)
                    {
                        m_portCCSLoop = ThreadPool.Instance.GetEventLoop("ccsPort");
                    }
                }
            }
            return m_portCCSLoop;
        }
    }

    private static EventLoop m_videoPortLoop;
    public static EventLoop VideoPortLoop
    {
        get
        {
            if (m_videoPortLoop == null)
            {
                lock (m_lockVideoPortLoop)
                {
                    if (m_videoPortLoop == null)
                    {
                        m_videoPortLoop = Instance.GetEventLoop("videoPort");
                    }
                }
            }
            return m_videoPortLoop;
        }
    }

    private static EventLoop m_uiNetLoop;
    public static EventLoop UINetLoop
    {
        get
        {
            if (m_uiNetLoop == null)
            {
                lock (m_lockUINetLoop)
                {
                    if (m_uiNetLoop == null)
                    {
                        m_uiNetLoop = Instance.GetEventLoop("uiNet");
                    }
                }
            }
            return m_uiNetLoop;
        }
    }

    private static EventLoop m_VideoRecordLoop;
    public static EventLoop VideoRecordLoop
    {
        get
        {
            if (m_VideoRecordLoop == null)
            {
                lock (m_lockVideoRecordLoop)
                {
                    if (m_VideoRecordLoop == null)
                    {
                        m_VideoRecordLoop = Instance.GetEventLoop("videorecord");
                    }
                }
            }
            return m_VideoRecordLoop;
        }
    }


    private static EventLoop m_redundancyUpLinkLoop;
    public static EventLoop RedundancyUpLinkLoop
    {
        get
        {
            if (m_redundancyUpLinkLoop == null)
            {
                lock (m_lockRedundancyUpLinkLoop)
                {
                    if (m_redundancyUpLinkLoop == null)
                    {
                        m_redundancyUpLinkLoop = Instance.GetEventLoop("redundancyUpLinkLoop");
                    }
                }
            }
            return m_redundancyUpLinkLoop;
        }
    }

    private static EventLoop m_redundancyDownLinkLoop;
    public static EventLoop RedundancyDownLinkLoop
    {
        get
        {
            if (m_redundancyDownLinkLoop == null)
            {
                lock (m_lockRedundancyDownLinkLoop)
                {
                    if (m_redundancyDownLinkLoop == null)
                    {
                        m_redundancyDownLinkLoop = Instance.GetEventLoop("redundancyDownLinkLoop");
                    }
                }
            }
            return m_redundancyDownLinkLoop;
        }
    }

    private static EventLoop m_robotUDPLoop;
    public static EventLoop RobotUDPLoop
    {
        get
        {
            if (m_robotUDPLoop == null)
            {
                lock (m_lockRobotUDPLoop)
                {
                    if (m_robotUDPLoop == null)
                    {
                        m_robotUDPLoop = Instance.GetEventLoop("robotUDPLoop");
                    }
                }
            }
            return m_robotUDPLoop;
        }
    }

    /// <summary>
    /// These lock objects are static initializers, so they exist before any of the properties above
    /// can run, even though they are declared after them.
    /// </summary>
    private static object m_lockMainLoop = new object();
    private static object m_lockPortLoop = new object();
    private static object m_lockCCSPortLoop = new object();
    private static object m_lockVideoPortLoop = new object();
    private static object m_lockUINetLoop = new object();
    private static object m_lockVideoRecordLoop = new object();
    private static object m_lockRedundancyUpLinkLoop = new object();
    private static object m_lockRedundancyDownLinkLoop = new object();
    private static object m_lockRobotUDPLoop = new object();

    public void ExitAllSubThread()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Exist All SubThread");
        // The optional threads are null until their Init method runs, so each is checked; uiNet is
        // always created by the constructor.
        m_uiNetThread.ExitThreadAsync();

        if (m_portThread != null)
        {
            m_portThread.ExitThreadAsync();
        }
        if (m_videoPortThread != null)
        {
            m_videoPortThread.ExitThreadAsync();
        }

        if (m_ccsThread != null)
        {
            m_ccsThread.ExitThreadAsync();
        }

        if (m_videorecordThread != null)
        {
            m_videorecordThread.ExitThreadAsync();
        }

        if (m_redundancyUpLinkThread != null)
        {
            m_redundancyUpLinkThread.ExitThreadAsync();
        }

        if (m_redundancyDownLinkThread != null)
        {
            m_redundancyDownLinkThread.ExitThreadAsync();
        }

        if (m_robotUDPThread != null)
        {
            m_robotUDPThread.ExitThreadAsync();
        }

        // Quit requests are only queued; the method does not wait for any thread to end and just
        // sleeps 200 ms, so threads may still be running when it returns.
        Thread.Sleep(200);
    }
}
