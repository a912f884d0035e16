/*
 * Base state for a RemoteExchange, holding an integer status and its owner; both virtual hooks are
 * empty here.
 */
using UnityEngine.Networking;
using UnityEngine;

public class RemoteExchangeBaseStatus {
    public int status;

    protected RemoteExchange parent;


    public RemoteExchangeBaseStatus(RemoteExchange _parent) {
        parent = _parent;
    }

    public virtual void DoUpdate() {
    }

    public virtual void SetResult(bool success) {

    }

}
