/*
 * Settings for the limited-time reward: its timing values plus a list of amounts, one of which is
 * drawn at random.
 */
using UnityEngine;

[System.Serializable]
public class LimitAsset : ScriptableObject
{
    public int firstAppear;
    public int appearDuration;
    public int autoInterval;
    public int rewardInterval;
    public int[] rewardList;

    public int GetReward()
    {
        // This is a uniform pick, because the int Random.Range excludes the upper bound; an empty
        // list throws here.
        return rewardList[Random.Range(0, rewardList.Length)];
    }
}
