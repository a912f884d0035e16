/*
 * Base for the redundancy link workers. On start the subclass registers its handlers. The thread
 * then polls its loop, dispatching each event, sleeping 1 ms when the loop is empty, and stopping
 * on the quit event. About once a second it reports the byte tally through SetSpeed and resets it.
 */
using System;
using System.Threading;

/// <summary>
/// 冗余链路线程基类：处理自己事件循环上的事件，每秒把本秒转发的字节数写入一次速率
/// </summary>
public abstract class RedundancyLinkThread : WorkerThread
{
    protected UInt32 m_bytes;   //本秒转发的字节数

    protected RedundancyLinkThread(EventLoop loop) : base(loop)
    {
    }

    protected abstract void RegisterEvents(EventLoop eventloop);

    protected abstract void SetSpeed(UInt32 bytesPerSecond);

    protected override void WorkerProc()
    {
        Debuger.Log(DebugLogEnum.GAMESERVICE, GetType().Name + " Start");
        RegisterEvents(m_loop);
        long speedTime = Environment.TickCount64;   //上次写入速率的时刻（毫秒）

        while (true)
        {
            // Checked on every pass, busy or idle, so the tally is reported even while no events
            // arrive.
            if (Environment.TickCount64 - speedTime >= 1000)
            {
                SetSpeed(m_bytes);
                m_bytes = 0;
                speedTime = Environment.TickCount64;
            }

            BaseEvent ev = m_loop.GetEvent();
            if (ev == null)
            {
                Thread.Sleep(1);
                continue;
            }
            // The quit event is not dispatched to handlers; the loop just ends.
            if (ev.id == EventDef.QuitAllThread)
            {
                break;
            }
            m_loop.SendEvent(ev);
        }
        Debuger.Log(DebugLogEnum.GAMESERVICE, "Exit " + GetType().Name);
    }
}
