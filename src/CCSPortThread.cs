public class CCSPortThread : WorkerThread
{
    public CCSPortThread(EventLoop loop) : base(loop)
    {
    }
}
