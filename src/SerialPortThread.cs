/// <summary>
/// 发射机串口线程：打开串口，写入键鼠状态，并把发出的状态交给主线程显示
/// </summary>
public class SerialPortThread : SerialWorkerThread
{
    public SerialPortThread(EventLoop loop) : base(loop)
    {
    }

    protected override void WorkerProc()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, "SerialPortThread Start");
        // Handlers go on ThreadPool.PortLoop rather than the loop given to the constructor, so
        // these events must be posted there.
        EventLoop eventloop = ThreadPool.PortLoop;
        eventloop.AddEvent(EventDef.OpenSerialPort, OnOpenPort);
        eventloop.AddEvent(EventDef.SendRCInputStatus, OnSendRCInputStatus);

        // Blocks here dispatching events; once Run returns, the port is closed before the thread
        // exits.
        eventloop.Run();

        ClosePort();
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Exit SerialPortThread");
    }

    void OnOpenPort(OpenSerialPortEvent ev)
    {
        OpenPort(ev.portname);
    }

    void OnSendRCInputStatus(SendRCInputStatusEvent ev)
    {
        // The input is echoed to the main loop for display only when WriteFrame succeeds, so a
        // closed port or failed write shows nothing.
        if (WriteFrame(ProtoDef.CMD_ID_INPUT_DEVICE_STATUS, ProtoManager.StructToBytes(ev.input)))
        {
            ThreadPool.MainLoop.PostEvent(new InputDeviceRecordRCEvent(ev.input));
        }
    }
}
