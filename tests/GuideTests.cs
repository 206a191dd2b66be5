/*
 * Guide and places (JOBS 14, 15): once a waiter has first collected and delivered a dish, the HUD
 * guides the auto cashier, then offers the Unlock step once money covers a locked place; places
 * unlock when paid off or by video and stay unlocked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Drives the tutorial and the unlockable places in restaurant scene 1. The first test hires a
/// waiter and waits for the Collect, Delivery, AutoCash and Unlock steps in order, counting
/// GuideCompleted events and checking the mask frame that points at the next button. The second
/// test pays place costs in parts and by video, then relaunches to show the state was kept.
/// </summary>
public class GuideTests : GameTest
{
    [Fact]
    public void AutoCashStepThenUnlockStepOnceMoneyCoversAPlace()
    {
        Launch(1);
        var guide = GuideManager.Instance;
        int completed = 0;
        Singleton<CustomEvent>.Instance.On("GuideCompleted", a => completed++);
        Singleton<UpgradeService>.Instance.UpgradeWaiterLevel(Upgrade.UpgradeType.WaiterHire, 1);
        Assert.True(Engine.RunUntil(() => guide.CheckStep("Collect", 0), 20));
        Assert.False(guide.CheckStep("Delivery", 0));
        // No frame is shown between Collect and Delivery; it appears only once Delivery completes.
        Assert.False(Pointer.FindAll("Mask/Frame").Any());
        Assert.True(Engine.RunUntil(() => guide.CheckStep("Delivery", 0), 30));
        // Collect and Delivery together raise one GuideCompleted event.
        Assert.Equal(1, completed);
        Assert.True(Engine.RunUntil(() => Pointer.FindAll("Mask/Frame").Any(), 1));
        Assert.True(Pointer.Tap("ButtonAuto"));
        // Tapping the auto button and then its video button completes AutoCash at state 1 and
        // turns on the auto cashier.
        Assert.True(Pointer.Tap("ButtonVideo"));
        Assert.True(guide.CheckStep("AutoCash", 1));
        Assert.True(Singleton<RewardService>.Instance.IsAutoEffective);
        Assert.Equal(2, completed);

        Engine.Run(3);
        Assert.False(guide.CheckStep("Unlock", 0));
        // 200 is the cost of place 1, so the money now covers it and Unlock completes.
        Object.FindObjectOfType<GameManager>().AddMoney(200);
        Assert.True(Engine.RunUntil(() => guide.CheckStep("Unlock", 0), 2.1f));
        Assert.Equal(3, completed);
        Assert.False(Pointer.FindAll("Mask/Frame").Any());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PlacesUnlockWhenPaidOffOrByVideoAndStaySaved()
    {
        Launch(1);
        var earn = Singleton<EarnService>.Instance;
        Assert.Equal(new[] { 200, 500, 1000 }, new[] { 1, 2, 3 }.Select(earn.GetPointCost));
        Assert.Equal(300, earn.ChangePointCost(2, 200));
        Assert.False(earn.IsPointUnlock(2));
        // Place 2 costs 500: paying 200 leaves 300, and paying 300 more leaves 0 and unlocks it. A
        // further 50 gives -50.
        Assert.Equal(0, earn.ChangePointCost(2, 300));
        Assert.True(earn.IsPointUnlock(2));
        Assert.Equal(-50, earn.ChangePointCost(2, 50));
        earn.UnlockPointByVideo(3);
        // Places 2 and 3 are unlocked, place 1 is not.
        Assert.Equal(2, earn.GetUnlockPoints());
        Engine.Run(0.6f);
        Launch(1);
        earn = Singleton<EarnService>.Instance;
        Assert.Equal(new[] { false, true, true }, new[] { 1, 2, 3 }.Select(earn.IsPointUnlock));
        Assert.Equal(-50, earn.GetPointCost(2));
    }
}
