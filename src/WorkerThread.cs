/*
 * Base for the program's worker threads: the constructor stores the loop and starts a background
 * thread running WorkerProc, which by default runs the loop.
 */
using System.Threading;

/// <summary>
/// 线程基类
/// </summary>
public class WorkerThread
{

    protected EventLoop m_loop;
    protected WorkerThread(EventLoop loop)
    {
        m_loop = loop;
        InitThread();
    }


    protected Thread m_thread;

    public void ExitThread()
    {
        m_thread.Abort();
    }

    public void ExitThreadAsync()
    {
        QuitAllThreadEvent ev = new QuitAllThreadEvent();
        m_loop.PostEvent(ev);
    }

    protected virtual void WorkerProc()
    {
        m_loop.Run();
    }

    protected void InitThread()
    {
        // The thread starts inside the base constructor, so WorkerProc can run before a derived
        // constructor body.
        m_thread = new Thread(WorkerProc);
        m_thread.IsBackground = true;
        m_thread.Start();
    }
}
