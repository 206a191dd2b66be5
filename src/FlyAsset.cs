/*
 * Hands out fly rewards by reading from a pool filled from rewardList, in rounds of the pool's
 * size.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class FlyAsset : ScriptableObject
{
    public int appearDuration;
    public int coolDuration;
    public int[] rewardList;

    List<int> rewardPool = new List<int>();
    int count = 0;
    /// <summary>
    /// The pool is filled once from rewardList. Whenever count reaches a multiple of its size,
    /// UnOrderList runs on it, and values are then read in index order. With three rewards, call 1
    /// runs UnOrderList and reads index 0, calls 2 and 3 read indices 1 and 2, and call 4 runs
    /// UnOrderList again.
    /// </summary>
    public int GetReward()
    {
        if (rewardPool.Count <= 0)
        {
            foreach (var item in rewardList)
            {
                rewardPool.Add(item);
            }
        }

        if (count % rewardPool.Count == 0)
        {
            MathEx.UnOrderList(rewardPool);
        }
        count++;
        return rewardPool[(count-1) % rewardPool.Count];
    }
}
