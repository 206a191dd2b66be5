/*
 * Offline earnings (JOBS 11): a run saves ExitTime, a later launch pays the time away through the
 * Offline dialog, by video three times, or once through the Triple dialog.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks offline earnings by moving TimeHelper's clock forward between launches. Play relaunches,
/// adds the time away, and taps through to the start button. The test then checks the computed
/// earnings, the amount the dialog shows, and the money paid by each way out. Money carries over
/// from one Play to the next, so the sums build on each other.
/// </summary>
public class OfflineTests : GameTest
{
    void Play(int awaySeconds)
    {
        Launch();
        TimeHelper.LocalTimeDiff += awaySeconds * 1000;
        Assert.True(Engine.RunUntil(() => { Pointer.Tap("ButtonClose"); return Pointer.Tap("ButtonStart"); }, 10));
        Engine.Step();
    }

    [Fact]
    public void TimeAwayIsPaidTripleByVideoOrOnceThroughTripleDialog()
    {
        Play(0);
        Assert.Equal(0, Singleton<RewardService>.Instance.offlineEarn);
        Engine.Run(1);
        Assert.False(DialogManager.Instance.IsDialogShowing);

        Play(3 * 3600);
        // Three hours away counts as 7200 seconds here: 7200 / 30 = 240, times 10 times 2 = 4800.
        Assert.Equal(7200 / 30 * 10 * 2, Singleton<RewardService>.Instance.offlineEarn);
        Assert.True(Engine.RunUntil(() => Pointer.FindAll("Value").Any(), 1));
        Assert.Equal("X 4800", Pointer.FindAll("Value").Single().GetComponent<Text>().text);
        Assert.True(Pointer.Tap("ButtonVideo"));
        // The video pays three times 4800, which is 14400.
        Assert.True(Engine.RunUntil(() => Money == 14400, 5));
        Assert.False(DialogManager.Instance.IsDialogShowing);

        Play(60 + 45);
        // ButtonCommon appears once the dialog is up and leads to the choice where ButtonSingle
        // pays the 40 once, bringing the total to 14440.
        Assert.True(Engine.RunUntil(() => Pointer.Tap("ButtonCommon"), 1));
        Assert.Equal("X 40", Pointer.FindAll("Value").Single().GetComponent<Text>().text);
        Assert.True(Pointer.Tap("ButtonSingle"));
        Assert.Equal(14440, Money);
        Assert.False(DialogManager.Instance.IsDialogShowing);
        Assert.Empty(Engine.Errors);
    }
}
