/*
 * Plays ads through one provider component. The provider's config is picked from a list of
 * platform configs sorted by weight, and it moves to the next eligible config when the current one
 * reaches its daily show cap or five load failures. Load must run first. It restores the day's
 * show counts, keeps only supported configs, picks one, and has Initialize attach a provider whose
 * shown and error callbacks feed the counters. Splash, interstitial and video requests return
 * early in the editor or test modes. Lock flags keep to one interstitial and one video at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class AdsManager : Singleton<AdsManager>
{
    /// <summary>
    /// When set, splash and interstitial requests return false at once, and videos report success
    /// through IS_TEST.
    /// </summary>
    public bool PassSwitch;
    /// <summary>
    /// Index into the weight-sorted adsConfigs of the active config; it keeps its old value when
    /// GetCurrentConfig finds no eligible config.
    /// </summary>
    private int currentIndex;

    /// <summary>
    /// Set once at least one supported config survives filtering; only then do the record methods
    /// switch configs.
    /// </summary>
    private bool AdsCarousel;

    List<AdsConfig.AdsProperty> adsConfigs;
    /// <summary>
    /// Show counts for the current day, keyed by each config's record id and saved to PlayerPrefs
    /// as JSON after every show.
    /// </summary>
    private Dictionary<string, int> showRecords;
    /// <summary>
    /// Load failure counts are never written to PlayerPrefs, so they start empty with each new
    /// instance.
    /// </summary>
    private Dictionary<string,int> failureRecords = new Dictionary<string, int>();

    private AdsInterface currentAdsInstance;

    private AdsConfig.AdsProperty currentConfig;

    private bool isInitialized;
    /// <summary>
    /// Passed to the provider at initialization and makes ShowVideoSync report success without
    /// playing anything.
    /// </summary>
    private bool IS_TEST
    {
        get
        {
            return Channel.current.isAdTest || PassSwitch ;
        }
    }

    /// <summary>
    /// Set while a video is playing and cleared by either provider callback; ShowVideo and
    /// ShowVideoForce refuse to start while it is set.
    /// </summary>
    private bool videoLock;
    private bool intertitialLock;
    private static float INTERTITIAL_INTERVAL = 100;
    private float intertitialTimer = INTERTITIAL_INTERVAL;
    private IronSourceOfferwall offerwallInstance;
    private NativeAdLoader nativeAdLoader;
    public int IronSourceWeigh;
    public int IronSourceRewardScale = 1;
    protected override void init()
    {

    }

    /// <summary>
    /// Counts calls to CountInterstitial so that only every fifth one shows an ad.
    /// </summary>
    private int intertitialCount;

    /// <summary>
    /// Repeat calls after initialization do nothing.
    /// </summary>
    public void Load()
    {
        if (isInitialized)
        {
            return;
        }
        // The saved login time is read before being replaced with now, so the comparison uses the
        // previous session; the first run falls back to TimeHelper.StartTime.
        var lastLoginTime = DateTime.Parse(PlayerPrefs.GetString("lastLogin", TimeHelper.StartTime.ToString()));
        PlayerPrefs.SetString("lastLogin", TimeHelper.NowDate.ToString());
        // On a new day the show caps reset, both in memory and in PlayerPrefs.
        if (TimeHelper.NotSameDay(lastLoginTime, TimeHelper.NowDate))
        {
            showRecords = new Dictionary<string, int>();
            PlayerPrefs.SetString("showRecords", "{}");
        }
        else
        {
            showRecords = JsonConvert.DeserializeObject<Dictionary<string, int>>(PlayerPrefs.GetString("showRecords", "{}"));
        }

        adsConfigs = null;
        if (adsConfigs == null || adsConfigs.Count < 1)
        {
            InitLocalConfig();
        }
        else
        {
            Debug.Log("使用远程广告配置：" + adsConfigs.Count);
        }
        // Configs whose platform IsPlatformSupport rejects are dropped before sorting and index
        // selection.
        var platformConfigs = new List<AdsConfig.AdsProperty>();
        foreach (var config in adsConfigs)
        {
            if (IsPlatformSupport(config.platform))
            {
                platformConfigs.Add(config);
            }
        }
        adsConfigs = platformConfigs;
        if (adsConfigs.Count > 0)
        {
            // Sorts by descending weight: with weights 10 and 30, B.weight - A.weight puts the 30
            // config first.
            adsConfigs.Sort((A, B) => { return B.weight - A.weight; });
            AdsCarousel = true;
        }

        // Without any supported config no provider is created, yet isInitialized is still set, so
        // later calls see a null provider and report failure.
        if (AdsCarousel)
        {
            currentIndex = GetCurrentConfig();
            Debug.Log("开启账号轮播：" + currentIndex);
            Initialize(adsConfigs[currentIndex]);
        }
        else
        {
            Debug.Log("使用固定广告账号");
            isInitialized = true;
        }
    }
    private bool IsPlatformSupport(string platform)
    {
        switch (platform)
        {
            case "OhayooAds":
                {
                    return true;
                }
        }
        return false;
    }
    private void InitLocalConfig()
    {
        Debug.Log("远程配置为空,使用本地配置");
        adsConfigs = new List<AdsConfig.AdsProperty>();
        adsConfigs.Add(new AdsConfig.AdsProperty("OhayooAds", "AD_APP_ID", "AD_SLOT_ID_1", "AD_SLOT_ID_2", "AD_SLOT_ID_3", "", "AD_SLOT_ID_4", 10, 9999));
    }

    /// <summary>
    /// Returns the first config in weight order that is under its maxTimes and has fewer than 5
    /// failures. For example, with A (max 3, shown 3) and B (max 9999), it returns 1. If nothing
    /// qualifies, it returns the current index.
    /// </summary>
    private int GetCurrentConfig()
    {
        string recordId;
        for (int i = 0; i < adsConfigs.Count; i++)
        {
            recordId = adsConfigs[i].GetRecordId();
            if (!showRecords.ContainsKey(recordId) || showRecords[recordId] < adsConfigs[i].maxTimes)
            {
                if (!failureRecords.ContainsKey(recordId) || failureRecords[recordId] < 5)
                {
                    return i;
                }
            }
        }
        return currentIndex;
    }

    /// <summary>
    /// Runs as the provider's OnVideoShown callback. It counts the show, saves it, and changes
    /// provider once the cap is reached.
    /// </summary>
    private void AddShowRecord()
    {
        string recordId = currentConfig.GetRecordId();
        if (showRecords.ContainsKey(recordId))
        {
            showRecords[recordId]++;
        }
        else
        {
            showRecords.Add(recordId, 1);
        }

        PlayerPrefs.SetString("showRecords", JsonConvert.SerializeObject(showRecords));

        // adsConfigs[currentIndex] is the same config as currentConfig, because Initialize is
        // always given adsConfigs[currentIndex].
        if (AdsCarousel && showRecords[recordId] >= adsConfigs[currentIndex].maxTimes)
        {
            var newIndex = GetCurrentConfig();

            Debug.Log("广告播放次数达到上限，更换账号:" + newIndex);
            // If no other config qualifies, the index is unchanged and the provider is kept.
            if (newIndex != currentIndex)
            {
                currentIndex = newIndex;
                Initialize(adsConfigs[newIndex]);
            }
        }

    }
    /// <summary>
    /// Runs as the provider's OnVideoError callback. After five failures it tries to change config,
    /// using the same limit of 5 that GetCurrentConfig checks.
    /// </summary>
    private void AddFailureRecord()
    {
        string recordId = currentConfig.GetRecordId();
        if (failureRecords.ContainsKey(recordId))
        {
            failureRecords[recordId]++;
        }
        else
        {
            failureRecords.Add(recordId, 1);
        }

        if (AdsCarousel && failureRecords[recordId] >= 5)
        {
            var newIndex = GetCurrentConfig();

            Debug.Log("广告加载失败次数达到5次，更换账号:" + newIndex);
            if (newIndex != currentIndex)
            {
                currentIndex = newIndex;
                Initialize(adsConfigs[newIndex]);
            }
        }

    }
    /// <summary>
    /// The old provider is disposed and its component destroyed before a new one is added to this
    /// GameObject, so only one provider exists at a time. The callbacks are assigned after the
    /// provider's own Initialize call.
    /// </summary>
    private void Initialize(AdsConfig.AdsProperty config)
    {
        if (currentAdsInstance != null)
        {
            currentAdsInstance.Dispose();
            Destroy(currentAdsInstance);
            currentAdsInstance = null;
        }
        
        currentConfig = config;

        switch (currentConfig.platform)
        {
            case "OhayooAds":
                {
                    currentAdsInstance = gameObject.AddComponent<AdsOhayoo>();
                    currentAdsInstance.Initialize(currentConfig, IS_TEST);
                    currentAdsInstance.OnVideoError = AddFailureRecord;
                    currentAdsInstance.OnVideoShown = AddShowRecord;
                    break;
                }
        }
        isInitialized = true;
    }

    /// <summary>
    /// The callback gets false in the editor, when PassSwitch is set, or when the provider has no
    /// splash ad ready. Otherwise the coroutine waits for the provider's splash coroutine to
    /// finish.
    /// </summary>
    public IEnumerator ShowSplashAd(Action<bool> callback = null)
    {
        if(Application.isEditor || PassSwitch)
        {
            callback?.Invoke(false);
            yield break;
        }

        if (currentAdsInstance != null && currentAdsInstance.IsSplashAdAvailable())
        {
            yield return currentAdsInstance.ShowSplashAd((ret) => {
                callback?.Invoke(ret);
            });
        }
        else
        {
            callback?.Invoke(false);
        }
    }

    public void SetBannerActive(bool active)
    {
        if (currentAdsInstance != null )
        {
            currentAdsInstance.SetBannerActive(active);
        }
    }

    /// <summary>
    /// Shows an interstitial on the 5th, 10th, 15th and later multiples of five calls.
    /// </summary>
    public void CountInterstitial()
    {
        intertitialCount++;
        if (intertitialCount % 5 == 0)
        {
            ShowInterstitial();
        }
    }

    public void ShowInterstitial(Action<bool> callback = null)
    {
        if (Application.isEditor || PassSwitch)
        {
            callback?.Invoke(false);
            return;
        }

        // A request made while another interstitial is showing is refused with false rather than
        // queued.
        if (intertitialLock)
        {
            callback?.Invoke(false);
            return;
        }

        if (currentAdsInstance != null && currentAdsInstance.IsInterstitialAvailable())
        {
            // The lock is cleared only in the provider's completion callback, after the caller's
            // callback runs.
            intertitialLock = true;
            currentAdsInstance.ShowInterstitial((ret) =>
            {
                callback?.Invoke(ret);
                intertitialLock = false;
            });
        }
        else
        {
            callback?.Invoke(false);
        }
    }

    /// <summary>
    /// While a video is locked, only statecallback hears false, and null is returned instead of a
    /// running coroutine.
    /// </summary>
    public Coroutine ShowVideo(Action<bool> statecallback, Action<bool> callback = null, Behaviour bandingObj = null,bool notice = true)
    {
        if (videoLock)
        {
            if(statecallback != null)
            {
                statecallback(false);
            }
            return null;
        }
        return StartCoroutine(ShowVideoSync(statecallback, callback, bandingObj, notice));
    }

    public Coroutine ShowVideoForce(Action<bool> statecallback, Action<bool> callback = null, Behaviour bandingObj = null, bool notice = true)
    {
        if (videoLock)
        {
            if (statecallback != null)
            {
                statecallback(false);
            }
            return null;
        }
        return StartCoroutine(ShowVideoSync(statecallback, callback, bandingObj, notice));
    }

    /// <summary>
    /// statecallback reports whether playback started, and callback reports the result. The
    /// provider's second delegate runs when no ad is ready: it releases the lock and, when notice
    /// is set, shows a message.
    /// </summary>
    public IEnumerator ShowVideoSync(Action<bool> statecallback = null, Action<bool> callback = null, Behaviour bandingObj = null, bool notice = true)
    {
        if (IS_TEST || Application.isEditor)
        {
            statecallback?.Invoke(true);
            callback?.Invoke(true);
            yield break;
        }

        if (currentAdsInstance != null)
        {
            videoLock = true;
            yield return currentAdsInstance.ShowVideoSync((ret) =>
            {
                videoLock = false;
                callback?.Invoke(ret);
            },
                () =>
                {
                    videoLock = false;

                    if(notice)
                    {
                        MessageManager.Instance.PopMessage("Ads are not ready");
                    }
                },
                bandingObj,
                statecallback);
        }
        else
        {
            statecallback?.Invoke(false);
            if (notice)
            {
                MessageManager.Instance.PopMessage("Ads are not ready");
            }
        }
    }

    /// <summary>
    /// Waits until Load has chosen a config before asking for a native ad; onerror runs when none
    /// is available.
    /// </summary>
    public IEnumerator GetNative(NativeAdView nativeAdView,Action onsuccess = null, Action onerror = null)
    {
        if(!isInitialized)
        {
            yield return new WaitUntil(() => { return isInitialized; });
        }

        if (IsNativeAvailable())
        {
            yield return currentAdsInstance.GetNative(nativeAdView,onsuccess, onerror);
        }
        else
        {
            onerror?.Invoke();
        }
    }

    public bool IsNativeAvailable()
    {
        return false;
    }

    public void BlockAd()
    {
        if (currentAdsInstance != null)
        {
            currentAdsInstance.BlockBanner();
        }
    }

    /// <summary>
    /// False while no provider exists, otherwise the provider's own completion flag.
    /// </summary>
    public bool IsInitializedCompleted()
    {
        if(currentAdsInstance != null)
        {
            return currentAdsInstance.InitializedCompleted;
        }
        return false;
    }

    /// <summary>
    /// Shows a failure message when no offerwall instance is set.
    /// </summary>
    public void ShowOfferwall()
    {
        if(offerwallInstance != null)
        {
            offerwallInstance.ShowOfferwall();
        }
        else
        {
            MessageManager.Instance.PopMessage("Show offerwall failed");
        }
    }

    /// <summary>
    /// Counts open masks over native ads. Each AddNativeMask unregisters the views, and they are
    /// registered again only once every mask has been removed.
    /// </summary>
    private int maskCount;
    public void AddNativeMask()
    {
        maskCount++;
        UnRegisterAll();
    }

    public void RemoveNativeMask()
    {
        maskCount--;
        // Checks for zero or below, so an extra RemoveNativeMask call still re-registers the
        // views.
        if(maskCount <= 0 && nativeAdLoader != null)
        {
            nativeAdLoader.ReRegisterAll();
        }
    }

    public void SetNativeAdAmount(int amount)
    {
        if(nativeAdLoader != null)
        {
            nativeAdLoader.SetTargetAmount(amount);
        }
    }

    public void RegisterAll(RectInt rect)
    {
        // Skipped while any mask is open, so views covered by a mask are not registered.
        if (nativeAdLoader != null && maskCount <= 0)
        {
            nativeAdLoader.RegisterAll(rect);
        }
    }

    public void UnRegisterAll()
    {
        if (nativeAdLoader != null)
        {
            nativeAdLoader.UnRegisterAll();
        }
    }

    /// <summary>
    /// Returns a new empty list when there is no loader, so callers never receive null.
    /// </summary>
    public List<NativeAd> GetNativeAdList()
    {
        if(nativeAdLoader != null)
        {
            return nativeAdLoader.GetDataList();
        }
        return new List<NativeAd>();
    }
}
