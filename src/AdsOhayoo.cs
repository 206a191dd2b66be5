/*
 * Wraps the Ohayoo mediation SDK for banner, interstitial, rewarded video and splash ads behind
 * the AdsInterface overrides. Initialize chooses placeholder or configured IDs and starts the SDK.
 * Its success callback creates each ad object, wires its callbacks and schedules the first loads,
 * then marks initialization complete and logs in. Loading, showing and completion flags are shared
 * between the public show methods and the SDK callbacks. Loads clear their flag on cache or error,
 * and shows end when a close or show-failure callback arrives, which also receives the caller's
 * stored result delegate.
 */
using System.Collections;
using System.Collections.Generic;
using ByteDance.Union;
using UnityEngine;
using UnityEngine.UI;
using SDK = ByteDance.Union;

public class AdsOhayoo : AdsInterface
{
	/// <summary>
	/// Used both as the expected image size in the load request and as the width and height passed
	/// to ShowBannerAd.
	/// </summary>
	private Vector2Int BANNER_SIZE = new Vector2Int(600, 90);
	private LGBannerPosition BANNER_PLACE = LGBannerPosition.BANNER_BOTTOM;

	private Vector2Int BANNER_POS = new Vector2Int(0, 0);
	/// <summary>
	/// Cast to int for each request's videoPlayOrientation, so VERTICAL sends 1.
	/// </summary>
	private ORIENTATION orientation = ORIENTATION.VERTICAL;


	#region banner

	private bool isBannerLoaded;
	private bool isBannerShowing;
	private SDK.LGAbsBannerAd _bannerAd;
	/// <summary>
	/// True while a 60-second refresh timer is pending, so repeated ShowBanner calls start only one
	/// timer.
	/// </summary>
	bool refreshWaiting;

	#endregion

	#region interstitial

	private SDK.IInterstitialAd _interstitialAd;

	#endregion

	#region video

	/// <summary>
	/// The coroutine sets showing and waits for a close or show-failure callback to clear it.
	/// playComplete, set by the completion or skip callbacks, becomes the result it reports.
	/// </summary>
	bool showing;
	bool playComplete;
	private SDK.LGAbsRewardVideoAd _rewardVideoAd;
	private LGRitScenesType ritScenesType;

	#endregion

	#region native

	#endregion

	#region splash

	private bool isSplashAdLoading;
	private bool isSplashAdLoaded;
	private SDK.LGAbsSplashAd _splashAd;
	private System.Action<bool> onSplashCallback;

	#endregion

	enum ORIENTATION
	{
		VERTICAL = 1,
		HORIZONTAL = 2
	}

	public override void Initialize(AdsConfig.AdsProperty config, bool isTest = false)
	{
		// Running in the editor forces test mode, so placeholder IDs are used there whatever
		// isTest says.
		IS_TEST = isTest || Application.isEditor;
		if (IS_TEST)
		{
			appId = "YOUR_OHAYOO_APP_ID";
			bannerId = "YOUR_BANNER_AD_ID";
			interstitialId = "YOUR_INTERSTITIAL_AD_ID";
			videoId = "YOUR_REWARD_VIDEO_AD_ID";
			splashId = "YOUR_SPLASH_AD_ID";
		}
		else if (config != null)
		{
			appId = config.appId;
			bannerId = config.bannerId;
			interstitialId = config.interstitialId;
			videoId = config.videoId;
			splashId = config.splashId;
		}

		Debug.Log("初始化广告Ohayoo：" + appId);
		// 广告服务初始化
		SDK.LGSDKCore.Init(lgInitSuccessInfo =>
		{
			OnInitCompleted();
			Debug.Log("deviceID = " + lgInitSuccessInfo.DeviceID + "--installID =  " + lgInitSuccessInfo.InstallID +
			          "--ssID = " + lgInitSuccessInfo.SsID + "--userUniqueID=" + lgInitSuccessInfo.UserUniqueID);
		}, (errorCode, errorMessage) =>
		{
			Debug.Log(string.Format("Init Fail errCode = {0}, errMessage = {1}", errorCode, errorMessage));

			// An init failure is treated as having no network: the dialog's only button quits the
			// application.
			DeviceHelper.PopConfirm("提示", "当前无网络，请开启网络", "确定", () => { Application.Quit(); });
		});
	}

	public override void Dispose()
	{
		// Clearing the loading flags lets the next Preload call send a request instead of
		// returning early.
		isLoadingBanner = false;
		isLoadingInterstitial = false;
		isLoadingVideo = false;
		isLoadingNativeAd = false;
	}

	private void OnInitCompleted()
	{
		// Each Create method wires its callbacks and schedules its own first load by name with
		// Invoke: banner after 2 s, interstitial after 3 s, video after 5 s. The splash request is
		// sent at once, so it is already loading before ShowSplashAd waits on it.
		CreateVideo();
		CreateInterstitial();
		CreateSplashAd();
		CreateBanner();
        // Set only after every ad object exists. ShowInterstitial and ShowVideoSync check it
        // before touching those objects.
        InitializedCompleted = true;
		OhayooService.Instance.Login();
	}

	#region banner

	protected override void CreateBanner()
	{
		_bannerAd = SDK.LGSDKAd.MediationAdService.CreateBannerAd();
		_bannerAd.OnBannerAdLoaded = delegate
		{
			isBannerLoaded = true;
			isLoadingBanner = false;
			// A load that finishes while isBannerActive is set shows the banner at once; this is
			// also how the banner comes back after each timed refresh.
			if (isBannerActive)
			{
				ShowBanner();
			}

			Debug.Log("Ohayoo BannerAd onBannerAdLoaded");
		};
		_bannerAd.OnLoadError = delegate(int code, string message)
		{
			// Only the loading flag is cleared, so isBannerLoaded stays false and ShowBanner does
			// nothing until a later PreloadBanner succeeds.
			isLoadingBanner = false;
			Debug.Log($"Ohayoo BannerAd onLoadError: {code}, {message}");
		};
		_bannerAd.OnAdShow_Interaction = delegate { Debug.Log($"Ohayoo BannerAd OnAdShow_Interaction"); };
		_bannerAd.OnAdClicked_Interaction = delegate { Debug.Log($"Ohayoo BannerAd OnAdClicked_Interaction"); };
		_bannerAd.OnAdDidClosed = delegate(List<Dictionary<string, object>> list)
		{
			Debug.Log($"Ohayoo BannerAd OnAdDidClosed");
		};
		_bannerAd.OnAdOpened_Interaction = delegate { Debug.Log($"Ohayoo BannerAd OnAdOpened_Interaction"); };
		_bannerAd.OnAdShowFail_Interaction = delegate(int code, string message)
		{
			Debug.Log($"Ohayoo BannerAd OnAdShowFail_Interaction: {code}, {message}");
		};
		// Invoke looks the method up by name, so renaming PreloadBanner would silently stop this
		// first load.
		Invoke("PreloadBanner", 2f);
	}

	protected override void PreloadBanner()
	{
		if (isLoadingBanner)
		{
			return;
		}

		// Cleared before requesting, so ShowBanner cannot show the old banner while a new one
		// loads.
		isBannerLoaded = false;
		isLoadingBanner = true;
		var adConfig = new SDK.LGBannerAdRequestParams
		{
			expectedImageSize = new SDK.LGBaseAdRequestParams.ExpectedImageSize(BANNER_SIZE.x, BANNER_SIZE.y),
			android_AdId = bannerId,
			videoPlayOrientation = (int) orientation,
			allowShowCloseBtn = true,
			isPopDownLoadWindow = true
		};
		_bannerAd.LoadBannerAd(adConfig);
	}

	protected override void ShowBanner()
	{
		// Calls made before the load finishes are ignored; the loaded callback shows the banner
		// later if it is still active.
		if (isBannerLoaded)
		{
			if (!refreshWaiting)
			{
				refreshWaiting = true;
				// After 60 seconds the banner is removed and reloaded, and the loaded callback
				// shows it again if it is still active. This gives one refresh per minute while
				// the banner is displayed.
				TimerHelper.CallDelay(60f, delegate
				{
					refreshWaiting = false;
					HideBanner();
					PreloadBanner();
				});
			}

			isBannerShowing = true;
			_bannerAd.ShowBannerAd(BANNER_PLACE, BANNER_SIZE.x, BANNER_SIZE.y);
		}
	}

	protected override void HideBanner()
	{
		// Prevents RemoveBannerAd from being called when nothing is on screen, for example when
		// the refresh timer fires after the banner was already hidden.
		if (isBannerShowing)
		{
			isBannerShowing = false;
			_bannerAd.RemoveBannerAd();
		}
	}

	#endregion

	#region interstitial

	protected override void CreateInterstitial()
	{
		_interstitialAd = SDK.LGSDKAd.MediationAdService.CreateInterstitialAd();
		_interstitialAd.OnLoad += OnInterstitialAdLoad;
		_interstitialAd.OnLoadFail += OnInterstitialAdFailToLoad;
		_interstitialAd.OnCached += OnInterstitialAdCached;
		_interstitialAd.OnShow += OnInterstitialAdShow;
		_interstitialAd.OnShowFail += OnInterstitialAdShowFail;
		_interstitialAd.OnClick += OnInterstitialAdClick;
		_interstitialAd.OnClosed += OnInterstitialAdClosed;
		_interstitialAd.OnVideoComplete += OnInterstitialAdVideoComplete;
		_interstitialAd.OnSkippedVideo += OnInterstitialAdSkippedVideo;
		_interstitialAd.OnVideoError += OnInterstitialAdVideoError;
		Invoke("PreloadInterstitial", 3f);
	}

	protected override void PreloadInterstitial()
	{
		// No new request goes out while an ad is cached or a request is in flight. The flag is
		// cleared by the cached or load-fail callback, not by OnLoad.
		if (isLoadingInterstitial || _interstitialAd.IsReady())
		{
			return;
		}

		var adConfig = new SDK.LGInterstitialAdParams
		{
			expectedImageSize = new SDK.LGBaseAdRequestParams.ExpectedImageSize((int)DesignSize.SIZE.x, (int)DesignSize.SIZE.y),
			android_AdId = interstitialId,
			videoPlayOrientation = (int) orientation,
			isPopDownLoadWindow = true
		};
		_interstitialAd.LoadAdData(adConfig);
		isLoadingInterstitial = true;
	}

	public override bool IsInterstitialAvailable()
	{
		// Always true; ShowInterstitial does the readiness check and reports false when no ad is
		// cached.
		return true;
	}

	public override void ShowInterstitial(System.Action<bool> callback = null)
	{
		// Also refuses a second show while one is on screen, because there is only one stored
		// callback.
		if (!InitializedCompleted || isShowingInterstitial)
		{
			callback?.Invoke(false);
			return;
		}

		if (_interstitialAd.IsReady())
		{
			// Held until OnInterstitialAdClosed passes true or OnInterstitialAdShowFail passes
			// false.
			OnInterstitialClose = callback;
			isShowingInterstitial = true;

			_interstitialAd.ShowAd();
			return;
		}

		// With no cached ad, this starts a load for next time and answers false now.
		PreloadInterstitial();
		callback?.Invoke(false);
	}

	private void OnInterstitialAdCached()
	{
		isLoadingInterstitial = false;
		Debug.Log("Ophayoo InterstitialAd OnInterstitialAdCached");
	}

	private void OnInterstitialAdFailToLoad(SDK.LGAdError err)
	{
		isLoadingInterstitial = false;
		Debug.Log($"Ophayoo InterstitialAd OnInterstitialAdFailToLoad: {err.Code}, {err.Message}");
	}

	private void OnInterstitialAdClosed()
	{
		isShowingInterstitial = false;
		OnInterstitialClose?.Invoke(true);
		// Reloads one second after closing so the next show can find an ad ready.
		Invoke("PreloadInterstitial", 1f);
		Debug.Log("Ophayoo InterstitialAd OnInterstitialAdClosed");
	}

	private void OnInterstitialAdLoad()
	{
		Debug.Log("Ophayoo InterstitialAd OnInterstitialAdLoad");
	}

	private void OnInterstitialAdShow()
	{
		Debug.Log("Ophayoo InterstitialAd OnInterstitialAdOnShow");
	}

	private void OnInterstitialAdShowFail(SDK.LGAdError err)
	{
		// Clearing the flag lets the next ShowInterstitial try again.
		isShowingInterstitial = false;
		OnInterstitialClose?.Invoke(false);
		Debug.Log($"Ophayoo InterstitialAd OnInterstitialAdOnShowFail: {err.Code}, {err.Message}");
	}

	private void OnInterstitialAdClick()
	{
		Debug.Log("Ophayoo InterstitialAd OnInterstitialAdClick");
	}

	private void OnInterstitialAdVideoComplete()
	{
		Debug.Log("Ophayoo InterstitialAd OnInterstitialAdVideoComplete");
	}

	private void OnInterstitialAdSkippedVideo()
	{
		Debug.Log("Ophayoo InterstitialAd OnInterstitialAdSkippedVideo");
	}

	private void OnInterstitialAdVideoError(SDK.LGAdError err)
	{
		Debug.Log($"Ophayoo InterstitialAd OnInterstitialAdVideoError: {err.Code}, {err.Message}");
	}

	#endregion

	#region video

	protected override void CreateVideo()
	{
		_rewardVideoAd = SDK.LGSDKAd.MediationAdService.CreateRewardVideoAd();
		_rewardVideoAd.OnAdVideoDidSkip = delegate { OnSkippedVideo(); };
		_rewardVideoAd.OnRewardAdLoaded = delegate { OnRewardAdLoaded(); };
		_rewardVideoAd.OnRewardAdCached = delegate { OnRewardAdCached(); };
		_rewardVideoAd.OnLoadError = delegate(int code, string message) { OnLoadError(code, message); };
		_rewardVideoAd.OnAdShow_Interaction = delegate { OnAdShow(); };
		_rewardVideoAd.OnAdClose_Interaction = delegate { OnAdClose(); };
		_rewardVideoAd.OnRewardAdVerify_Interaction = delegate(bool b, float f, string arg3)
			{ OnRewardAdVerify(b, f, arg3); };
		_rewardVideoAd.OnVideoError_Interaction = delegate { OnVideoError_Interaction(); };
		_rewardVideoAd.OnVideoComplete_Interaction = delegate { OnVideoComplete(); };
		_rewardVideoAd.OnAdClick_Interaction = delegate { OnAdClick(); };
		_rewardVideoAd.OnAdShowFail_Interaction = delegate(int code, string message) { OnAdShowFail(code, message); };
		Invoke("PreloadVideo", 5f);
	}

	protected override void PreloadVideo()
	{
		// Same guard as the interstitial; OnRewardAdCached or OnLoadError clears the flag.
		if (isLoadingVideo || _rewardVideoAd.IsReady())
		{
			return;
		}

		var adConfig = new SDK.LGRewardVideoAdRequestParams
		{
			expectedImageSize = new SDK.LGBaseAdRequestParams.ExpectedImageSize((int)DesignSize.SIZE.x, (int)DesignSize.SIZE.y),
			android_AdId = videoId,
			videoPlayOrientation = (int) orientation,

			isPopDownLoadWindow = true
		};
		_rewardVideoAd.LoadRewardAd(adConfig);

		isLoadingVideo = true;
	}

	public override IEnumerator ShowVideoSync(System.Action<bool> callback = null, System.Action onerror = null, Behaviour bandingObj = null, System.Action<bool> statecallback = null)
	{
		// Before initialization the video ad object is null, so both callbacks get false and
		// nothing is shown.
		if (!InitializedCompleted)
		{
			statecallback?.Invoke(false);
			callback?.Invoke(false);
			yield break;
		}

		showing = true;
		playComplete = false;
		// In the editor no ad plays. After one second showing is cleared and callback gets true,
		// and the WaitUntil passes at once.
		if (Application.isEditor)
		{
			statecallback?.Invoke(true);
			yield return new WaitForSeconds(1);
			showing = false;
			yield return new WaitUntil(() => showing == false);
			callback?.Invoke(true);
		}
		else
		{
			PreloadVideo();
			// Waits for OnRewardAdCached or OnLoadError. It passes immediately when an ad was
			// already ready and nothing is loading.
			yield return new WaitUntil(() => isLoadingVideo == false);
			if (bandingObj != null)
			{
				// If the bound behaviour was disabled during the wait, the ad is not shown and
				// both callbacks get false.
				if (bandingObj.isActiveAndEnabled == false)
				{
					statecallback?.Invoke(false);
					callback?.Invoke(false);
					yield break;
				}
			}

			if (_rewardVideoAd.IsReady())
			{
				statecallback?.Invoke(true);
				_rewardVideoAd.ShowRewardAd(new SDK.LGShowAdParams {CustomRitScenes = "", RitScenesType = ritScenesType});
				// Resumes when OnAdClose or OnAdShowFail clears showing. playComplete is true if
				// OnVideoComplete or OnSkippedVideo fired, so a skipped video also yields true.
				yield return new WaitUntil(() => showing == false);

				callback?.Invoke(playComplete);
				OnVideoShown?.Invoke();
			}
			else
			{
				// Nothing is ready after the load attempt, so onerror runs between the two false
				// results.
				statecallback?.Invoke(false);
				onerror?.Invoke();
				callback?.Invoke(false);
			}
		}
	}

	private void OnSkippedVideo()
	{
		playComplete = true;
		Debug.Log("Ohayoo RewardAd OnSkippedVideo");
	}

	private void OnRewardAdLoaded()
	{
		Debug.Log("Ohayoo RewardAd OnRewardAdLoaded");
	}

	private void OnRewardAdCached()
	{
		Debug.Log("Ohayoo RewardAd OnRewardAdCached");
		isLoadingVideo = false;
	}

	private void OnLoadError(int code, string err)
	{
		Debug.Log($"Ohayoo RewardAd OnLoadError: {code}, {err}");
		isLoadingVideo = false;
		// Raised on every load failure, including failures of background preloads.
		OnVideoError?.Invoke();
	}

	private void OnAdShow()
	{
		Debug.Log("Ohayoo RewardAd OnAdShow");
	}

	private void OnAdClose()
	{
		Debug.Log("Ohayoo RewardAd OnAdClose");
		showing = false;
		// Queues the next load one second after the ad closes.
		Invoke("PreloadVideo", 1f);
	}

	private void OnRewardAdVerify(bool b, float f, string arg3)
	{
		Debug.Log($"Ohayoo RewardAd OnRewardAdVerify: {b}, {f}, {arg3}");
	}

	private void OnVideoError_Interaction()
	{
		Debug.Log("Ohayoo RewardAd OnVideoError_Interaction");
	}

	private void OnVideoComplete()
	{
		playComplete = true;
		Debug.Log("Ohayoo RewardAd OnVideoComplete");
	}

	private void OnAdClick()
	{
		Debug.Log("Ohayoo RewardAd OnAdClick");
	}

	private void OnAdShowFail(int code, string err)
	{
		Debug.Log($"Ohayoo RewardAd OnAdShowFail: {code}, {err}");
		// Releases the waiting ShowVideoSync, which then reports playComplete; that stays false
		// unless a completion or skip callback already fired.
		showing = false;
	}

	#endregion

	#region native

	protected override void CreateNative()
	{
		PreloadNative();
	}

	protected override void PreloadNative()
	{
	}

	public override bool IsNativeAvailable()
	{
		return false;
	}

	public override IEnumerator GetNative(NativeAdView nativeAdView, System.Action onsuccess = null, System.Action onerror = null)
	{
		// Ends at once without calling onsuccess or onerror.
		yield break;
	}

	#endregion

	#region splash

	protected override void CreateSplashAd()
	{
		//设置创建开屏广告回调
		_splashAd = SDK.LGSDKAd.MediationAdService.CreateSplashAd();
		_splashAd.AndroidOnTimeout = delegate
		{
			Debug.Log("Ohayoo SplashAd AndroidOnTimeout");
			// A timeout or a load error leaves isSplashAdLoaded false, so a waiting ShowSplashAd
			// reports false; the ad object is disposed one second later.
			Invoke("DisposeSplashAd", 1f);
			isSplashAdLoading = false;
		};
		_splashAd.Android_OnSkipClick_Interaction = delegate { Debug.Log("Ohayoo SplashAd Android_OnSkipClick_Interaction"); };
		_splashAd.OnSplashAdLoaded = delegate
		{
			Debug.Log("Ohayoo SplashAd OnSplashAdLoaded");
			isSplashAdLoading = false;
			isSplashAdLoaded = true;
		};
		_splashAd.OnLoadError = delegate(int code, string message)
		{
			Debug.Log($"Ohayoo SplashAd OnLoadError：{code}, {message}");
			Invoke("DisposeSplashAd", 1f);
			isSplashAdLoading = false;
		};
		_splashAd.OnWillVisible_Interaction = delegate { Debug.Log("Ohayoo SplashAd OnWillVisible_Interaction"); };
		_splashAd.OnDidClick_Interaction = delegate { Debug.Log("Ohayoo SplashAd OnDidClick_Interaction"); };
		_splashAd.OnDidClose_Interaction = delegate
		{
			Debug.Log("Ohayoo SplashAd OnDidClose_Interaction");
			Invoke("DisposeSplashAd", 1f);
			// The stored callback is cleared after use so a later close cannot report a second
			// time.
			onSplashCallback?.Invoke(true);
			onSplashCallback = null;
		};
		_splashAd.OnAdShowFail_Interaction = delegate(int code, string message)
		{
			Debug.Log($"Ohayoo SplashAd OnAdShowFail_Interaction:{code}, {message}");
			Invoke("DisposeSplashAd", 1f);
			onSplashCallback?.Invoke(false);
			onSplashCallback = null;
		};

		// Set before LoadSplashAd so a ShowSplashAd started now waits for the loaded, error or
		// timeout callback.
		isSplashAdLoading = true;
		//设置开屏广告宽高
		var request = new SDK.LGSplashAdRequestParams
		{
			expectedImageSize = new SDK.LGBaseAdRequestParams.ExpectedImageSize((int)UICanvas.Size.x, (int)UICanvas.Size.y),
			android_AdId = splashId,
			videoPlayOrientation = (int) orientation,
			timeOut = 5000,
			androidDefaultAdId = splashId,
			preLoad = true,
			splashButtonType = LightGameSDK.Ad.SPLASH_BUTTON_TYPE.RECOMMEND_EXTENSION_TOUCH,
			isPopDownLoadWindow = true
		};

		_splashAd.LoadSplashAd(request);
	}

	public override bool IsSplashAdAvailable()
	{
		// Always true; ShowSplashAd itself reports false when nothing loaded.
		return true;
	}

	/// <summary>
	/// Callback gets true after the splash closes and false if no splash loaded or it fails to
	/// show; it is cleared after one call.
	/// </summary>
	public override IEnumerator ShowSplashAd(System.Action<bool> callback = null)
	{
		onSplashCallback = callback;

		// The callback was stored first, so a close or show failure after this point can still
		// reach it.
		yield return new WaitUntil(() => isSplashAdLoading == false);
		if (isSplashAdLoaded)
		{
			_splashAd.ShowSplashAd();
		}
		else
		{
			onSplashCallback?.Invoke(false);
			onSplashCallback = null;
		}
	}

	private void DisposeSplashAd()
	{
		_splashAd.Dispose();
		// Scheduled by name through Invoke, so this method must keep its name.
		_splashAd = null;
	}
	#endregion
}
