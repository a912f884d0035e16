public class VideoSerialPortThread : WorkerThread
{
    public VideoSerialPortThread(EventLoop loop) : base(loop)
    {
    }
}
