/*
 * Wraps one EventLoop and records each handler it adds. Clear can then take off just those
 * handlers and leave other subscribers. Adds and removes go to both the loop and the record.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 在一个事件循环上注册处理函数，并记住它们，Clear 时一并移除
/// </summary>
public class Notifier : INotifier
{
    private readonly EventLoop m_loop;
    /// <summary>
    /// Kept in add order; adding the same id and handler twice stores two entries.
    /// </summary>
    private readonly List<KeyValuePair<int, Delegate>> m_registered = new List<KeyValuePair<int, Delegate>>();

    public Notifier(EventLoop loop)
    {
        m_loop = loop;
    }

    public void AddEvent(int id, Delegate handler)
    {
        m_loop.AddEvent(id, handler);
        m_registered.Add(new KeyValuePair<int, Delegate>(id, handler));
    }

    public void AddEvent<T>(int id, Action<T> handler) where T : BaseEvent
    {
        // The cast picks the non-generic overload; without it this call would resolve to itself
        // and recurse.
        AddEvent(id, (Delegate)handler);
    }

    public void RemoveEvent(int id, Delegate handler)
    {
        m_loop.RemoveEvent(id, handler);
        // List.Remove drops only the first pair equal in both id and delegate.
        m_registered.Remove(new KeyValuePair<int, Delegate>(id, handler));
    }

    /// <summary>
    /// Reaches every handler of the loop, not only this notifier's.
    /// </summary>
    public void SendEvent(BaseEvent ev)
    {
        m_loop.SendEvent(ev);
    }

    public void Clear()
    {
        foreach (KeyValuePair<int, Delegate> pair in m_registered)
        {
            m_loop.RemoveEvent(pair.Key, pair.Value);
        }
        m_registered.Clear();
    }
}
