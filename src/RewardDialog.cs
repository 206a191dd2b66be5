/*
 * Shows the current flying-money amount and, when the receive button is pressed, closes itself and
 * pays that amount into GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDialog : Dialog
{
    [SerializeField]
    private Text textValue;

    protected override void OnPop(object[] args = null)
    {
        base.OnPop(args);
        textValue.text = string.Format("X {0}", Singleton<RewardService>.Instance.flyReward);
    }

    private void OnButtonReceive()
    {
        Hide();
        Singleton<RewardService>.Instance.ReceiveFlyReward();
    }
}
