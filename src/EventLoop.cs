/*
 * Queues events from any thread and dispatches them by id on the thread that serves them.
 * PostEvent enqueues under a lock and wakes a waiting Run. Run blocks until an event arrives and
 * hands it to SendEvent, which calls every handler registered for that id on the calling thread.
 * GetEvent is a non-blocking poll of the same queue. Handlers are kept per id in registration
 * order, and the queue and the handler table have separate locks.
 */
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// 事件循环：任意线程投递，所属线程取出并分发给按 id 注册的处理函数
/// </summary>
public class EventLoop
{
    public string name;

    private readonly Queue<BaseEvent> m_queue = new Queue<BaseEvent>();
    private readonly Dictionary<int, List<Delegate>> m_handlers = new Dictionary<int, List<Delegate>>();

    public void PostEvent(BaseEvent ev)
    {
        lock (m_queue)
        {
            m_queue.Enqueue(ev);
            // Pulse wakes one thread blocked in Run's Wait, and it is issued inside the lock,
            // which Monitor requires.
            Monitor.Pulse(m_queue);
        }
    }

    /// <summary>
    /// Returns at once: the next event, or null when the queue is empty.
    /// </summary>
    public BaseEvent GetEvent()
    {
        lock (m_queue)
        {
            return m_queue.Count > 0 ? m_queue.Dequeue() : null;
        }
    }

    public void ClearEventQueue()
    {
        lock (m_queue)
        {
            m_queue.Clear();
        }
    }

    public void AddEvent(int id, Delegate handler)
    {
        lock (m_handlers)
        {
            if (!m_handlers.TryGetValue(id, out List<Delegate> list))
            {
                list = new List<Delegate>();
                m_handlers.Add(id, list);
            }
            // A duplicate registration adds the handler again, so it then runs twice per event.
            list.Add(handler);
        }
    }

    public void AddEvent<T>(int id, Action<T> handler) where T : BaseEvent
    {
        // The cast selects the Delegate overload instead of calling this method again.
        AddEvent(id, (Delegate)handler);
    }

    public void RemoveEvent(int id, Delegate handler)
    {
        lock (m_handlers)
        {
            if (m_handlers.TryGetValue(id, out List<Delegate> list))
            {
                // List.Remove drops only the first matching entry, so one call undoes one of
                // several duplicate registrations.
                list.Remove(handler);
            }
        }
    }

    /// <summary>
    /// Calls every handler registered for ev.id, on the calling thread. A handler that throws is
    /// logged and the others still run.
    /// </summary>
    public void SendEvent(BaseEvent ev)
    {
        Delegate[] handlers;
        lock (m_handlers)
        {
            if (!m_handlers.TryGetValue(ev.id, out List<Delegate> list))
            {
                return;
            }
            // The copy lets handlers add or remove handlers during dispatch without changing this
            // round.
            handlers = list.ToArray();
        }

        foreach (Delegate handler in handlers)
        {
            try
            {
                // A handler whose first parameter type does not accept the event's runtime type is
                // skipped with an error log; a handler with no parameters throws here and is
                // logged by the catch.
                if (handler.Method.GetParameters()[0].ParameterType.IsInstanceOfType(ev))
                {
                    handler.DynamicInvoke(ev);
                }
                else
                {
                    Debuger.LogError(DebugLogEnum.GAMESERVICE, "{0}: event {1} ({2}) does not fit {3}", name, ev.id, ev.GetType().Name, handler.Method.Name);
                }
            }
            catch (Exception e)
            {
                // DynamicInvoke wraps a handler's exception in a TargetInvocationException, so the
                // inner exception is logged when there is one.
                Exception inner = e.InnerException ?? e;
                Debuger.LogError(DebugLogEnum.GAMESERVICE, "{0}: handler {1} of event {2} threw {3}", name, handler.Method.Name, ev.id, inner);
            }
        }
    }

    /// <summary>
    /// Serves the loop on the calling thread until the quit event arrives.
    /// </summary>
    public void Run()
    {
        while (true)
        {
            BaseEvent ev;
            lock (m_queue)
            {
                // The loop guards against waking to an empty queue, e.g. when GetEvent on another
                // thread took the event first.
                while (m_queue.Count == 0)
                {
                    Monitor.Wait(m_queue);
                }
                ev = m_queue.Dequeue();
            }

            // The quit event ends Run without being dispatched, and events queued behind it stay
            // in the queue.
            if (ev.id == EventDef.QuitAllThread)
            {
                return;
            }
            SendEvent(ev);
        }
    }
}
