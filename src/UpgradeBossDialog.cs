/*
 * Boss upgrade dialog that keeps its upgrade items in step with the player's money and, from time
 * to time, points a finger at one upgrade that is available. The items refresh when the dialog
 * opens and on each 'CurrencyUpdate' event, which is subscribed only between RegisterEvents and
 * UnRegisterEvents.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeBossDialog : Dialog
{
    [SerializeField]
    private UpgradeItem[] items;

    /// <summary>
    /// It starts at zero, so the first Update shows a hint at once; after that, one hint is shown
    /// every 20 s of frame time.
    /// </summary>
    private float checkTimer;

    protected override void OnPop(object[] args = null)
    {
        base.OnPop(args);
        foreach (var item in items)
        {
            item.RefreshLevel();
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
        // The null-conditional call lets unregistering go ahead even when no CustomEvent instance
        // is present.
        Singleton<CustomEvent>.Instance?.Off("CurrencyUpdate", OnCurrencyUpdate);
    }

    private void OnCurrencyUpdate(object[] args = null)
    {
        foreach (var item in items)
        {
            item.RefreshLevel();
        }
    }

    private void Update()
    {
        checkTimer -= Time.deltaTime;
        if (checkTimer <= 0)
        {
            checkTimer = 20;
            CheckTips();
        }
    }

    /// <summary>
    /// avaliableItems holds the items that can be upgraded right now; one of them is picked at
    /// random to show the finger hint.
    /// </summary>
    private void CheckTips()
    {
        List<UpgradeItem> avaliableItems = new List<UpgradeItem>();
        foreach (var item in items)
        {
            if (Singleton<UpgradeService>.Instance.IsBossUpgradeAvaliable(item.type))
            {
                avaliableItems.Add(item);
            }
        }
        if (avaliableItems.Count > 0)
        {
            avaliableItems[Random.Range(0, avaliableItems.Count)].ShowFinger();
        }
    }
}
