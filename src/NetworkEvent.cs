/*
 * GameEvent base adding a ResponceReseived event that subclasses raise with a JSON node through
 * OnResponceReseived.
 */
using System;
using SimpleJSON;

public abstract class NetworkEvent : GameEvent {
    protected NetworkEvent() {
    }

    public event Action<JSONNode> ResponceReseived;

    protected void OnResponceReseived(JSONNode json) {
        if (ResponceReseived != null)
            ResponceReseived(json);
    }
}
