/*
 * Handlers are kept per message name in the order they were registered. RunListener calls each one
 * with the same payload, and names with no entry are logged and ignored.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The message bus: scripts register handlers under a message name and others run them with an
/// optional payload.
/// </summary>
public class MSGCenter : BaseAllSceneSingleton<MSGCenter>
{
    private Dictionary<string, List<Action<object>>> _listeners = new Dictionary<string, List<Action<object>>>();

    public void Register(string msg, Action<object> handler)
    {
        if (!_listeners.ContainsKey(msg))
        {
            _listeners[msg] = new List<Action<object>>();
        }
        // A handler already listed under the name is not added twice, so it runs once per message.
        if (!_listeners[msg].Contains(handler))
        {
            _listeners[msg].Add(handler);
        }
    }

    public void Remove(string msg, Action<object> handler)
    {
        if (_listeners.ContainsKey(msg))
        {
            _listeners[msg].Remove(handler);
        }
    }

    public void RunListener(string msg, object data = null)
    {
        if (!_listeners.ContainsKey(msg))
        {
            GameLog.Glog(this, "no listener for " + msg);
            return;
        }
        // Looping over a copy lets a handler register or remove handlers for this message mid-run.
        // Such changes take effect from the next run.
        foreach (Action<object> handler in _listeners[msg].ToArray())
        {
            handler(data);
        }
    }
}
