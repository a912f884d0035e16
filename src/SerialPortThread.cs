public class SerialPortThread : WorkerThread
{
    public SerialPortThread(EventLoop loop) : base(loop)
    {
    }
}
