/*
 * Per-level upgrade table, where the entry at index n holds the rates used for level n; the level
 * field plays no part in the lookup.
 */
using System;
using UnityEngine;

[Serializable]
public class UpgradeAsset : ScriptableObject
{
    public Property[] properties;

    public Property GetProperty(int lv)
    {
        // Returns null for any level past the end of the table, which callers treat as meaning
        // there is no further upgrade; a negative level throws.
        if (properties.Length <= lv)
        {
            return null;
        }
        return properties[lv];
    }

    [Serializable]
    public class Property
    {
        public int level;//等级
        public float rateBossCost;//老板升级消耗增长系数
        public float rateBossEarn;//老板收益增长值
        public float rateBossTime;//老板收银流程时间减免秒数
        public int rateBossCap;//老板包间上限增长值
        public float rateWaiterSpeedCost;//员工升级速度消耗增长系数
        public float rateWaiterSpeed;//服务员移动速度
        public float rateWaiterCapCost;//员工升级容量消耗增长系数
        public int rateWaiterCap;//服务员上菜容量基础值
        public float rateWaiterCost;//员工招聘消耗增长系数
    }
}
