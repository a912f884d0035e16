public class RedundancyDownLinkThread : WorkerThread
{
    public RedundancyDownLinkThread(EventLoop loop) : base(loop)
    {
    }
}
