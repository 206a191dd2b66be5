/*
 * Drives the timed rewards: flying money, a limited-time bonus, a double-earnings boost, an
 * auto-cashier boost and offline earnings. Load must run once to seed the timers and restore saved
 * deadlines from LocalCache. After that, Update counts each timer down by frame time and fires its
 * refresh when it crosses zero. Dialogs read the public fields to show amounts and call the
 * Receive methods to pay them into GameManager, while the 'RefreshLimit' and 'RefreshDouble'
 * events tell the UI to redraw. Boost deadlines and the last-seen time are saved as date strings
 * and parsed back on the next Load.
 */
using System;
using System.Collections;
using UnityEngine;

public class RewardService : Singleton<RewardService>
{
    public int flyReward;//飞钱奖励
    public float flyCountdown;//飞钱消失的倒计时
    public float nextFlyTimer;//下一个飞钱出现的间隔
    public bool isLimitOn;//是否出现限时翻倍
    public int limitReward;//限时奖励
    public float limitCountdown;//限时奖励倒计时
    public float nextLimitTimer;//下一个限时出现的间隔
    private float doubleOnTimer;//加倍生效倒计时
    public bool isDoubleOn;//是否激活加倍
    public DateTime doubleDeadline;//加倍过期时间
    public DateTime autoDeadline;//自动收银员过期时间
    public int offlineEarn;//离线奖励

    public void Load()
    {
        // Invoke schedules the first limited reward firstAppear seconds after load; later ones are
        // scheduled through nextLimitTimer instead.
        Invoke("RefreshLimitReward", Res.ConfigLoader.mLimitAsset.firstAppear);
        InitDoubleState();
        InitAutoState();
        InitOfflineState();

        // The first flying money appears after one coolDuration.
        nextFlyTimer = Res.ConfigLoader.mFlyAsset.coolDuration;
    }

    /// <summary>
    /// Each timer is active only while it is above zero and fires once, on the frame it reaches
    /// zero or below. A timer that has fired stays non-positive until something sets it again.
    /// </summary>
    private void Update()
    {
        if (limitCountdown > 0)
        {
            limitCountdown -= Time.deltaTime;
            if (limitCountdown <= 0)
            {
                HideLimitReward();
            }
        }
        if (nextLimitTimer > 0)
        {
            nextLimitTimer -= Time.deltaTime;
            if (nextLimitTimer <= 0)
            {
                RefreshLimitReward();
            }
        }
        if (doubleOnTimer > 0)
        {
            doubleOnTimer -= Time.deltaTime;
            if (doubleOnTimer <= 0)
            {
                SetDoubleOn();
            }
        }
        if (nextFlyTimer > 0)
        {
            nextFlyTimer -= Time.deltaTime;
            if (nextFlyTimer <= 0)
            {
                RefreshFlyReward();
            }
        }
        if (flyCountdown > 0)
        {
            // flyCountdown is only decremented here; no handler fires when it runs out.
            flyCountdown -= Time.deltaTime;
        }
    }

    //刷新飞钱奖励
    private void RefreshFlyReward()
    {
        FlyAsset asset = Res.ConfigLoader.mFlyAsset;
        flyReward = asset.GetReward();
        flyCountdown = asset.appearDuration;
        // The next appearance is timed from now, so it lands coolDuration after this one's
        // appearDuration runs out; for example, a cool of 60 and an appear of 10 give 70 s.
        nextFlyTimer = Res.ConfigLoader.mFlyAsset.coolDuration + Res.ConfigLoader.mFlyAsset.appearDuration;
    }

    public void ReceiveFlyReward()
    {
        UnityEngine.Object.FindObjectOfType<GameManager>().AddMoney(flyReward);
    }

    //刷新限时奖励
    private void RefreshLimitReward()
    {
        // nextLimitTimer stays at zero while the reward is showing; HideLimitReward or
        // ReceiveLimitReward restarts it.
        isLimitOn = true;
        LimitAsset asset = Res.ConfigLoader.mLimitAsset;
        limitCountdown = asset.appearDuration;
        limitReward = asset.GetReward();
        Singleton<CustomEvent>.Instance.Emit("RefreshLimit");
    }

    //隐藏限时奖励
    private void HideLimitReward()
    {
        isLimitOn = false;
        // An unclaimed reward waits autoInterval before the next one appears, while a claimed one
        // waits rewardInterval.
        nextLimitTimer = Res.ConfigLoader.mLimitAsset.autoInterval;
        Singleton<CustomEvent>.Instance.Emit("RefreshLimit");
    }

    public void ReceiveLimitReward()
    {
        isLimitOn = false;
        // Zeroing the countdown keeps Update from also calling HideLimitReward, which would
        // overwrite the rewardInterval set below.
        limitCountdown = 0;
        UnityEngine.Object.FindObjectOfType<GameManager>().AddMoney(limitReward);
        nextLimitTimer = Res.ConfigLoader.mLimitAsset.rewardInterval;
        Singleton<CustomEvent>.Instance.Emit("RefreshLimit");
    }

    #region 双倍收益

    public bool IsDoubleEffective
    {
        get
        {
            // True while the stored deadline is in the future; this is separate from the
            // isDoubleOn flag, which only InitDoubleState and SetDoubleOn set.
            return doubleDeadline > TimeHelper.NowDate;
        }
    }

    private void InitDoubleState()
    {
        // With no saved deadline (first run), the deadline is set to TimeHelper.StartTime; then,
        // as after a saved boost has expired, isDoubleOn is switched on after firstAppear seconds.
        string deadline = LocalCache.GetString("DoubleDeadline", "");
        if (string.IsNullOrEmpty(deadline))
        {
            doubleDeadline = TimeHelper.StartTime;
            doubleOnTimer = Res.ConfigLoader.mDoubleAsset.firstAppear;
        }
        else
        {
            doubleDeadline = DateTime.Parse(deadline);
            // A saved boost that is still running sets the flag at once and starts no timer.
            isDoubleOn = doubleDeadline > TimeHelper.NowDate;
            if (!isDoubleOn)
            {
                doubleOnTimer = Res.ConfigLoader.mDoubleAsset.firstAppear;
            }
        }
        Singleton<CustomEvent>.Instance.Emit("RefreshDouble");
    }

    private void SetDoubleOn()
    {
        isDoubleOn = true;
        Singleton<CustomEvent>.Instance.Emit("RefreshDouble");
    }

    public void AddDoubleOnce()
    {
        DoubleAsset asset = Res.ConfigLoader.mDoubleAsset;
        // An expired deadline restarts from now, while a running one is extended and then capped
        // at effectiveMax from now. For example, with effectiveOnce 600, effectiveMax 1800 and a
        // deadline 1500 s ahead, the deadline becomes 2100 s ahead and is cut to 1800.
        if (doubleDeadline < TimeHelper.NowDate)
        {
            doubleDeadline = TimeHelper.NowDate.AddSeconds(asset.effectiveOnce);
        }
        else
        {
            doubleDeadline = doubleDeadline.AddSeconds(asset.effectiveOnce);
            if (doubleDeadline > TimeHelper.NowDate.AddSeconds(asset.effectiveMax))
            {
                doubleDeadline = TimeHelper.NowDate.AddSeconds(asset.effectiveMax);
            }
        }
        // Stored with ToString and read back with DateTime.Parse in InitDoubleState.
        LocalCache.SetString("DoubleDeadline", doubleDeadline.ToString());
    }
    #endregion

    #region 自动收银员
    public bool IsAutoEffective
    {
        get
        {
            return autoDeadline > TimeHelper.NowDate;
        }
    }

    private void InitAutoState()
    {
        string deadline = LocalCache.GetString("AutoDeadline", "");
        if (string.IsNullOrEmpty(deadline))
        {
            // With nothing saved, the deadline is TimeHelper.StartTime, so IsAutoEffective holds
            // only while NowDate is earlier than that.
            autoDeadline = TimeHelper.StartTime;
        }
        else
        {
            autoDeadline = DateTime.Parse(deadline);
        }
    }

    public void AddAutoOnce()
    {
        AutoAsset asset = Res.ConfigLoader.mAutoAsset;
        // Same extend-and-cap rule as AddDoubleOnce, using the AutoAsset values.
        if (autoDeadline < TimeHelper.NowDate)
        {
            autoDeadline = TimeHelper.NowDate.AddSeconds(asset.effectiveOnce);
        }
        else
        {
            autoDeadline = autoDeadline.AddSeconds(asset.effectiveOnce);
            if (autoDeadline > TimeHelper.NowDate.AddSeconds(asset.effectiveMax))
            {
                autoDeadline = TimeHelper.NowDate.AddSeconds(asset.effectiveMax);
            }
        }
        LocalCache.SetString("AutoDeadline", autoDeadline.ToString());
    }
    #endregion

    #region 离线奖励
    private void InitOfflineState()
    {
        string time = LocalCache.GetString("ExitTime", "");
        if (!string.IsNullOrEmpty(time))
        {
            DateTime exitTime = DateTime.Parse(time);
            // Seconds away minus the timeStart grace, capped at timeMax; for example, 400 s away
            // with timeStart 60 and timeMax 3600 gives 340. Time away at or below the grace gives
            // zero or less, so no earnings are set.
            int exitSeconds = Mathf.Min(Res.ConfigLoader.mOfflineAsset.timeMax, (int)(TimeHelper.NowDate - exitTime).TotalSeconds - Res.ConfigLoader.mOfflineAsset.timeStart);
            if (exitSeconds > 0)
            {
                // Counts the waiters plus one, so 3 waiters give a total of 4.
                int total = Singleton<UpgradeService>.Instance.GetTotalWaiters() + 1;
                if (total > 0)
                {
                    // Cycles are 30-second blocks, a part block counted whole; for example, 95 s
                    // gives 4.
                    int cycles = Mathf.CeilToInt(exitSeconds / 30f);
                    CommonAsset common = Res.ConfigLoader.mCommonAsset;
                    // For example, collectOnce 5, collectTimes 2, 12 cycles and a total of 4 give
                    // 480.
                    offlineEarn = common.collectOnce * common.collectTimes * cycles * total;
                }
            }
        }
        // The coroutine starts only after the old ExitTime has been read, so the value used above
        // comes from the previous session.
        StartCoroutine(SaveExitTime());
    }

    /// <summary>
    /// Rewrites ExitTime once a second while this object runs, so the saved value lags the real
    /// exit by at most about a second.
    /// </summary>
    private IEnumerator SaveExitTime()
    {
        while (true)
        {
            LocalCache.SetString("ExitTime", TimeHelper.NowDate.ToString());
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// The video buttons pass a scale of 3. offlineEarn is zeroed after paying, so a second call
    /// pays nothing.
    /// </summary>
    public void ReceiveOfflineReward(int scale = 1)
    {
        UnityEngine.Object.FindObjectOfType<GameManager>().AddMoney(offlineEarn * scale);
        offlineEarn = 0;
    }
    #endregion
}
