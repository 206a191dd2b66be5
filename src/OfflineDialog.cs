/*
 * Offers the pending offline earnings. A watched video pays them tripled and closes the dialog,
 * and a failed video leaves it open. The plain button closes this dialog and opens the Triple
 * dialog, which gives a last choice between the triple and single payouts.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineDialog : Dialog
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
        }, this, true);
    }

    private void OnButtonCommon()
    {
        Hide();
        DialogManager.Instance.PopDialog("Triple");
    }
}
