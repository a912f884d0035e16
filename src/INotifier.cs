/*
 * Contract for adding and removing event handlers by id, sending events, and clearing
 * registrations.
 */
using System;

public interface INotifier
{
    void AddEvent(int id, Delegate handler);
    void AddEvent<T>(int id, Action<T> handler) where T : BaseEvent;
    void RemoveEvent(int id, Delegate handler);
    void SendEvent(BaseEvent ev);
    void Clear();
}
