/*
 * Tracks each place point's remaining unlock cost and the set of unlocked point ids, and keeps
 * both lists in LocalCache as JSON. Load must run before any other member, because it creates the
 * lists and starts the coroutine that saves them. That coroutine checks every half second and
 * writes whichever list has been marked dirty. ChangePointCost lowers a point's cost and unlocks
 * it once the cost reaches zero, while UnlockPointByVideo unlocks a point directly.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Res;
using UnityEngine;

public class EarnService : Singleton<EarnService>
{
	List<int> pointRecords;
	List<int> unlockPoints;

	bool isRecordDirty;
	bool isUnlockDirty;

    public void Load()
    {
        string str = LocalCache.GetString("PointRecords", "");
		if (string.IsNullOrEmpty(str))
		{
			pointRecords = new List<int>();
			var unlockCost = ConfigLoader.mCommonAsset.unlockCost;
			foreach (var item in ConfigLoader.mPlaceAsset.properties)
			{
				// The first run seeds one cost per place property, in array order, truncated to
				// int; for example, rateCost 1.5 with unlockCost 100 gives 150.
				pointRecords.Add((int)(item.rateCost * unlockCost));
			}
			isRecordDirty = true;
		}
        else
            pointRecords = JsonConvert.DeserializeObject<List<int>>(str);

        str = LocalCache.GetString("UnlockPoints", "");
        if (string.IsNullOrEmpty(str))
            unlockPoints = new List<int>();
        else
            unlockPoints = JsonConvert.DeserializeObject<List<int>>(str);

        StartCoroutine(SaveAuto());
    }

    public bool IsPointUnlock(int id)
    {
		return unlockPoints.Contains(id);
    }

    #region 价格影响
    public int GetPointCost(int id)
    {
        // Ids are 1-based, so id 1 reads the record seeded from properties[0].
        return pointRecords[id - 1];
    }

    public int ChangePointCost(int id, int change)
    {
        pointRecords[id - 1] -= change;
		isRecordDirty = true;
        if (pointRecords[id - 1] <= 0 && !unlockPoints.Contains(id))
        {
			// The first call that leaves the cost at zero or below unlocks the point.
			unlockPoints.Add(id);
			isUnlockDirty = true;
		}
        return pointRecords[id - 1];
    }

	public void UnlockPointByVideo(int id)
	{
		unlockPoints.Add(id);
		isUnlockDirty = true;
	}
	#endregion

	public int GetUnlockPoints()
	{
		return unlockPoints.Count;
	}

    IEnumerator SaveAuto()
    {
		while (true)
		{
            yield return new WaitForSeconds(0.5f);

			// Each flag is cleared before its write, so a list goes back to disk only after a
			// later change.
			if (isRecordDirty)
			{
				isRecordDirty = false;
				LocalCache.SetString("PointRecords", JsonConvert.SerializeObject(pointRecords));
			}

            if (isUnlockDirty)
            {
                isUnlockDirty = false;
                LocalCache.SetString("UnlockPoints", JsonConvert.SerializeObject(unlockPoints));
            }
        }
    }
}
