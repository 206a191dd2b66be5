/*
 * Settings for the double-earnings bonus; effectiveMax is the number of seconds that fills the
 * dialog's bar.
 */
using UnityEngine;
[System.Serializable]
public class DoubleAsset : ScriptableObject
{
    public int firstAppear;
    public int effectiveOnce;
    public int effectiveMax;
}
