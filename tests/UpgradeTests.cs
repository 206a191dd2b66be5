/*
 * Upgrades (JOBS 5, 6): the boss and waiter dialogs opened from the HUD toggles, bought with money
 * or by video, hinted, capped and saved.
 */
using System.Linq;
using Res;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : GameTest
{
    /// <summary>
    /// A level's price is the base cost times that level's rateBossCost, truncated by the int cast;
    /// for example, 100 × 1.5 gives 150.
    /// </summary>
    static int Cost(float baseCost, int level) => (int)(baseCost * ConfigLoader.mUpgradeAsset.GetProperty(level).rateBossCost);

    static void Free(string item, int level)
    {
        Assert.True(Pointer.Tap(item + "/ButtonFree"));
        // Waits up to 2 s for the video to finish and the level label to read Lv.level.
        Assert.True(Engine.RunUntil(() => Text(item + "/Level") == "Lv." + level, 2));
    }

    [Fact]
    public void BossUpgradesAreBoughtOrFreeByVideoHintedCappedAndSaved()
    {
        Launch(1);
        Engine.Step();
        var money = Object.FindObjectOfType<GameManager>();
        var toggle = GameObject.Find("ToggleBoss").GetComponent<ToggleButton>();
        Assert.True(Pointer.Tap("ToggleBoss"));
        // Records when the dialog opened, because the cost-button hint is timed from this moment.
        float opened = Time.time;
        Engine.Step();
        Assert.True(toggle.IsOn);
        Assert.Equal("Lv.0", Text("BossCollect/Level"));
        Assert.Equal("+0", Text("BossCollect/Value"));
        // The cost label shows the price of level 1.
        Assert.Equal(Cost(ConfigLoader.mBaseAsset.baseBossEarnCost, 1).ToString(), Text("BossCollect/ButtonCost/Cost"));

        // With no money, the tap leaves the level unchanged. Instead it shows a toast containing a
        // fixed phrase and a finger on the free button.
        Assert.True(Pointer.Tap("BossCollect/ButtonCost"));
        Assert.Contains("免费升级", Text("Toast/Text"));
        Assert.True(Shown("BossCollect/ButtonFree/Finger"));
        Assert.Equal("Lv.0", Text("BossCollect/Level"));
        // The finger on the free button hides after about 3 s.
        Engine.Run(3.1f);
        Assert.False(Shown("BossCollect/ButtonFree/Finger"));
        Free("BossCollect", 1);
        // The free upgrade spends nothing; level 1 shows +5.
        Assert.Equal(0, money.collectedMoney);
        Assert.Equal("+5", Text("BossCollect/Value"));
        Assert.False(Shown("ToggleBoss/Red Tag"));

        int cost = Cost(ConfigLoader.mBaseAsset.baseBossEarnCost, 2);
        // Adding the level-2 price plus 10 makes the upgrade affordable, and the red tag appears
        // within 1.1 s.
        money.AddMoney(cost + 10);
        Assert.True(Engine.RunUntil(() => Shown("ToggleBoss/Red Tag"), 1.1f));
        Assert.False(Shown("ButtonCost/Finger"));
        // The finger on the cost button appears only at 20 s after the dialog opened, within 0.1
        // s.
        Assert.True(Engine.RunUntil(() => Shown("ButtonCost/Finger"), 20));
        Assert.Equal(20, Time.time - opened, 0.1);
        Assert.True(Pointer.Tap("BossCollect/ButtonCost"));
        Assert.Equal("Lv.2", Text("BossCollect/Level"));
        // Buying at that price leaves exactly the extra 10, and the HUD money text agrees.
        Assert.Equal(10, money.collectedMoney);
        Assert.Equal("10", Text("Money/Text"));
        Assert.True(Engine.RunUntil(() => !Shown("ToggleBoss/Red Tag"), 1.1f));

        int max = ConfigLoader.mCommonAsset.capacityMax;
        for (int level = 1; level <= max; level++)
            Free("BossCapacity", level);
        // At capacityMax both the cost and free buttons hide.
        Assert.False(Shown("BossCapacity/ButtonCost"));
        Assert.False(Shown("BossCapacity/ButtonFree"));
        Assert.True(Pointer.Tap("ButtonClose"));
        // Closing the dialog turns the HUD toggle back off.
        Assert.False(toggle.IsOn);
        Assert.False(DialogManager.Instance.IsDialogShowing);

        Launch(1);
        Engine.Step();
        Assert.True(Pointer.Tap("ToggleBoss"));
        // After a relaunch the bought and free levels are both still there.
        Assert.Equal("Lv.2", Text("BossCollect/Level"));
        Assert.Equal("Lv." + max, Text("BossCapacity/Level"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WaiterUpgradesHireSpeedAndCapacityPerRestaurantUpToTheCaps()
    {
        Launch(1);
        Engine.Run(1);
        var waiters = Object.FindObjectOfType<WaiterSpawner>().waiters;
        var money = Object.FindObjectOfType<GameManager>();
        BaseAsset costs = ConfigLoader.mBaseAsset;
        // The hire price for level 1 is the base waiter cost times that level's rateWaiterCost.
        int hire = (int)(costs.baseWaiterCost * ConfigLoader.mUpgradeAsset.GetProperty(1).rateWaiterCost);
        money.AddMoney(hire);
        Assert.True(Pointer.Tap("ToggleWaiter"));
        Assert.Equal("Lv.0", Text("WaiterHire/Level"));
        Assert.Equal(hire.ToString(), Text("WaiterHire/ButtonCost/Cost"));
        Assert.True(Pointer.Tap("WaiterHire/ButtonCost"));
        // Paying the exact price leaves zero and hires one waiter.
        Assert.Equal(0, money.collectedMoney);
        Assert.Equal("Lv.1", Text("WaiterHire/Level"));
        Assert.Single(waiters);

        Free("WaiterSpeed", 1);
        float speed = ConfigLoader.mUpgradeAsset.GetProperty(1).rateWaiterSpeed;
        Assert.Equal("+" + speed, Text("WaiterSpeed/Value"));
        // The hired waiter's NavMeshAgent speed becomes the base speed plus the level-1 rate.
        Assert.Equal(costs.baseWaiterSpeed + speed, waiters[0].GetComponent<UnityEngine.AI.NavMeshAgent>().speed, 3);
        int max = ConfigLoader.mCommonAsset.waiterMax;
        for (int level = 2; level <= max; level++)
            Free("WaiterHire", level);
        // Each hire level adds one waiter up to waiterMax, after which the free button hides.
        Assert.Equal(max, waiters.Count);
        Assert.False(Shown("WaiterHire/ButtonFree"));
        max = ConfigLoader.mCommonAsset.capacityMax;
        for (int level = 1; level <= max; level++)
            Free("WaiterCapacity", level);
        Assert.False(Shown("WaiterCapacity/ButtonCost"));
        // Capacity for restaurant 1 at the cap is the base capacity plus the max level's
        // rateWaiterCap.
        Assert.Equal(costs.baseWaiterCap + ConfigLoader.mUpgradeAsset.GetProperty(max).rateWaiterCap, Singleton<UpgradeService>.Instance.GetWaiterCapacity(1));

        Assert.True(Pointer.Tap("ButtonClose"));
        // From this position the dialog shows a different restaurant: its hire level starts at
        // Lv.0 and its capacity can still be bought.
        GameObject.Find("Player").transform.position = new Vector3(15, 0, -5);
        Assert.True(Pointer.Tap("ToggleWaiter"));
        Assert.Equal("Lv.0", Text("WaiterHire/Level"));
        Assert.True(Shown("WaiterCapacity/ButtonCost"));
        Assert.Empty(Engine.Errors);
    }
}
