/*
 * Base for the exchange panel's states: each state keeps its owning panel and a status number, and
 * a subclass overrides DoUpdate for per-update work.
 */
using UnityEngine;

/// <summary>
/// 兑换站界面（旧版 ExchangePanel）的状态基类
/// </summary>
public class ExchangeBaseStatus
{
    public int status = 0;
    protected ExchangePanel parent = null;

    public ExchangeBaseStatus(ExchangePanel _parent)
    {
        parent = _parent;
    }

    public virtual void DoUpdate()
    {

    }
}
