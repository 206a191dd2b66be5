/*
 * Shows the upgrade dialog for one restaurant's waiters. Opening it assigns the restaurant id to
 * every upgrade item, and currency changes refresh their levels. Every 20 seconds it picks one
 * buyable waiter upgrade at random and shows a pointing finger on it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeWaiterDialog : Dialog
{
    [SerializeField] private UpgradeItem[] items;

    private float checkTimer;   // 触发引导手部检查

    protected override void OnPop(params object[] args)
    {
        base.OnPop(args);
        // The first pop argument must be the restaurant id as an int; a missing argument or one of
        // another type throws.
        int id = (int)args[0];
        foreach(var item in items) 
        { 
            item.ID = id;
        }
    }

    protected override void RegisterEvents()
    {
        base.RegisterEvents();
        Singleton<CustomEvent>.Instance.On("CurrencyUpdate", OnCurrencyUpdate);
    }

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();
        Singleton<CustomEvent>.Instance?.Off("CurrencyUpdate", OnCurrencyUpdate);
    }

    private void OnCurrencyUpdate(params object[] args)
    {
        foreach (var item in items) 
        { 
            item.RefreshLevel();
        }
    }

    private void Update()
    {
        // checkTimer starts at 0, so the first check runs on the first frame; after that, the
        // timer resets to 20 seconds.
        checkTimer -= Time.deltaTime;
        if(checkTimer <= 0f)
        {
            checkTimer = 20f;
            CheckTips();
        }
    }

    /// <summary>
    /// 检查服务员升级条目是否可升级，若可以则随机选一条显示引导手指
    /// </summary>
    private void CheckTips()
    {
        // Availability is checked against the PlayerManager's current restaurant, not against the
        // id given in OnPop.
        int id = GameObject.FindObjectOfType<PlayerManager>().RestaurantID;
        List<UpgradeItem> avaliableItems = new List<UpgradeItem>();
        foreach (var item in items)
        {
            if (Singleton<UpgradeService>.Instance.IsWaiterUpgradeAvaliable(item.type, id))
                avaliableItems.Add(item);
        }
        if (avaliableItems.Count > 0)
            avaliableItems[Random.Range(0, avaliableItems.Count)].ShowFinger();
    }
}
