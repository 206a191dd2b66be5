/*
 * Shows the flying reward. While RewardService's nextFlyTimer runs, a cooldown icon appears once
 * the timer is within coolDuration and fills as the timer falls. When flyCountdown turns positive,
 * the icon hides and a button flies one screen width right and one screen height down over
 * appearDuration, then hides. Tapping the button stops the flight, zeroes flyCountdown and opens
 * the "Reward" dialog if the video succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyRewardView : BaseView
{
    [SerializeField] private Image coolTimer;
    [SerializeField] private RectTransform iconNode, buttonNode;
    float COOL_DURATION = 1;
    protected override void Awake()
    {
        base.Awake();
        // Loaded in Awake so the fill uses the configured length; the default of 1 applies only
        // before this runs.
        COOL_DURATION = Res.ConfigLoader.mFlyAsset.coolDuration;
    }
    void Update()
    {
        if (Singleton<RewardService>.Instance.flyCountdown>0)
        {
            // The flight starts whenever the countdown is positive and the button is hidden.
            if (!buttonNode.gameObject.activeSelf)
            {
                StartFly();
            }
        }
        else if (Singleton<RewardService>.Instance.nextFlyTimer>0)
        {
            if (!iconNode.gameObject.activeSelf && Singleton<RewardService>.Instance.nextFlyTimer <= Res.ConfigLoader.mFlyAsset.coolDuration)
            {
                iconNode.gameObject.SetActive(true);
            }
            // The fill grows as the timer drops; 30 seconds left of a 120-second cooldown gives
            // 0.75.
            coolTimer.fillAmount =  1 - Singleton<RewardService>.Instance.nextFlyTimer / COOL_DURATION;
        }
    }

    void StartFly()
    {
        iconNode.gameObject.SetActive(false);
        buttonNode.gameObject.SetActive(true);
        buttonNode.anchoredPosition = iconNode.anchoredPosition;
        var screenSize = UICanvas.Size;
        StartCoroutine(
            TransformHelper.MoveTo2D(
                buttonNode,
                new Vector2(iconNode.anchoredPosition.x + screenSize.x, iconNode.anchoredPosition.y - screenSize.y),
                Res.ConfigLoader.mFlyAsset.appearDuration,
                ()=>{
                    buttonNode.gameObject.SetActive(false);
                }
            )
        );
    }

    public void OnButtonReceive()
    {
        // Stops the flight coroutine so its completion callback cannot run after the tap.
        StopAllCoroutines();
        buttonNode.gameObject.SetActive(false);
        // Zeroing flyCountdown stops Update from starting the flight again.
        Singleton<RewardService>.Instance.flyCountdown = 0;
        Singleton<AdsManager>.Instance.ShowVideo(null, (ret) =>
        {
            if (ret)
            {
                DialogManager.Instance.PopDialog("Reward");
            }
        }, this);
    }
}
