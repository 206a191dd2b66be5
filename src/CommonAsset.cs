/*
 * Holds shared tuning numbers in a ScriptableObject asset, plus the level numbers that
 * IsLevelVideo tests by list membership.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CommonAsset : ScriptableObject
{
	public int capacityBase;
	public int capacityMax;
	public int waiterMax;
	public int collectOnce;
    public int collectTimes;
    public float dinnerTime;
    public int unlockCost;
    public List<int> videoLevels; // 关卡视频广告

    public bool IsLevelVideo(int lv)
    {
        return videoLevels.Contains(lv);
    }
}
