/*
 * Platform dialogs. PopConfirm is the one-button alert: the message is logged and its only
 * choice, confirm, is taken.
 */
using System;
using UnityEngine;

public static class DeviceHelper
{
    public static void PopConfirm(string title, string text, string button, Action onConfirm)
    {
        Debug.Log($"{title}: {text} [{button}]");
        onConfirm?.Invoke();
    }
}
