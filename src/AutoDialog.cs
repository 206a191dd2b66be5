/*
 * Shows the automatic-cash timer and grants more time. While the bonus is active, Update turns the
 * seconds left until the deadline into bar progress and clock text; otherwise it shows an empty
 * bar and 00:00. On the first opening a guide step runs and the button grants time without a
 * video. Later openings grant time only when the rewarded video reports success.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoDialog : Dialog
{
    [SerializeField] private Text textTimer;
    [SerializeField] private Text textValue;
    [SerializeField] private Slider progressBar;
    [SerializeField] private GameObject free;
    [SerializeField] private GameObject video;
    private bool isGuide;
    protected override void OnPop(object[] args = null)
    {
        base.OnPop(args);
        // The guide runs while step 1 of "AutoCash" has not been recorded, and the free badge
        // replaces the video badge for that grant.
        if (!GuideManager.Instance.CheckStep("AutoCash", 1))
        {
            isGuide = true;
            GuideModel guideModel = new GuideModel()
            {
                id = "AutoCash",
                step = 1,
                isEnd = true,
                isMask = true,
                toucher = GetButton("ButtonVideo").transform.rectTransform()
            };
            GuideManager.Instance.RunGuideStep(guideModel);
            free.SetActive(true);
            video.SetActive(false);
        }
        else
        {
            isGuide = false;
            free.SetActive(false);
            video.SetActive(true);
        }

    }

    void Update()
    {
        if (Singleton<RewardService>.Instance.IsAutoEffective)
        {
            int totalSecondNow = (int)(Singleton<RewardService>.Instance.autoDeadline - TimeHelper.NowDate).TotalSeconds;
            // Remaining seconds divided by effectiveMax; 150 seconds left with a maximum of 300
            // gives 0.5.
            progressBar.value = (float)totalSecondNow / Res.ConfigLoader.mAutoAsset.effectiveMax;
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
        if (isGuide)
        {
            Singleton<RewardService>.Instance.AddAutoOnce();
            // The free guide grant closes the dialog, while a video grant leaves it open.
            Hide();
        }
        else
        {
            Singleton<AdsManager>.Instance.ShowVideo(null, (ret) =>
            {
                // Time is added only when the video callback reports true.
                if (ret)
                {
                    Singleton<RewardService>.Instance.AddAutoOnce();
                }
            }, this);
        }
    }
}
