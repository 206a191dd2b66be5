/*
 * Ads (JOBS 16) through AdsManager, AdsOhayoo and the SDK stand-in, and vibration (JOBS 20).
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BindingFlags = System.Reflection.BindingFlags;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Expected showRecords after one rewarded video: a count of 1 under the first account's key.
    /// </summary>
    const string Record = "{\"OhayooAds_AD_APP_ID\":1}";

    static AdsManager Ads
    {
        get { return Singleton<AdsManager>.Instance; }
    }

    /// <summary>
    /// Asserting false right after Launch shows that initialization finishes only on later engine
    /// steps, not inside Launch.
    /// </summary>
    void Ready()
    {
        Launch();
        Assert.False(Ads.IsInitializedCompleted());
        Assert.True(Engine.RunUntil(Ads.IsInitializedCompleted, 1));
    }

    /// <summary>
    /// Reflection gives the manager's live config list, so the second account it adds, and any edit
    /// a caller makes to entry 0, reach the carousel directly.
    /// </summary>
    List<AdsConfig.AdsProperty> TwoAccounts()
    {
        var configs = (List<AdsConfig.AdsProperty>)typeof(AdsManager).GetField("adsConfigs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Ads);
        configs.Add(new AdsConfig.AdsProperty("OhayooAds", "APP2", "b", "i", "v", "", "s", 5, 9));
        return configs;
    }

    [Fact]
    public void LoadInitializesSdkThenLogsInVisitor()
    {
        Ready();
        Engine.Step();
        Assert.Contains("[SDK] login: visitor", Log);
        Assert.Contains("是否游客登陆?True", Log);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void VideoRewardsCountsPerDayLocksAndWarns()
    {
        Ready();
        bool? state = null, reward = null, second = null;
        // The second call comes while the first video is still open, so the lock makes it answer
        // false at once, before any step runs.
        Ads.ShowVideo(s => state = s, r => reward = r);
        Ads.ShowVideo(s => second = s);
        Assert.False(second);
        Assert.True(Engine.RunUntil(() => reward != null, 3));
        Assert.True(state);
        Assert.True(reward);
        Assert.Equal(Record, PlayerPrefs.GetString("showRecords"));

        // With the adapter component gone after a step, ShowVideo answers false synchronously and
        // logs that ads are not ready.
        Object.Destroy(Ads.GetComponent<AdsOhayoo>());
        Engine.Step();
        Ads.ShowVideo(s => state = s);
        Assert.False(state);
        Assert.Contains("Ads are not ready", Log);

        Launch();
        Assert.Equal(Record, PlayerPrefs.GetString("showRecords"));
        // Moving the clock a day ahead makes the later launch start the daily counts over, so the
        // record reads as an empty object.
        TimeHelper.LocalTimeDiff += 24 * 3600 * 1000;
        // A new process holds no offset until the saved one is read.
        Engine.Start(Path.Combine(DataDir, "other"));
        Launch();
        Assert.Equal("{}", PlayerPrefs.GetString("showRecords"));
    }

    [Fact]
    public void CarouselChangesAccountAtMaxTimesAndAfterFiveFailures()
    {
        Ready();
        // With maxTimes 1, the first account is used up after one video, so the reward path
        // switches to APP2 and logs its initialization.
        TwoAccounts()[0].maxTimes = 1;
        bool? reward = null;
        Ads.ShowVideo(null, r => reward = r);
        Assert.True(Engine.RunUntil(() => reward == true, 3));
        Assert.Contains("初始化广告Ohayoo：APP2", Log);

        // Ready relaunches, so TwoAccounts has to add APP2 again to the fresh list.
        Ready();
        TwoAccounts();
        Log.Clear();
        // Four video errors are not yet enough; the fifth call below is what triggers the switch.
        for (int i = 0; i < 4; i++)
            Ads.GetComponent<AdsOhayoo>().OnVideoError();
        Assert.DoesNotContain("初始化广告Ohayoo：APP2", Log);
        Ads.GetComponent<AdsOhayoo>().OnVideoError();
        Assert.Contains("初始化广告Ohayoo：APP2", Log);
    }

    [Fact]
    public void InterstitialOnEveryFifthCountWithLock()
    {
        Ready();
        Engine.Run(4);
        for (int i = 0; i < 4; i++)
            Ads.CountInterstitial();
        Engine.Run(1);
        Assert.DoesNotContain("[SDK] interstitial shown", Log);
        // The fifth count shows an interstitial. The ShowInterstitial call right after finds it
        // still running, so it answers false and shows no second ad, which the single log line
        // confirms.
        Ads.CountInterstitial();
        bool? locked = null, next = null;
        Ads.ShowInterstitial(r => locked = r);
        Assert.False(locked);
        Engine.Run(2);
        Assert.Single(Log, "[SDK] interstitial shown");
        Ads.ShowInterstitial(r => next = r);
        Assert.True(Engine.RunUntil(() => next != null, 1));
        Assert.True(next);
    }

    [Fact]
    public void SplashClosesAndBannerFollowsAdapter()
    {
        Ready();
        bool? splash = null;
        Ads.StartCoroutine(Ads.ShowSplashAd(r => splash = r));
        Assert.True(Engine.RunUntil(() => splash != null, 2));
        Assert.True(splash);

        // Taps close on any dialog until the start button is tapped, so the game reaches the point
        // where the banner appears.
        Assert.True(Engine.RunUntil(() => { Pointer.Tap("ButtonClose"); return Pointer.Tap("ButtonStart"); }, 10));
        Assert.True(Engine.RunUntil(() => Log.Contains("[SDK] banner shown"), 4));
        // Over 61 more units of time the banner is removed once and shown again, which gives the
        // counts of 2 and 1.
        Engine.Run(61);
        Assert.Equal(2, Log.Count(l => l == "[SDK] banner shown"));
        Assert.Single(Log, "[SDK] banner removed");
        // Deactivating the Banner object removes the SDK banner a second time.
        GameObject.Find("Banner").SetActive(false);
        Engine.Run(1);
        Assert.Equal(2, Log.Count(l => l == "[SDK] banner removed"));
    }

    [Fact]
    public void SplashThatFailsToShowAnswersFalse()
    {
        Ready();
        // Reflection reaches the adapter's private splash object so its close hook can be
        // replaced.
        var sdk = (ByteDance.Union.LGAbsSplashAd)typeof(AdsOhayoo).GetField("_splashAd", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Ads.GetComponent<AdsOhayoo>());
        // The SDK reports a show failure where the stand-in would close the splash.
        sdk.OnDidClose_Interaction = () => sdk.OnAdShowFail_Interaction(1, "show failed");
        bool? splash = null;
        Ads.StartCoroutine(Ads.ShowSplashAd(r => splash = r));
        Assert.True(Engine.RunUntil(() => splash != null, 2));
        Assert.False(splash);
    }

    [Fact]
    public void NativeHooksAndOfferwallMessage()
    {
        Ready();
        bool failed = false;
        // With null arguments the failure action has already run when StartCoroutine returns.
        Ads.StartCoroutine(Ads.GetNative(null, null, () => failed = true));
        Assert.True(failed);
        string scene = Path.Combine(DataDir, "List.json");
        File.WriteAllText(scene, "{\"roots\": [{\"name\": \"List\", \"components\": {\"NativeAdList\": {\"left\": \"@\", \"top\": \"@\", \"right\": \"@\", \"bottom\": \"@\"}}}]}");
        var list = Engine.Spawn(scene)[0];
        Engine.Step();
        // Scrolling and then deactivating the list must leave the manager's native list empty and
        // log no errors.
        list.GetComponent<NativeAdList>().OnScrollEvent(Vector2.up);
        Engine.Run(1);
        list.SetActive(false);
        Assert.Empty(Ads.GetNativeAdList());
        Assert.Empty(Engine.Errors);
        Ads.ShowOfferwall();
        Assert.Contains("Show offerwall failed", Log);
    }

    [Fact]
    public void VibratesOnlyWhileSwitchOn()
    {
        Launch();
        SoundManager.Instance.Vibrate(50);
        SoundManager.Instance.VibrateSwitch = false;
        // False is still in effect after the relaunch, so the switch is saved, and the 60 ms
        // request logs nothing.
        Launch();
        SoundManager.Instance.Vibrate(60);
        Assert.Contains("[Vibration] 50 ms", Log);
        Assert.DoesNotContain("[Vibration] 60 ms", Log);
    }
}
