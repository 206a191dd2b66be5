/*
 * Start screen (JOB 1): the age badge, the loading mask while the ads set up, the tips on the first
 * launch holding back the start button, the splash on later launches, ButtonAge and ButtonStart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstLaunchShowsTipsBeforeStartWhichLoadsTheGame()
    {
        Launch();
        Engine.Step();
        Transform badge = Pointer.FindAll("ButtonAge").Single().transform;
        // The badge has exactly one active child, named after the channel's age limit followed by
        // +, for example 12+ for a limit of 12.
        Assert.Equal(Channel.current.ageLimit + "+", badge.Cast<Transform>().Single(t => t.gameObject.activeSelf).name);
        // On the first frame the loading mask is still up and no real-name check has been logged.
        Assert.True(GlobalMask.Instance.mIsLoading);
        Assert.DoesNotContain(Log, l => l.StartsWith("onCheckDeviceRealName"));

        // By the time the tips appear, the mask has cleared and the real-name check has logged
        // success.
        Assert.True(Engine.RunUntil(() => Shown("AgeTips(Clone)"), 2));
        Assert.False(GlobalMask.Instance.mIsLoading);
        Assert.Contains("onCheckDeviceRealNameSuccess: True, True", Log);
        // The start button stays hidden while the tips are open and appears within a second of
        // closing them.
        Engine.Run(1);
        Assert.False(Shown("ButtonStart"));
        Assert.True(Pointer.Tap("ButtonClose"));
        Assert.True(Engine.RunUntil(() => Shown("ButtonStart"), 1));

        Assert.True(Pointer.Tap("ButtonStart"));
        // The fly timer is already set above zero on the tap itself, before the scene switch.
        Assert.True(Singleton<RewardService>.Instance.nextFlyTimer > 0);
        Engine.Step();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.True(Shown("Canvas/Money"));
        // The first launch shows no splash.
        Assert.DoesNotContain("[SDK] splash shown", Log);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LaterLaunchShowsSplashAndButtonAgeReopensTips()
    {
        Launch();
        Assert.True(Engine.RunUntil(() => Shown("AgeTips(Clone)"), 2));
        // The first launch has shown the tips, so the second launch skips them and goes straight
        // to the start button.
        Launch();
        Assert.True(Engine.RunUntil(() => Shown("ButtonStart"), 2));
        Assert.False(Shown("AgeTips(Clone)"));
        // Waits up to 5 s for the splash ad's close to be logged.
        Assert.True(Engine.RunUntil(() => Log.Contains("Ohayoo SplashAd OnDidClose_Interaction"), 5));
        Assert.Contains("[SDK] splash shown", Log);

        Assert.True(Pointer.Tap("ButtonAge"));
        Assert.True(Engine.RunUntil(() => Shown("AgeTips(Clone)"), 1));
        Assert.Empty(Engine.Errors);
    }
}
