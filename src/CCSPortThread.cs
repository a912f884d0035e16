/// <summary>
/// CCS 串口线程：按事件打开、关闭串口
/// </summary>
public class CCSPortThread : SerialWorkerThread
{
    public CCSPortThread(EventLoop loop) : base(loop)
    {
    }

    /// <summary>
    /// Runs on the worker thread: it registers both port handlers, serves the loop until it
    /// returns, and then closes the port.
    /// </summary>
    protected override void WorkerProc()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "CCSPortThread Start");
        // Handlers are registered on ThreadPool.CCSPortLoop, so open and close requests must be
        // posted to that loop.
        EventLoop eventloop = ThreadPool.CCSPortLoop;
        eventloop.AddEvent(EventDef.OpenCCSSerialPort, OnOpenPort);
        eventloop.AddEvent(EventDef.CloseCCSSerialPort, OnClosePort);

        // Blocks here until the loop receives its quit event.
        eventloop.Run();

        ClosePort();
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Exit CCSPortThread");
    }

    void OnOpenPort(OpenCCSSerialPortEvent ev)
    {
        OpenPort(ev.portname);
    }

    void OnClosePort(CloseCCSSerialPortEvent ev)
    {
        ClosePort();
    }
}
