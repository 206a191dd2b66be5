/*
 * Tracks upgrade levels for owner-wide upgrades and per-restaurant waiter upgrades, saves them as
 * JSON in LocalCache and turns them into gameplay values through the config tables in
 * Res.ConfigLoader. Load must run before any getter, because it creates both level dictionaries
 * and fills the cached owner and waiter capacities. Each upgrade raises one level, saves the whole
 * dictionary, and then either recomputes a cached value or emits an event so listeners refresh.
 * Availability checks combine the next level's property, the upgrade cost and the GameManager's
 * current money.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class UpgradeService : Singleton<UpgradeService>
{
    // BOSS
    private Dictionary<Upgrade.UpgradeType, Upgrade.UpgradeData> bossLevels;
    /// <summary>
    /// Cached by UpdateBossCapacity after load and after each owner upgrade, so GetBossCapacity
    /// never reads the config.
    /// </summary>
    private int bossCapacity;

    // Waiter
    private Dictionary<int, int> waiterCapacitys = new Dictionary<int, int>();  // 门店Level和Capacity关联表
    /// <summary>
    /// Levels per upgrade type, then per id; an absent type or an absent id both count as level 0.
    /// </summary>
    private Dictionary<Upgrade.UpgradeType, Dictionary<int, Upgrade.UpgradeData>> waiterLevels;

    // === ======== === //

    public void Load()
    {
        // Both steps read the config tables to compute cached capacities, so the config must
        // already be loaded.
        InitBossLevel();
        InitWaiterLevel();
    }

    // === ======== === //

    public int GetLevel(Upgrade.UpgradeType type, int id = 0)
    {
        // Types up to BossTime go to the owner table and the rest to the per-id waiter table, so
        // id is ignored for owner upgrades.
        if (type <= Upgrade.UpgradeType.BossTime) return GetBossLevel(type);
        else return GetWaiterLevel(type, id);
    }

    public void UpgradeLevel(Upgrade.UpgradeType type, int id = 0)
    {
        // Uses the same split as GetLevel; this method only raises the level and neither checks
        // nor spends money.
        if (type <= Upgrade.UpgradeType.BossTime) UpgradeBossLevel(type);
        else UpgradeWaiterLevel(type, id);
    }

    /// <summary>
    /// Multiplies a base cost from the base config by a rate from the next level's property and
    /// truncates toward zero. For example, a base of 33 and a rate of 1.5 give 49.5, which is
    /// returned as 49. All three owner upgrades share rateBossCost, and any type not listed returns
    /// 0.
    /// </summary>
    public int GetUpgradeCost(Upgrade.UpgradeType type, UpgradeAsset.Property nextproperty)
    {
        int price = 0;
        BaseAsset baseAsset = Res.ConfigLoader.mBaseAsset;
        switch (type)
        {
            case Upgrade.UpgradeType.BossCapacity:
                price = (int)(baseAsset.baseBossCapCost * nextproperty.rateBossCost);
                break;
            case Upgrade.UpgradeType.BossCollect:
                price = (int)(baseAsset.baseBossEarnCost * nextproperty.rateBossCost);
                break;
            case Upgrade.UpgradeType.BossTime:
                price = (int)(baseAsset.baseBossTimeCost * nextproperty.rateBossCost);
                break;
            case Upgrade.UpgradeType.WaiterCapacity:
                price = (int)(baseAsset.baseWaiterCapCost * nextproperty.rateWaiterCapCost);
                break;
            case Upgrade.UpgradeType.WaiterHire:
                price = (int)(baseAsset.baseWaiterCost * nextproperty.rateWaiterCost);
                break;
            case Upgrade.UpgradeType.WaiterSpeed:
                price = (int)(baseAsset.baseWaiterSpeedCost * nextproperty.rateWaiterSpeedCost);
                break;
        }
        return price;
    }

    // ======== ======= //

    private void InitBossLevel()
    {
        string json = LocalCache.GetString("BossLevels", "");
        // A missing or empty saved string starts with no levels; otherwise the saved dictionary is
        // restored as is.
        if (string.IsNullOrEmpty(json)) bossLevels = new Dictionary<Upgrade.UpgradeType, Upgrade.UpgradeData>();
        else bossLevels = JsonConvert.DeserializeObject<Dictionary<Upgrade.UpgradeType, Upgrade.UpgradeData>>(json);
        UpdateBossCapacity();
    }

    private void SaveBossLevel()
    {
        LocalCache.SetString("BossLevels", JsonConvert.SerializeObject(bossLevels));
    }

    public int GetBossLevel(Upgrade.UpgradeType type)
    {
        if (!bossLevels.ContainsKey(type)) return 0;
        else return bossLevels[type].level;
    }

    public void UpgradeBossLevel(Upgrade.UpgradeType type)
    {
        // The first upgrade of a type creates its entry at level 1, continuing from the implicit
        // level 0.
        if (bossLevels.ContainsKey(type)) bossLevels[type].level++;
        else bossLevels[type] = new Upgrade.UpgradeData { id = (int)type, type = type, level = 1 };

        SaveBossLevel();
        // Capacity is recomputed after every owner upgrade type, but it only rereads the capacity
        // level, so other types leave it unchanged.
        UpdateBossCapacity();

        // Only the dining time change is broadcast; capacity and earnings changes are exposed here
        // only through their getters.
        if (type == Upgrade.UpgradeType.BossTime)
            Singleton<CustomEvent>.Instance.Emit("RefreshEatingTime");
    }

    public void UpdateBossCapacity()
    {
        int capLevel = GetBossLevel(Upgrade.UpgradeType.BossCapacity);
        // Uses the property at the current level, not the next one, and adds its rateBossCap to
        // the base capacity; for example, a base of 4 plus a rate of 2 gives 6.
        UpgradeAsset.Property ppt = Res.ConfigLoader.mUpgradeAsset.GetProperty(capLevel);
        bossCapacity = Res.ConfigLoader.mCommonAsset.capacityBase + ppt.rateBossCap;
    }

    public int GetBossCapacity()
    {
        return bossCapacity;
    }

    public float GetEatingTime()
    {
        int level = GetBossLevel(Upgrade.UpgradeType.BossTime);
        UpgradeAsset.Property ppt = Res.ConfigLoader.mUpgradeAsset.GetProperty(level);
        return Res.ConfigLoader.mCommonAsset.dinnerTime + ppt.rateBossTime;
    }

    public float GetEarnBuff()
    {
        int level = GetBossLevel(Upgrade.UpgradeType.BossCollect);
        UpgradeAsset.Property ppt = Res.ConfigLoader.mUpgradeAsset.GetProperty(level);
        // Returns the rate itself, without adding it to any base.
        return ppt.rateBossEarn;
    }

    public bool IsBossUpgradeAvaliable(Upgrade.UpgradeType type)
    {
        int level = GetBossLevel(type);
        // Capacity stops at capacityMax regardless of money; the other owner types are limited
        // only by the config running out of levels.
        if (type == Upgrade.UpgradeType.BossCapacity && level >= Res.ConfigLoader.mCommonAsset.capacityMax)
            return false;

        // A null property for the next level means the table has no further level, which also
        // makes the upgrade unavailable.
        UpgradeAsset.Property ppt = Res.ConfigLoader.mUpgradeAsset.GetProperty(level + 1);
        // Looks up the GameManager in the scene on every call, so a GameManager must exist
        // wherever this is used.
        int gold = GameObject.FindObjectOfType<GameManager>().GetMoneyAmount();
        return !(ppt == null || (gold < GetUpgradeCost(type, ppt)));
    }

    public bool IsBossUpgradeAvaliable()
    {
        // True if any one of the three owner upgrades can be bought now; evaluation stops at the
        // first hit.
        return IsBossUpgradeAvaliable(Upgrade.UpgradeType.BossCapacity) || 
            IsBossUpgradeAvaliable(Upgrade.UpgradeType.BossCollect) || 
            IsBossUpgradeAvaliable(Upgrade.UpgradeType.BossTime);
    }

    // ======== ======= //

    private void InitWaiterLevel()
    {
        string json = LocalCache.GetString("WaiterLevels", "");
        if (string.IsNullOrEmpty(json)) waiterLevels = new Dictionary<Upgrade.UpgradeType, Dictionary<int, Upgrade.UpgradeData>>();
        else waiterLevels = JsonConvert.DeserializeObject<Dictionary<Upgrade.UpgradeType, Dictionary<int, Upgrade.UpgradeData>>>(json);
        UpdateWaiterCapacity();
    }

    private void SaveWaiterLevel()
    {
        LocalCache.SetString("WaiterLevels", JsonConvert.SerializeObject(waiterLevels));
    }

    public int GetWaiterLevel(Upgrade.UpgradeType type, int id)
    {
        // Both the type and the id must be present; if either is missing, the level is 0.
        if (!waiterLevels.ContainsKey(type) || !waiterLevels[type].ContainsKey(id)) return 0;
        return waiterLevels[type][id].level;
    }

    public void UpgradeWaiterLevel(Upgrade.UpgradeType type, int id)
    {
        // Creates the inner dictionary and the entry on first use, both starting at level 1.
        if (waiterLevels.ContainsKey(type))
        {
            if (waiterLevels[type].ContainsKey(id)) 
                waiterLevels[type][id].level++;
            else
                waiterLevels[type][id] = new Upgrade.UpgradeData { type = type, id = id, level = 1 };
        }
        else
        {
            waiterLevels[type] = new Dictionary<int, Upgrade.UpgradeData>
            {
                { id, new Upgrade.UpgradeData { type = type, id = id, level = 1 } }
            };
        }

        SaveWaiterLevel();
        // A hire adds a waiter through an event, and a speed upgrade notifies listeners with the
        // id. A capacity upgrade refreshes the cached table directly, without an event.
        if (type == Upgrade.UpgradeType.WaiterHire) Singleton<CustomEvent>.Instance.Emit("AddWaiter");
        else if (type == Upgrade.UpgradeType.WaiterSpeed) Singleton<CustomEvent>.Instance.Emit("RefreshSpeed", id);
        else if (type == Upgrade.UpgradeType.WaiterCapacity) UpdateWaiterCapacity();
    }

    public void UpdateWaiterCapacity()
    {
        // The cache is cleared and rebuilt only when capacity levels exist; with none,
        // GetWaiterCapacity falls back to the base.
        if (waiterLevels.ContainsKey(Upgrade.UpgradeType.WaiterCapacity))
        {
            waiterCapacitys.Clear();
            foreach (var kvp in waiterLevels[Upgrade.UpgradeType.WaiterCapacity])   // 服务员-Level
            {
                // Like the owner capacity, this uses the property at the current level. For
                // example, a rateWaiterCap of 3 added to a baseWaiterCap of 5 gives 8.
                UpgradeAsset.Property ppt = Res.ConfigLoader.mUpgradeAsset.GetProperty(kvp.Value.level);
                waiterCapacitys.Add(kvp.Key, Res.ConfigLoader.mBaseAsset.baseWaiterCap + ppt.rateWaiterCap);
            }
        }
    }

    public int GetWaiterCapacity(int id)
    {
        if (!waiterCapacitys.ContainsKey(id))
            return Res.ConfigLoader.mBaseAsset.baseWaiterCap;

        return waiterCapacitys[id];
    }

    public int GetWaiterCount(int id)
    {
        // The hire level is the waiter count for that id, so each hire adds one waiter and no
        // hires means zero.
        if(waiterLevels.ContainsKey(Upgrade.UpgradeType.WaiterHire) &&
            waiterLevels[Upgrade.UpgradeType.WaiterHire].ContainsKey(id))
            return waiterLevels[Upgrade.UpgradeType.WaiterHire][id].level;

        return 0;
    }

    public int GetTotalWaiters()
    {
        // Sums hire levels across all ids; for example, levels 2 and 3 in two restaurants give 5.
        if (waiterLevels.ContainsKey(Upgrade.UpgradeType.WaiterHire))
        {
            int total = 0;
            foreach (var upgradeInfo in waiterLevels[Upgrade.UpgradeType.WaiterHire].Values)
            {
                total += upgradeInfo.level;
            }
            return total;
        }

        return 0;
    }

    public float GetWaiterSpeed(int id)
    {
        float baseSpeed = Res.ConfigLoader.mBaseAsset.baseWaiterSpeed;
        // Speed adds the current level's rateWaiterSpeed to the base; without a speed entry, the
        // base alone is returned.
        if (waiterLevels.ContainsKey(Upgrade.UpgradeType.WaiterSpeed) &&
            waiterLevels[Upgrade.UpgradeType.WaiterSpeed].ContainsKey(id))
        {
            UpgradeAsset.Property ppt = Res.ConfigLoader.mUpgradeAsset.GetProperty(waiterLevels[Upgrade.UpgradeType.WaiterSpeed][id].level);
            return baseSpeed + ppt.rateWaiterSpeed;
        }
        else
        {
            return baseSpeed;
        }
    }

    public bool IsWaiterUpgradeAvaliable(Upgrade.UpgradeType type, int id)
    {
        int level = GetWaiterLevel(type, id);
        // Waiter capacity shares capacityMax with the owner capacity, and hiring stops at
        // waiterMax; speed has no cap beyond the config's last level.
        if (type == Upgrade.UpgradeType.WaiterCapacity && level >= Res.ConfigLoader.mCommonAsset.capacityMax) return false;
        if (type == Upgrade.UpgradeType.WaiterHire && level >= Res.ConfigLoader.mCommonAsset.waiterMax) return false;

        UpgradeAsset.Property ppt = Res.ConfigLoader.mUpgradeAsset.GetProperty(level + 1);
        int gold = GameObject.FindObjectOfType<GameManager>().GetMoneyAmount();
        return !(ppt == null || (gold < GetUpgradeCost(type, ppt)));
    }

    public bool IsWaiterUpgradeAvaliable(int id = 0)
    {
        // A positive id checks only that restaurant; 0 or less scans ids 1 through 4 and returns
        // true at the first buyable upgrade.
        if (id > 0) return IsWaiterUpgradeAvaliable(Upgrade.UpgradeType.WaiterCapacity, id) 
                || IsWaiterUpgradeAvaliable(Upgrade.UpgradeType.WaiterHire, id)
                || IsWaiterUpgradeAvaliable(Upgrade.UpgradeType.WaiterSpeed, id);

        // 遍历全部餐厅
        for (int i = 1; i < 5; i++)
        {
            if (IsWaiterUpgradeAvaliable(Upgrade.UpgradeType.WaiterCapacity, i)
                || IsWaiterUpgradeAvaliable(Upgrade.UpgradeType.WaiterHire, i)
                || IsWaiterUpgradeAvaliable(Upgrade.UpgradeType.WaiterSpeed, i))
                return true;
        }
        return false;
    }
}
