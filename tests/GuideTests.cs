/*
 * Guide and places (JOBS 14, 15): after the recorded Collect and Delivery steps the HUD guides the
 * auto cashier, then offers the Unlock step once money covers a locked place; places unlock when
 * paid off or by video and stay unlocked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class GuideTests : GameTest
{
    [Fact]
    public void AutoCashStepThenUnlockStepOnceMoneyCoversAPlace()
    {
        Launch(1);
        GuideManager.Instance.RunGuideStep(new GuideModel { id = "Collect" });
        GuideManager.Instance.RunGuideStep(new GuideModel { id = "Delivery" });
        Launch(1);
        var guide = GuideManager.Instance;
        int completed = 0;
        Singleton<CustomEvent>.Instance.On("GuideCompleted", a => completed++);
        Assert.True(Engine.RunUntil(() => Pointer.FindAll("Mask/Frame").Any(), 1));
        Assert.True(Pointer.Tap("ButtonAuto"));
        Assert.True(Pointer.Tap("ButtonVideo"));
        Assert.True(guide.CheckStep("AutoCash", 1));
        Assert.True(Singleton<RewardService>.Instance.IsAutoEffective);
        Assert.Equal(1, completed);

        Engine.Run(3);
        Assert.False(guide.CheckStep("Unlock", 0));
        Object.FindObjectOfType<GameManager>().AddMoney(200);
        Assert.True(Engine.RunUntil(() => guide.CheckStep("Unlock", 0), 2.1f));
        Assert.Equal(2, completed);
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
        Assert.Equal(0, earn.ChangePointCost(2, 300));
        Assert.True(earn.IsPointUnlock(2));
        earn.UnlockPointByVideo(3);
        Engine.Run(0.6f);
        Launch(1);
        earn = Singleton<EarnService>.Instance;
        Assert.Equal(new[] { false, true, true }, new[] { 1, 2, 3 }.Select(earn.IsPointUnlock));
        Assert.Equal(0, earn.GetPointCost(2));
    }
}
