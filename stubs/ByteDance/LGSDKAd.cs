// Stand-in for the Ohayoo (ByteDance LightGame) SDK's mediation ads, not available here: banner,
// interstitial, reward video and splash. Every load succeeds (loaded, then cached: IsReady),
// every show plays through and uses the ad up; callbacks arrive on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LightGameSDK.Ad
{
    public enum SPLASH_BUTTON_TYPE
    {
        RECOMMEND_EXTENSION_TOUCH
    }
}

namespace ByteDance.Union
{
    public enum LGBannerPosition
    {
        BANNER_BOTTOM
    }

    public enum LGRitScenesType
    {
    }

    public class LGAdError
    {
        public int Code;
        public string Message;
    }

    public class LGBaseAdRequestParams
    {
        public class ExpectedImageSize
        {
            public int width, height;

            public ExpectedImageSize(int width, int height)
            {
                this.width = width;
                this.height = height;
            }
        }

        public ExpectedImageSize expectedImageSize;
        public string android_AdId;
        public int videoPlayOrientation;
        public bool isPopDownLoadWindow;
    }

    public class LGBannerAdRequestParams : LGBaseAdRequestParams
    {
        public bool allowShowCloseBtn;
    }

    public class LGInterstitialAdParams : LGBaseAdRequestParams
    {
    }

    public class LGRewardVideoAdRequestParams : LGBaseAdRequestParams
    {
    }

    public class LGSplashAdRequestParams : LGBaseAdRequestParams
    {
        public int timeOut;
        public string androidDefaultAdId;
        public bool preLoad;
        public LightGameSDK.Ad.SPLASH_BUTTON_TYPE splashButtonType;
    }

    public class LGShowAdParams
    {
        public string CustomRitScenes;
        public LGRitScenesType RitScenesType;
    }

    public static class LGSDKAd
    {
        public static class MediationAdService
        {
            public static LGAbsBannerAd CreateBannerAd()
            {
                return new LGAbsBannerAd();
            }

            public static IInterstitialAd CreateInterstitialAd()
            {
                return new LGInterstitialAd();
            }

            public static LGAbsRewardVideoAd CreateRewardVideoAd()
            {
                return new LGAbsRewardVideoAd();
            }

            public static LGAbsSplashAd CreateSplashAd()
            {
                return new LGAbsSplashAd();
            }
        }
    }

    public class LGAbsBannerAd
    {
        public Action OnBannerAdLoaded, OnAdShow_Interaction, OnAdClicked_Interaction, OnAdOpened_Interaction;
        public Action<int, string> OnLoadError, OnAdShowFail_Interaction;
        public Action<List<Dictionary<string, object>>> OnAdDidClosed;

        public void LoadBannerAd(LGBannerAdRequestParams request)
        {
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] banner loaded");
                OnBannerAdLoaded?.Invoke();
            });
        }

        public void ShowBannerAd(LGBannerPosition position, int width, int height)
        {
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] banner shown");
                OnAdShow_Interaction?.Invoke();
            });
        }

        public void RemoveBannerAd()
        {
            LGSDKDispatcher.Post(() => Debug.Log("[SDK] banner removed"));
        }
    }

    public interface IInterstitialAd
    {
        event Action OnLoad, OnCached, OnShow, OnClick, OnClosed, OnVideoComplete, OnSkippedVideo;
        event Action<LGAdError> OnLoadFail, OnShowFail, OnVideoError;
        bool IsReady();
        void LoadAdData(LGInterstitialAdParams request);
        void ShowAd();
    }

    internal class LGInterstitialAd : IInterstitialAd
    {
        public event Action OnLoad, OnCached, OnShow, OnClick, OnClosed, OnVideoComplete, OnSkippedVideo;
        public event Action<LGAdError> OnLoadFail, OnShowFail, OnVideoError;
        bool cached;

        public bool IsReady()
        {
            return cached;
        }

        public void LoadAdData(LGInterstitialAdParams request)
        {
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] interstitial loaded");
                OnLoad?.Invoke();
                cached = true;
                OnCached?.Invoke();
            });
        }

        public void ShowAd()
        {
            if (!cached)
            {
                LGSDKDispatcher.Post(() => OnShowFail?.Invoke(new LGAdError { Code = -1, Message = "no ad cached" }));
                return;
            }
            cached = false;
            // The interstitial here ends at once: OnShow and then OnClosed fire on the same frame,
            // with no click, video or skip events. A real interstitial stays on screen until the
            // user closes it.
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] interstitial shown");
                OnShow?.Invoke();
                OnClosed?.Invoke();
            });
        }
    }

    public class LGAbsRewardVideoAd
    {
        public Action OnAdVideoDidSkip, OnRewardAdLoaded, OnRewardAdCached, OnAdShow_Interaction, OnAdClose_Interaction,
            OnVideoError_Interaction, OnVideoComplete_Interaction, OnAdClick_Interaction;
        public Action<int, string> OnLoadError, OnAdShowFail_Interaction;
        public Action<bool, float, string> OnRewardAdVerify_Interaction;
        bool cached;

        public bool IsReady()
        {
            return cached;
        }

        public void LoadRewardAd(LGRewardVideoAdRequestParams request)
        {
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] reward video loaded");
                OnRewardAdLoaded?.Invoke();
                cached = true;
                OnRewardAdCached?.Invoke();
            });
        }

        public void ShowRewardAd(LGShowAdParams showParams)
        {
            if (!cached)
            {
                LGSDKDispatcher.Post(() => OnAdShowFail_Interaction?.Invoke(-1, "no ad cached"));
                return;
            }
            cached = false;
            // The video here always runs to completion and verifies the reward as granted, with
            // amount 1 and name "reward", before it closes on the same frame. A real video can be
            // skipped or fail.
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] reward video shown");
                OnAdShow_Interaction?.Invoke();
                OnVideoComplete_Interaction?.Invoke();
                OnRewardAdVerify_Interaction?.Invoke(true, 1f, "reward");
                OnAdClose_Interaction?.Invoke();
            });
        }
    }

    public class LGAbsSplashAd
    {
        public Action AndroidOnTimeout, Android_OnSkipClick_Interaction, OnSplashAdLoaded, OnWillVisible_Interaction,
            OnDidClick_Interaction, OnDidClose_Interaction;
        public Action<int, string> OnLoadError, OnAdShowFail_Interaction;

        public void LoadSplashAd(LGSplashAdRequestParams request)
        {
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] splash loaded");
                OnSplashAdLoaded?.Invoke();
            });
        }

        public void ShowSplashAd()
        {
            LGSDKDispatcher.Post(() =>
            {
                Debug.Log("[SDK] splash shown");
                OnWillVisible_Interaction?.Invoke();
                OnDidClose_Interaction?.Invoke();
            });
        }

        public void Dispose()
        {
            Debug.Log("[SDK] splash disposed");
        }
    }
}
