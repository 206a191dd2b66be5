/*
 * Timed rewards (JOBS 7, 8, 9, 10): flying cash, the limited-time gift, double earnings and the
 * auto cashier, each from its HUD button through its dialog and video to what it pays.
 */
using System.Linq;
using Res;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class RewardTests : GameTest
{
    /// <summary>
    /// Not cached: each use reads Singleton&lt;RewardService&gt;.Instance again, so a test that
    /// relaunches with Begin reaches whatever instance the singleton holds at that moment.
    /// </summary>
    static RewardService Rewards => Singleton<RewardService>.Instance;

    /// <summary>
    /// Counts whole seconds from the corrected clock TimeHelper.NowDate to the deadline. The int
    /// cast truncates toward zero, so 299.7 s left reads 299, and a deadline already past gives a
    /// negative number.
    /// </summary>
    static int SecondsLeft(System.DateTime deadline) => (int)(deadline - TimeHelper.NowDate).TotalSeconds;

    /// <summary>The Game scene with the rewards loaded, as MainScene's start button does.</summary>
    void Begin()
    {
        Launch(1);
        Rewards.Load();
        // One second of play passes before the caller looks at the HUD.
        Engine.Run(1);
    }

    static void Clock(string path, int seconds)
    {
        // A countdown can tick up to two seconds between its deadline being set and this check. So
        // the label may match the SecondToTime text for seconds, seconds − 1 or seconds − 2; for
        // 300 that is the texts for 300, 299 or 298.
        Assert.Contains(Text(path), new[] { 0, 1, 2 }.Select(s => TimeHelper.SecondToTime(seconds - s, true)));
    }

    [Fact]
    public void FlyingCashFliesAwayOrIsCaughtForAVideoAndPaid()
    {
        Begin();
        FlyAsset fly = ConfigLoader.mFlyAsset;
        Assert.True(Shown("FlyReward/Icon"));
        // Single() also fails the test unless exactly one CoolTimer exists, and a fill above zero
        // shows the wait for the next flyer is under way.
        Assert.True(Pointer.FindAll("Icon/CoolTimer").Single().GetComponent<Image>().fillAmount > 0);
        // Cutting the wait to 0.1 s brings the flyer inside the 0.5 s window instead of after the
        // configured delay.
        Rewards.nextFlyTimer = 0.1f;
        Assert.True(Engine.RunUntil(() => Shown("Flyer/ButtonReceive"), 0.5f));
        Assert.False(Shown("FlyReward/Icon"));
        // The amount offered is one of the config's reward list entries.
        Assert.Contains(Rewards.flyReward, fly.rewardList);
        var flyer = (RectTransform)GameObject.Find("Flyer").transform;
        Vector2 from = flyer.anchoredPosition;
        Engine.Run(fly.appearDuration / 2f);
        // Halfway through appearDuration, the flyer must be within 5 units of its start moved half
        // the canvas width right and half its height down. For a 720 by 1280 canvas that is 360
        // right and 640 down.
        Assert.True(Vector2.Distance(from + new Vector2(UICanvas.Size.x, -UICanvas.Size.y) / 2, flyer.anchoredPosition) < 5);
        // Waits for the other half of the flight plus 0.2 s of slack, by which time the uncaught
        // flyer has hidden itself.
        Assert.True(Engine.RunUntil(() => !Shown("Flyer"), fly.appearDuration / 2f + 0.2f));
        // Another second of play checks that the flyer stays gone rather than coming straight
        // back.
        Engine.Run(1);
        Assert.False(Shown("Flyer"));

        Rewards.nextFlyTimer = 0.1f;
        Assert.True(Engine.RunUntil(() => Shown("Flyer/ButtonReceive"), 0.5f));
        // The second flyer is caught this time, and it hides as soon as it is tapped.
        Assert.True(Pointer.Tap("Flyer/ButtonReceive"));
        Assert.False(Shown("Flyer"));
        // The reward dialog needs up to 2 s to appear after the catch.
        Assert.True(Engine.RunUntil(() => Shown("Reward(Clone)"), 2));
        Assert.Equal("X " + Rewards.flyReward, Text("Reward(Clone)/Value"));
        Assert.True(Pointer.Tap("Reward(Clone)/ButtonReceive"));
        // Money was zero in this run, so after the claim it equals exactly flyReward.
        Assert.Equal(Rewards.flyReward, Money);
        Assert.False(Shown("Reward(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LimitedGiftAppearsExpiresReturnsAndPaysByVideo()
    {
        Begin();
        LimitAsset limit = ConfigLoader.mLimitAsset;
        Assert.False(Shown("ButtonLimit"));
        // Hidden at first, the button appears by limit.firstAppear seconds of game time, and
        // Time.time confirms this to within 0.1 s.
        Assert.True(Engine.RunUntil(() => Shown("ButtonLimit"), limit.firstAppear));
        Assert.InRange(Time.time, limit.firstAppear - 0.1, limit.firstAppear + 0.1);
        // Left unclaimed, the button hides again after appearDuration, with 0.1 s of slack.
        Assert.True(Engine.RunUntil(() => !Shown("ButtonLimit"), limit.appearDuration + 0.1f));
        // An unclaimed showing schedules the next one autoInterval away; both values are rounded
        // to whole seconds before comparing.
        Assert.Equal(limit.autoInterval, Rewards.nextLimitTimer, 0);

        Rewards.nextLimitTimer = 0.1f;
        Assert.True(Engine.RunUntil(() => Shown("ButtonLimit"), 0.5f));
        Assert.True(Pointer.Tap("ButtonLimit"));
        Assert.Contains(Rewards.limitReward, limit.rewardList);
        Assert.Equal("X " + Rewards.limitReward, Text("Limit(Clone)/Value"));
        Assert.True(Pointer.Tap("Limit(Clone)/ButtonVideo"));
        // Money started at zero, so it equals limitReward once the video ends and the gift is
        // paid, within 2 s.
        Assert.True(Engine.RunUntil(() => Money == Rewards.limitReward, 2));
        Assert.False(Shown("Limit(Clone)"));
        Assert.False(Shown("ButtonLimit"));
        // A claim schedules the next showing rewardInterval away instead of autoInterval.
        Assert.Equal(limit.rewardInterval, Rewards.nextLimitTimer, 0);
        // The claim ends the display countdown, so it can't cut the interval short.
        Engine.Run(limit.appearDuration);
        // The timer has dropped by exactly the time run. With rewardInterval 300 and
        // appearDuration 10, it reads 290.
        Assert.Equal(limit.rewardInterval - limit.appearDuration, Rewards.nextLimitTimer, 0);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DoubleEarningsGrowByVideoUpToTheMaxShowTheirTimerAndAreSaved()
    {
        Begin();
        DoubleAsset dbl = ConfigLoader.mDoubleAsset;
        Assert.False(Shown("ButtonDouble"));
        Assert.True(Engine.RunUntil(() => Shown("ButtonDouble"), dbl.firstAppear));
        // Before any boost, the HUD label reads x2 rather than a countdown.
        Assert.Equal("x2", Text("ButtonDouble/Timer"));
        Assert.True(Pointer.Tap("ButtonDouble"));
        // One Step lets the dialog fill its timer, which reads 00:00 while no boost is active.
        Engine.Step();
        Assert.Equal("00:00", Text("Double(Clone)/Timer"));
        Assert.True(Pointer.Tap("Double(Clone)/ButtonVideo"));
        Assert.True(Engine.RunUntil(() => Rewards.IsDoubleEffective, 2));
        // A Step refreshes both labels before Clock reads them.
        Engine.Step();
        Clock("ButtonDouble/Timer", dbl.effectiveOnce);
        Clock("Double(Clone)/Timer", dbl.effectiveOnce);

        // The loop taps effectiveMax / effectiveOnce more videos, using integer division. With 300
        // and 1800 that is six taps, worth 1800 s on top of the first 300. The range check below
        // therefore shows the total is held at effectiveMax rather than reaching 2100.
        for (int i = 0; i < dbl.effectiveMax / dbl.effectiveOnce; i++)
        {
            System.DateTime before = Rewards.doubleDeadline;
            Assert.True(Pointer.Tap("Double(Clone)/ButtonVideo"));
            // Each tap waits for its video to end and move the deadline before the next tap.
            Assert.True(Engine.RunUntil(() => Rewards.doubleDeadline != before, 2));
        }
        Assert.InRange(SecondsLeft(Rewards.doubleDeadline), dbl.effectiveMax - 1, dbl.effectiveMax);

        // Relaunching keeps the boost: the button shows at once, and its clock has lost about the
        // second that Begin runs.
        Begin();
        Assert.True(Shown("ButtonDouble"));
        Clock("ButtonDouble/Timer", dbl.effectiveMax - 1);
        // LocalTimeDiff is in milliseconds, so this moves the corrected clock effectiveMax seconds
        // ahead, past the deadline; after one Step the label is back to x2.
        TimeHelper.LocalTimeDiff += dbl.effectiveMax * 1000;
        Engine.Step();
        Assert.Equal("x2", Text("ButtonDouble/Timer"));

        // After an expired boost, a later launch offers it again after the first-appear delay.
        Begin();
        Assert.False(Shown("ButtonDouble"));
        Assert.True(Engine.RunUntil(() => Shown("ButtonDouble"), dbl.firstAppear));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AutoCashierIsFreeAndGuidedOnceThenByVideoWithTheHudToggleOn()
    {
        Begin();
        AutoAsset auto = ConfigLoader.mAutoAsset;
        var toggle = GameObject.Find("ToggleAuto").GetComponent<ToggleButton>();
        GameObject mask = GuideManager.Instance.transform.Find("Mask").gameObject;
        Assert.False(toggle.IsOn);
        // The first use is free: the dialog's button shows its Free child instead of Video, with
        // the guide mask up.
        Assert.True(Pointer.Tap("ButtonAuto"));
        Assert.True(Shown("ButtonVideo/Free"));
        Assert.False(Shown("ButtonVideo/Video"));
        Assert.True(mask.activeSelf);
        // With no video wait, the tap grants the effect at once, closes the dialog, drops the mask
        // and records step 1 of the AutoCash guide.
        Assert.True(Pointer.Tap("Auto(Clone)/ButtonVideo"));
        Assert.True(Rewards.IsAutoEffective);
        Assert.False(DialogManager.Instance.IsDialogShowing);
        Assert.False(mask.activeSelf);
        Assert.True(GuideManager.Instance.CheckStep("AutoCash", 1));
        // The HUD toggle turns on a Step later, and its timer shows effectiveOnce.
        Engine.Step();
        Assert.True(toggle.IsOn);
        Clock("ToggleAuto/On/Timer", auto.effectiveOnce);

        Begin();
        // After the relaunch the toggle is looked up again, and reading on shows the effect was
        // saved.
        toggle = GameObject.Find("ToggleAuto").GetComponent<ToggleButton>();
        Assert.True(toggle.IsOn);
        Assert.True(Pointer.Tap("ButtonAuto"));
        // Once the free use is spent, the same dialog asks for a video.
        Assert.True(Shown("ButtonVideo/Video"));
        Assert.False(Shown("ButtonVideo/Free"));
        System.DateTime before = Rewards.autoDeadline;
        Assert.True(Pointer.Tap("Auto(Clone)/ButtonVideo"));
        // The deadline doesn't move on the tap itself, only when the video finishes.
        Assert.Equal(before, Rewards.autoDeadline);
        Assert.True(Engine.RunUntil(() => Rewards.autoDeadline != before, 2));
        // The second grant adds effectiveOnce to the time still left, so about twice that remains.
        // The 3 s of slack covers the relaunch and the video; with 300 s, anything from 597 to 600
        // passes.
        Assert.InRange(SecondsLeft(Rewards.autoDeadline), 2 * auto.effectiveOnce - 3, 2 * auto.effectiveOnce);
        // Unlike the free use, a video grant leaves the dialog open.
        Assert.True(Shown("Auto(Clone)"));

        // Jumps the corrected clock effectiveMax seconds ahead. After a Step the toggle turns off,
        // its timer hides and the open dialog reads 00:00.
        TimeHelper.LocalTimeDiff += auto.effectiveMax * 1000;
        Engine.Step();
        Assert.False(toggle.IsOn);
        Assert.False(Shown("ToggleAuto/On/Timer"));
        Assert.Equal("00:00", Text("Auto(Clone)/Timer"));
        Assert.Empty(Engine.Errors);
    }
}
