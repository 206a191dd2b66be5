/*
 * Offline-earnings limits: a grace period in seconds taken off the time away, and a cap on the
 * seconds counted.
 */
using UnityEngine;

[System.Serializable]
public class OfflineAsset : ScriptableObject
{
    public int timeStart;
    public int timeMax;
}
