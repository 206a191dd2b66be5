/*
 * Shows the double-earnings timer and extends it through a rewarded video. Update draws the
 * remaining seconds as a bar and clock while the bonus is active, and an empty bar with 00:00
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleDialog : Dialog
{
    [SerializeField] private Text textTimer;
    [SerializeField] private Text textValue;
    [SerializeField] private Slider progressBar;
    protected override void OnPop(object[] args = null)
    {
        base.OnPop(args);
    }

    void Update()
    {
        if (Singleton<RewardService>.Instance.IsDoubleEffective)
        {
            int totalSecondNow = (int)(Singleton<RewardService>.Instance.doubleDeadline - TimeHelper.NowDate).TotalSeconds;
            // Fraction of effectiveMax still left; 60 seconds with a maximum of 240 gives 0.25.
            progressBar.value = (float)totalSecondNow / Res.ConfigLoader.mDoubleAsset.effectiveMax;
            textTimer.text = TimeHelper.SecondToTime(totalSecondNow, true);
        }
        else
        {
            progressBar.value = 0;
            textTimer.text = "00:00";
        }
    }


    void OnButtonVideo()
    {
        Singleton<AdsManager>.Instance.ShowVideo(null, (ret) =>
        {
            if (ret)
            {
                // Time is added only when the video callback reports true.
                Singleton<RewardService>.Instance.AddDoubleOnce();
            }
        } ,this);

    }
}
