/*
 * Named publish-subscribe hub. On chains a handler onto the delegate stored under the name, Off
 * unchains it, and Emit calls every chained handler with the args array, which may be null. Once
 * OnDestroy sets the flag, all three calls do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomEvent : Singleton<CustomEvent>
{
    public delegate void OnNotice(string eventName, object[] args);
    Dictionary<string, Action<object[]>> eventMap = new Dictionary<string, Action<object[]>>();
    bool isDestroy;

    void OnDestroy()
    {
        isDestroy = true;
    }

    public void On(string eventName, Action<object[]> action)
    {
        if (isDestroy) return;
        if (eventMap.ContainsKey(eventName))
        {
            eventMap[eventName] += action;
        }
        else
        {
            eventMap.Add(eventName, action);
        }
    }

    public void Off(string eventName, Action<object[]> action)
    {
        if (isDestroy) return;
        if (eventMap.ContainsKey(eventName))
        {
            eventMap[eventName] -= action;
            // Removing the last handler leaves null, so the key is dropped and Emit then finds
            // nothing for that name.
            if (eventMap[eventName] == null)
            {
                eventMap.Remove(eventName);
            }
        }
    }

    public void Emit(string eventName, params object[] args)
    {
        if (isDestroy) return;
        if (eventMap.ContainsKey(eventName))
        {
            eventMap[eventName].Invoke(args);
        }
    }
}
