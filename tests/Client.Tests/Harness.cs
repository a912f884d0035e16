using System;
using System.Diagnostics;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the runtime as the program does (server address first, then the thread pool and its
/// loops) and drains the main loop, which has no thread of its own.
/// </summary>
static class Harness
{
    static Harness()
    {
        ServerIPConfig.Instance.LoadConfig();
        ThreadPool.Instance.InitRongyuDownLinkThread();
        ThreadPool.Instance.InitSeriralThread();
        ThreadPool.Instance.InitVideoSeriralThread();
        ThreadPool.Instance.InitCCSSeriralThread();
    }

    public static void Start() { }

    public static void Drain()
    {
        BaseEvent ev;
        while ((ev = ThreadPool.MainLoop.GetEvent()) != null)
        {
            ThreadPool.MainLoop.SendEvent(ev);
        }
    }

    /// <summary>Drains the main loop until cond holds or the time is up.</summary>
    public static bool PumpUntil(Func<bool> cond, int ms = 5000)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (sw.ElapsedMilliseconds < ms)
        {
            Drain();
            if (cond())
            {
                return true;
            }
            Thread.Sleep(5);
        }
        return false;
    }
}
