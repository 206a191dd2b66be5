/*
 * Object pool (JOBS 19): ObjectPoolManager from its Resources prefab spawns by group and name,
 * reuses despawned instances, and puts parentless spawns under TempPool.
 */
using Pool;
using UnityEngine;
using Xunit;

public class PoolTests : GameTest
{
    [Fact]
    public void SpawnReusesDespawnedInstances()
    {
        Launch();
        var pool = ObjectPoolManager.Instance;
        Transform cash = pool.Spawn(new SpawnParam { id = GroupID.Money, name = "MoneyBatch" });
        Assert.NotNull(cash.GetComponent<CashBatch>());
        Assert.Same(ObjectPoolManager.TempPool, cash.parent);
        var counter = new GameObject("Counter").transform;
        var burger = new SpawnParam { id = GroupID.Food, name = "Burger", parent = counter };
        Transform a = pool.Spawn(burger);
        Assert.Same(counter, a.parent);
        pool.Despawn(a);
        Assert.False(a.gameObject.activeSelf);
        Assert.NotSame(counter, a.parent);
        Assert.Same(a, pool.Spawn(burger));
        Assert.Same(counter, a.parent);
        Assert.NotSame(a, pool.Spawn(burger));
        Assert.Null(pool.Spawn(new SpawnParam { id = GroupID.Food, name = "Pizza" }));
    }
}
