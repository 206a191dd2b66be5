/*
 * Keeps a restaurant's waiters: as many as its hire level in UpgradeService, each instantiated
 * from the waiter prefab at spawnPos with the restaurant ID set before its Start. The first fill
 * runs after Restaurant.Start has passed the ID; each "AddWaiter" event tops the list up again.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaiterSpawner : BaseView
{
    [HideInInspector] public int restaurantID;
    [HideInInspector] public List<Waiter> waiters = new List<Waiter>();
    [SerializeField] private GameObject waiterPrefab;
    [SerializeField] private Transform spawnPos;

    private void Start()
    {
        // An Invoke runs after this frame's Starts, so Restaurant.Start has set restaurantID.
        Invoke("SpawnWaiters", 0);
    }

    private void SpawnWaiters()
    {
        while (waiters.Count < Singleton<UpgradeService>.Instance.GetWaiterCount(restaurantID))
        {
            Waiter waiter = Instantiate(waiterPrefab, transform).GetComponent<Waiter>();
            waiter.transform.position = spawnPos.position;
            waiter.restaurantID = restaurantID;
            waiters.Add(waiter);
        }
    }

    protected override void RegisterEvents()
    {
        base.RegisterEvents();
        Singleton<CustomEvent>.Instance.On("AddWaiter", OnAddWaiter);
    }

    protected override void UnRegisterEvents()
    {
        base.UnRegisterEvents();
        Singleton<CustomEvent>.Instance?.Off("AddWaiter", OnAddWaiter);
    }

    private void OnAddWaiter(object[] args = null)
    {
        SpawnWaiters();
    }
}
