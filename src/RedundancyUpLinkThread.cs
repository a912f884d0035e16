public class RedundancyUpLinkThread : WorkerThread
{
    public RedundancyUpLinkThread(EventLoop loop) : base(loop)
    {
    }
}
