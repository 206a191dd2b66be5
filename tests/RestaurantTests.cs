/*
 * Restaurant (JOBS 2, 3, 4, 6): a diner's whole cycle, cash piles and payment, the player walked
 * by the joystick with the camera behind, and upgrades reaching the waiters and diners on the floor.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class RestaurantTests : GameTest
{
    static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    [Fact]
    public void DinerIsSeatedServedEatsPaysAndLeaves()
    {
        Launch(1);
        // A fixed seed keeps which table and dish each diner gets the same from run to run.
        Random.InitState(1);
        Engine.Step();
        var counter = Find<FoodSpawner>();
        var dishes = counter.GetComponentsInChildren<Food>().OrderBy(f => f.foodIndex).ToArray();
        Assert.Equal(new[] { 0, 1 }, dishes.Select(f => f.foodIndex));
        // The counter holds dishes 0 and 1, each at its own spawn point.
        Assert.Equal(counter.foodSpawnPoint[1].position, dishes[1].transform.position);

        Singleton<UpgradeService>.Instance.UpgradeWaiterLevel(Upgrade.UpgradeType.WaiterHire, 1);
        var customers = Find<CustomerSpawner>().customers;
        Assert.True(Engine.RunUntil(() => customers.Count > 0, 2));
        Customer diner = customers[0];
        Table table = diner.table;
        Assert.Equal(Table.State.Reserved, table.state);
        Assert.Same(diner, table.customer);
        // Another diner arrives within about a second and reserves a different table.
        Engine.Run(1.1f);
        Assert.Equal(2, customers.Count);
        Assert.NotSame(table, customers[1].table);

        Assert.True(Engine.RunUntil(() => diner.state == Customer.State.Waiting, 20));
        Assert.Equal(Table.State.Occupied, table.state);
        Assert.Equal(table.chairTransform.position, diner.transform.position);
        Waiter waiter = Find<WaiterSpawner>().waiters.Single();
        Assert.True(Engine.RunUntil(() => waiter.state == Waiter.State.OnDeliveryWay, 20));
        // The waiter carries both dishes, and the diner's dish leaves that list when it is served.
        Assert.Equal(new[] { 0, 1 }, waiter.collectedFood.Select(f => f.foodIndex));

        Assert.True(Engine.RunUntil(() => diner.state == Customer.State.Eating, 20));
        Assert.Equal(diner.foodIndex, diner.food.foodIndex);
        Assert.DoesNotContain(diner.food, waiter.collectedFood);
        float served = Time.time;
        Assert.True(Engine.RunUntil(() => diner.state == Customer.State.OnExitWay, 20));
        // Eating lasts about 4 units of time before the diner heads for the exit.
        Assert.Equal(4f, Time.time - served, 1);
        Assert.True(diner.anim.GetBool("isVictory"));

        bool gone = false;
        Singleton<CustomEvent>.Instance.On("DestroyCustomer", a => gone |= a[0] == (object)diner);
        Assert.True(Engine.RunUntil(() => table.state == Table.State.Waiting, 5));
        Assert.Null(table.customer);
        var pile = Find<CashBatch>();
        Assert.Same(table, pile.table);
        // Placing the player on the pile collects it in one step: 20 money.
        Find<PlayerManager>().transform.position = pile.transform.position;
        Engine.Step();
        Assert.Equal(20, Money);
        Assert.True(Engine.RunUntil(() => gone, 20));
        Assert.False(diner.gameObject.activeSelf);
        // The despawned diner stays near the exit point and is removed from the spawner's list.
        Assert.True(Vector3.Distance(Find<CustomerSpawner>().exitTransform.position, diner.transform.position) < 2);
        Assert.DoesNotContain(diner, customers);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CashPilesArePaidByPlayerAndAutoCashierAndSaved()
    {
        Launch(1);
        Engine.Step();
        int updates = 0;
        Singleton<CustomEvent>.Instance.On("CurrencyUpdate", a => updates++);
        Table table = Find<Table>();
        table.AddCash();
        table.AddCash();
        var pile = Find<CashBatch>();
        // Two AddCash calls on one table stack into a single pile.
        Assert.Single(Object.FindObjectsOfType<CashBatch>());
        Transform player = GameObject.Find("Player").transform;
        player.position = pile.transform.position;
        Engine.Step();
        // Each cash gives 10 times 2, so two give 40, with one CurrencyUpdate for the whole
        // pickup.
        Assert.Equal(2 * 10 * 2, Money);
        Assert.False(pile.gameObject.activeSelf);
        Assert.Equal(1, updates);
        Assert.Equal("40", Text("Canvas/Money/Text"));

        player.position = Vector3.zero;
        Singleton<UpgradeService>.Instance.UpgradeLevel(Upgrade.UpgradeType.BossCollect);
        Singleton<RewardService>.Instance.AddDoubleOnce();
        Singleton<RewardService>.Instance.AddAutoOnce();
        table.AddCash();
        Assert.True(Engine.RunUntil(() => Money != 40, 2));
        // With the player away, the auto cashier collects the pile. The BossCollect level adds
        // 1.25 and the double reward another 2: 1 * 10 * 2 * 1.25 * 2 = 50, so the total is 90,
        // and the relaunch shows it was saved.
        Assert.Equal(40 + (int)(1 * 10 * 2 * 1.25f * 2), Money);

        Launch(1);
        Engine.Step();
        Assert.Equal(90, Money);
        Assert.Equal("90", Text("Canvas/Money/Text"));
    }

    [Fact]
    public void JoystickWalksThePlayerOutOfTheRestaurantWithTheCameraBehind()
    {
        Launch(1);
        Engine.Step();
        var player = Find<PlayerManager>();
        Transform camera = Find<CameraFollow>().transform;
        Assert.Equal(1, player.RestaurantID);
        // A 200 px drag to the right over 4 steps walks the player to x 12..18 at z -5, facing 90
        // degrees, and out of restaurant 1 into area 0.
        Assert.True(Pointer.Drag("Player", new Vector2(200, 0), 4, () => Engine.Step()));
        Vector3 at = player.transform.position;
        Assert.InRange(at.x, 12, 18);
        Assert.Equal(-5, at.z, 2);
        Assert.Equal(90, player.transform.eulerAngles.y, 1);
        Assert.Equal(0, player.RestaurantID);
        Engine.Run(2);
        // Once the drag ends the player stands still, and the camera settles 10 up and 8 behind.
        Assert.Equal(at, player.transform.position);
        Assert.True(Vector3.Distance(at + new Vector3(0, 10, -8), camera.position) < 0.1f);
    }

    [Fact]
    public void UpgradesReachWaitersAndDinersOnTheFloor()
    {
        Launch(1);
        var customers = Find<CustomerSpawner>().customers;
        Assert.True(Engine.RunUntil(() => customers.Any(c => c.state == Customer.State.Waiting), 10));
        var upgrades = Singleton<UpgradeService>.Instance;
        var waiters = Find<WaiterSpawner>().waiters;
        Assert.Empty(waiters);
        upgrades.UpgradeWaiterLevel(Upgrade.UpgradeType.WaiterHire, 1);
        upgrades.UpgradeWaiterLevel(Upgrade.UpgradeType.WaiterHire, 1);
        Assert.Equal(2, waiters.Count);
        Assert.All(waiters, w => Assert.Equal(1, w.restaurantID));
        Assert.True(Engine.RunUntil(() => waiters.All(w => w.state == Waiter.State.OnCollectWay), 2));
        upgrades.UpgradeWaiterLevel(Upgrade.UpgradeType.WaiterSpeed, 1);
        // One WaiterSpeed level sets every hired waiter's agent speed to 3.8.
        Assert.All(waiters, w => Assert.Equal(3.8f, w.GetComponent<NavMeshAgent>().speed, 3));

        var seated = customers.Where(c => c.state == Customer.State.Waiting).ToList();
        Assert.NotEmpty(seated);
        upgrades.UpgradeLevel(Upgrade.UpgradeType.BossTime);
        // BossTime shortens the eating time of diners already seated, from 4 to 3.75.
        Assert.All(seated, c => Assert.Equal(3.75f, c.eatingTime));
    }
}
