/*
 * Shows the current limited-time reward amount and, after a watched video, claims it through
 * RewardService and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LimitDialog : Dialog
{
    [SerializeField]
    private Text textValue;

    protected override void OnPop(object[] args = null)
    {
        base.OnPop(args);
        textValue.text = string.Format("X {0}", Singleton<RewardService>.Instance.limitReward);
    }

    private void OnButtonVideo()
    {
        Singleton<AdsManager>.Instance.ShowVideo(null, (bool ret) =>
        {
            // A failed or skipped video claims nothing, and the dialog stays open.
            if (ret)
            {
                Singleton<RewardService>.Instance.ReceiveLimitReward();
                Hide();
            }
        }, this, true);
    }
}
