/*
 * Settings for the automatic-cash bonus; effectiveMax is the number of seconds that fills the
 * dialog's bar.
 */
using UnityEngine;
[System.Serializable]
public class AutoAsset : ScriptableObject
{
    public int effectiveOnce;
    public int effectiveMax;
}
