/*
 * Last-chance choice for the offline reward: a watched video pays offlineEarn three times over, a
 * failed video shows a message and keeps the dialog open, and the single button closes the dialog
 * and pays the amount once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TripleDialog : Dialog
{
    [SerializeField]
    private Text textValue;

    protected override void OnPop(object[] args = null)
    {
        base.OnPop(args);
        textValue.text = string.Format("X {0}", Singleton<RewardService>.Instance.offlineEarn);
    }

    private void OnButtonVideo()
    {
        Singleton<AdsManager>.Instance.ShowVideo(null, (bool ret) =>
        {
            if (ret)
            {
                Singleton<RewardService>.Instance.ReceiveOfflineReward(3);
                Hide();
            }
            else
            {
                MessageManager.Instance.PopMessage("Ads are not ready");
            }
        }, this, true);
    }

    private void OnButtonSingle()
    {
        Hide();
        Singleton<RewardService>.Instance.ReceiveOfflineReward();
    }
}
