/*
 * Stores per-level place properties. GetProperty maps a 1-based level onto the array and returns
 * null when the level exceeds its length.
 */
using System;
using UnityEngine;

[Serializable]
public class PlaceAsset : ScriptableObject
{
	public Property[] properties;

	public Property GetProperty(int lv)
	{
		if (properties.Length < lv)
        {
			return null;
		}

		return properties[lv - 1];
    }

	[Serializable]public class Property
	{
		public int level;

		/// <summary>
		/// 生产速度倍率成本(乘以unlockCost)
		/// </summary>
		public float rateCost;
	}
}
