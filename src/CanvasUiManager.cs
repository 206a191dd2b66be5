/*
 * Runs the in-game overlay. Start polls upgrade badges every second, pops the offline dialog when
 * there are offline earnings, and starts a guide check. Update redraws the double and auto
 * countdowns from RewardService deadlines each frame, flipping the auto toggle and the breathing
 * hints when a boost starts or ends. Custom events show or hide reward buttons, open the waiter
 * toggle and re-run the guide check. The boss and waiter toggles open upgrade dialogs and switch
 * themselves back off when those dialogs hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class CanvasUiManager : BaseView {

    [SerializeField] private Text textDoubleTimer, textAutoTimer;
    [SerializeField] private ToggleButton toggleBoss, toggleWaiter, toggleAuto;

    private PlayerManager _PlayerManager;

    public Text collectedMoney;
    private bool isDoubleHint = true, isAutoHint = true;
    public int i;

    public Animator fullAnim;

    private Coroutine checkCoroutine;

    private void Start() {
        _PlayerManager = FindObjectOfType<PlayerManager>();
        OnRefreshLimitReward();
        OnRefreshDouble();
        OnCheckGuide();
        // Only in the editor, rewards are loaded here before offlineEarn is read.
        if (Application.isEditor) {
            Singleton<RewardService>.Instance.Load();
        }
        if (Singleton<RewardService>.Instance.offlineEarn>0) {
            TimerHelper.CallDelay(0.5f, () => {
                DialogManager.Instance.PopDialog("Offline");
            });
        }
        StartCoroutine(CheckUpgradeGuide());
    }

    /// <summary>
    /// Runs for the life of the component, refreshing both red tags once a second, so they can lag
    /// a change by up to a second.
    /// </summary>
    private IEnumerator CheckUpgradeGuide() {
        while (true) {
            yield return new WaitForSeconds(1);
            UIHelper.ShowRedTag(toggleBoss.transform, Singleton<UpgradeService>.Instance.IsBossUpgradeAvaliable(),"",new Vector2(-14, -22));
            UIHelper.ShowRedTag(toggleWaiter.transform, Singleton<UpgradeService>.Instance.IsWaiterUpgradeAvaliable(_PlayerManager.RestaurantID), "", new Vector2(-14, -22));

        }
    }

    private void Update() {
        // The cast truncates, so 0.9 seconds left becomes 0 and the boost already counts as
        // expired.
        int remainTime = (int)(Singleton<RewardService>.Instance.doubleDeadline - TimeHelper.NowDate).TotalSeconds;
        if (remainTime > 0) {
            textDoubleTimer.text = TimeHelper.SecondToTime(remainTime, true);
            HintDouble(false);
        }
        else {
            textDoubleTimer.text = "x2";
            HintDouble(true);
        }
        remainTime = (int)(Singleton<RewardService>.Instance.autoDeadline - TimeHelper.NowDate).TotalSeconds;
        if (remainTime > 0) {
            textAutoTimer.text = TimeHelper.SecondToTime(remainTime, true);
            // While auto time remains, the toggle is forced on each frame, so it can't stay off.
            if (!toggleAuto.IsOn) {
                toggleAuto.IsOn = true;
            }
            HintAuto(false);
        }
        else {
            // Breathing restarts only when the toggle flips from on to off, that is, at the moment
            // an auto boost runs out.
            if (toggleAuto.IsOn) {
                toggleAuto.IsOn = false;
                HintAuto(true);
            }
        }
    }

    private void HintDouble(bool enable) {
        // The flags start true, so the first call with true plays nothing, while a first false
        // plays "Stop" once; after that an animation plays only on a change.
        if (isDoubleHint != enable) {
            isDoubleHint = enable;
            GetButton("ButtonDouble").GetComponent<Animator>().Play(enable ? "Breath" : "Stop");
        }
    }

    private void HintAuto(bool enable) {
        if (isAutoHint != enable) {
            isAutoHint = enable;
            GetButton("ButtonAuto").GetComponent<Animator>().Play(enable ? "Breath" : "Stop");
        }
    }

    public void SetMoneyText(int amount) {
        collectedMoney.text = amount.ToString();
    }

    public void Reload() {
        Singleton<AdsManager>.Instance.ShowInterstitial(null);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    private void OnButtonLimit() {
        DialogManager.Instance.PopDialog("Limit");
    }

    private void OnButtonDouble() {
        DialogManager.Instance.PopDialog("Double");
    }

    private void OnButtonAuto() {
        DialogManager.Instance.PopDialog("Auto");
    }

    private void OnButtonSetting() {
        DialogManager.Instance.PopDialog("Setting");
    }

    public void OnToggleBoss(bool isOn) {
        if (isOn) {
            var dialog = DialogManager.Instance.PopDialog("UpgradeBoss");
            // Switching the toggle back off when the dialog hides lets the next press open it
            // again; with isOn false, nothing is opened.
            dialog.OnHideDynamic = (t) => {
                toggleBoss.IsOn = false;
            };
        }
    }

    public void OnToggleWaiter(bool isOn) {
        if (isOn) {
            var dialog = DialogManager.Instance.PopDialog("UpgradeWaiter", _PlayerManager.RestaurantID);
            dialog.OnHideDynamic = (t) => {
                toggleWaiter.IsOn = false;
            };
        }
    }

    protected override void RegisterEvents() {
        base.RegisterEvents();
        Singleton<CustomEvent>.Instance.On("RefreshLimit", OnRefreshLimitReward);
        Singleton<CustomEvent>.Instance.On("RefreshDouble", OnRefreshDouble);
        Singleton<CustomEvent>.Instance.On("GuideCompleted", OnCheckGuide);
        Singleton<CustomEvent>.Instance.On("OpenWaiter", OnOpenWaiter);
    }

    protected override void UnRegisterEvents() {
        base.UnRegisterEvents();
        // The null-conditional skips removing listeners when the CustomEvent instance is null.
        Singleton<CustomEvent>.Instance?.Off("RefreshLimit", OnRefreshLimitReward);
        Singleton<CustomEvent>.Instance?.Off("RefreshDouble", OnRefreshDouble);
        Singleton<CustomEvent>.Instance?.Off("GuideCompleted", OnCheckGuide);
        Singleton<CustomEvent>.Instance?.Off("OpenWaiter", OnOpenWaiter);
    }

    private void OnOpenWaiter(object[] args = null) {
        // args[0] must be a bool, because it is unboxed directly and sets the toggle either way.
        toggleWaiter.IsOn = (bool)args[0];
    }

    private void OnRefreshLimitReward(object[] args = null) {
        GetButton("ButtonLimit").gameObject.SetActive(Singleton<RewardService>.Instance.isLimitOn);
    }

    private void OnRefreshDouble(object[] args = null) {
        GetButton("ButtonDouble").gameObject.SetActive(Singleton<RewardService>.Instance.isDoubleOn);
    }

    private void OnCheckGuide(object[] args = null) {
        StartCoroutine(CheckGuide());
    }

    /// <summary>
    /// Waits half a second, then until no dialog is showing, so a guide step never opens over a
    /// dialog.
    /// </summary>
    private IEnumerator CheckGuide() {
        yield return new WaitForSeconds(0.5f);
        yield return new WaitUntil(() => { return !DialogManager.Instance.IsDialogShowing; });
        // The AutoCash and Unlock steps are offered only once both Collect and Delivery pass
        // CheckStep; AutoCash comes first, with its touch area masked onto the auto button.
        if (GuideManager.Instance.CheckStep("Collect", 0) && GuideManager.Instance.CheckStep("Delivery", 0)) {
            if (!GuideManager.Instance.CheckStep("AutoCash", 0)) {
                GuideModel autoCash = new GuideModel();
                autoCash.id = "AutoCash";
                autoCash.isMask = true;
                autoCash.toucher = GetButton("ButtonAuto").transform.rectTransform();
                GuideManager.Instance.RunGuideStep(autoCash);
            }
            else if(!GuideManager.Instance.CheckStep("Unlock", 0) && checkCoroutine==null){
                checkCoroutine = StartCoroutine(TryGuideUnlock());
            }
        }
    }

    private IEnumerator TryGuideUnlock() {
        // Looks up PlayerManager again and retries GuideUnlock every 2 seconds until it returns
        // true.
        while (!FindObjectOfType<PlayerManager>().GuideUnlock()) {
            yield return new WaitForSeconds(2);
        }
        checkCoroutine = null;
    }


}
