/*
 * Stores an integer status and the owning panel, with empty virtual DoUpdate and OnDestroy hooks
 * that subclasses can override.
 */
using UnityEngine;

public class ExchangeBaseStatus2023
{
    public int status = 0;
    protected ExchangePanel2023 parent = null;

    public ExchangeBaseStatus2023(ExchangePanel2023 _parent)
    {
        parent = _parent;
    }

    public virtual void DoUpdate()
    {

    }

    public virtual void OnDestroy()
    {

    }
}
