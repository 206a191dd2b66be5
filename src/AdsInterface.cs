/*
 * Base of one ad platform's implementation, added to AdsManager's object for the current account.
 * Subclasses create and preload banner, interstitial, reward video, native and splash ads and
 * keep the loading flags below. The banner shows while SetBannerActive(true) is in force and
 * stays hidden for good once BlockBanner is called.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class AdsInterface : MonoBehaviour
{
    protected string appId;
    protected string bannerId;
    protected string interstitialId;
    protected string videoId;
    protected string splashId;
    protected bool IS_TEST;

    protected bool isLoadingBanner;
    protected bool isLoadingInterstitial;
    protected bool isLoadingVideo;
    protected bool isLoadingNativeAd;
    protected bool isShowingInterstitial;
    protected bool isBannerActive;
    private bool isBannerBlocked;

    public bool InitializedCompleted { get; protected set; }
    public Action OnVideoError;
    public Action OnVideoShown;
    protected Action<bool> OnInterstitialClose;

    public abstract void Initialize(AdsConfig.AdsProperty config, bool isTest = false);
    public abstract void Dispose();

    protected abstract void CreateBanner();
    protected abstract void PreloadBanner();
    protected abstract void ShowBanner();
    protected abstract void HideBanner();

    protected abstract void CreateInterstitial();
    protected abstract void PreloadInterstitial();
    public abstract bool IsInterstitialAvailable();
    public abstract void ShowInterstitial(Action<bool> callback = null);

    protected abstract void CreateVideo();
    protected abstract void PreloadVideo();
    public abstract IEnumerator ShowVideoSync(Action<bool> callback = null, Action onerror = null, Behaviour bandingObj = null, Action<bool> statecallback = null);

    protected abstract void CreateNative();
    protected abstract void PreloadNative();
    public abstract bool IsNativeAvailable();
    public abstract IEnumerator GetNative(NativeAdView nativeAdView, Action onsuccess = null, Action onerror = null);

    protected abstract void CreateSplashAd();
    public abstract bool IsSplashAdAvailable();
    public abstract IEnumerator ShowSplashAd(Action<bool> callback = null);

    /// <summary>
    /// isBannerActive is remembered so a banner that loads later shows only when still wanted.
    /// </summary>
    public void SetBannerActive(bool active)
    {
        isBannerActive = active && !isBannerBlocked;
        if (isBannerActive)
        {
            ShowBanner();
        }
        else
        {
            HideBanner();
        }
    }

    public void BlockBanner()
    {
        isBannerBlocked = true;
        SetBannerActive(false);
    }
}
