/*
 * Start-screen view. It shows only the age-rating badge for the current channel, then a coroutine
 * hides the start button and waits for ad setup. Next it runs the device real-name check and shows
 * the age tips dialog on first launch. Only then does it reveal the start button and possibly a
 * splash ad. Local flags shared between the callbacks and the WaitUntil conditions gate each
 * stage.
 */
using ByteDance.Union;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainScene : BaseView
{
    LGAbsRealName _realName;

    /// <summary>
    /// Loads the services when the game starts, before Start waits for the ads and before the
    /// real-name callback can raise a level.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void LoadServices()
    {
        Singleton<UpgradeService>.Instance.Load();
        Singleton<EarnService>.Instance.Load();
        Singleton<AdsManager>.Instance.Load();
        SoundManager.Instance.Load();
    }

    void Start()
    {
        var agelimit = GetButton("ButtonAge").transform;

        foreach (Transform child in agelimit)
        {
            child.gameObject.SetActive(false);
        }

        // The child's name is built from the age limit, for example 12 becomes "12+". If no such
        // child exists, Find returns null and this line throws.
        agelimit.Find($"{Channel.current.ageLimit}+").gameObject.SetActive(true);

        StartCoroutine(InitRealName());
    }

    IEnumerator InitRealName()
    {
        GameObject buttonStart = GetButton("ButtonStart").gameObject;
        buttonStart.SetActive(false);

        _realName = new LGAndroidRealName();

        // showSplash is cleared by a successful verification callback or by a first-launch dialog.
        // isVerify holds the coroutine until some success path sets it.
        bool showSplash = true;
        bool isVerify = false;

        // Static callbacks are assigned before the check starts. The anti-addiction callback quits
        // the app.
        LGAbsRealName.AntiAddictionCallback = () =>
        {
            Debug.Log("RealName AntiAddictionCallback");
            Application.Quit();
        };
        LGAbsRealName.GlobalRealNameSuccessCallback = (isAdult, rewardInfo) =>
        {
            showSplash = false;
            isVerify = true;
            // Runs on every success callback, adding one WaiterHire level each time.
            Singleton<UpgradeService>.Instance.UpgradeWaiterLevel(Upgrade.UpgradeType.WaiterHire, 1);

            Debug.Log($"RealName GlobalRealNameSuccessCallback: {isAdult}, {rewardInfo.AwardEnable}");
            // 验证成功回调
            // isAdult 是否成人
            // rewardInfo 奖励信息
        };
        LGAbsRealName.GlobalRealNameFailCallback = (code, err) =>
        {
            Debug.Log($"RealName GlobalRealNameFailCallback: {code}, {err}");
            // 验证失败回调
            // code 错误码
            // err 失败信息
        };

        // The loading mask stays on only while AdsManager finishes initialising.
        GlobalMask.Instance.mIsLoading = true;

        yield return new WaitUntil(() => Singleton<AdsManager>.Instance.IsInitializedCompleted());

        GlobalMask.Instance.mIsLoading = false;

        // Success sets isVerify to isValid, so an invalid real name keeps the coroutine waiting for
        // the global success callback. Failure shows the offline prompt, which quits, only when not
        // yet verified.
        _realName.CheckDeviceRealName((isAdult, isValid) =>
        {
            isVerify = isValid;
            Debug.Log($"onCheckDeviceRealNameSuccess: {isAdult}, {isValid}");

            // 用户已经实名后回调
            // isAdult 标记是否成年人
            // isValid 标记实名是否有效
        }, (code, err) =>
        {
            Debug.Log($"onCheckDeviceRealNameFail: {code}, {err}");

            if (!isVerify)
            {
                DeviceHelper.PopConfirm("提示",
                    "当前无网络，请开启网络",
                    "确定", () =>
                    {
                        Application.Quit();
                    });
            }
        });

        // There is no timeout: until some path sets isVerify, the start button stays hidden.
        yield return new WaitUntil(() => isVerify);

        bool isClose = false;
        // The "AgeTips" flag is 0 only until the dialog is first shown. Later launches skip
        // straight to the start button.
        if (LocalCache.GetInt("AgeTips", 0) == 0)
        {
            showSplash = false;
            LocalCache.SetInt("AgeTips", 1);
            // Hiding the dialog releases the WaitUntil below.
            DialogManager.Instance.PopDialog("AgeTips").OnHideDynamic = (t) =>
            {
                isClose = true;
            };
        }
        else
        {
            isClose = true;
        }

        yield return new WaitUntil(() => isClose);

        buttonStart.SetActive(true);

        if(showSplash)
        {
            yield return Singleton<AdsManager>.Instance.ShowSplashAd();
        }
    }

    private void OnButtonStart()
    {
        Singleton<RewardService>.Instance.Load();
        // Disabled before the scene load so that further taps do not call Load again.
        GetButton("ButtonStart").interactable = false;

        // 加载游戏主界面
        SceneManager.LoadScene("Game");
    }
    private void OnButtonAge()
    {
        // Reopens the tips on demand without touching the saved flag.
        DialogManager.Instance.PopDialog("AgeTips");
    }
}
