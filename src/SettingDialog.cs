/*
 * Settings dialog that writes the sound, music and vibration choices straight to SoundManager,
 * opens the privacy and feedback windows, and opens the GM dialog after five quick taps on the
 * title. The toggles are synced from SoundManager on init and after each volume change, but not
 * after a toggle is flipped.
 */
using ByteDance.Union;
using ByteDance.Union.LGSDKAccount;
using ByteDance.Union.PersonalPrivacySetting;
using UnityEngine;
using UnityEngine.UI;

public class SettingDialog : Dialog
{
    [SerializeField]
    private ToggleButton toggleSound;
    [SerializeField]
    private ToggleButton toggleMusic;
    [SerializeField]
    private ToggleButton toggleVibrate;

    private int clickTimes;

    protected override void OnInit(object[] args = null)
    {
        UpdateState();
    }

    protected override void OnPop(object[] args = null)
    {
        base.OnPop(args);
        clickTimes = 0;
    }

    private void UpdateState()
    {
        // A toggle shows as on only when its switch is on and its volume is above zero, so a
        // slider dragged to 0 turns the toggle off without changing the switch.
        toggleSound.IsOn = SoundManager.Instance.SoundSwitch && SoundManager.Instance.SoundVoice > 0;
        toggleMusic.IsOn = SoundManager.Instance.MusicSwitch && SoundManager.Instance.MusicVoice > 0;
        toggleVibrate.IsOn = SoundManager.Instance.VibrateSwitch;
    }

    public void OnSoundVoiceChanged(float value)
    {
        SoundManager.Instance.SoundVoice = value;
        UpdateState();
    }

    public void OnMusicVoiceChanged(float value)
    {
        SoundManager.Instance.MusicVoice = value;
        UpdateState();
    }

    public void OnToggleSound(bool isOn)
    {
        SoundManager.Instance.SoundSwitch = isOn;
    }

    public void OnToggleMusic(bool isOn)
    {
        SoundManager.Instance.MusicSwitch = isOn;
    }

    public void OnToggleVibrate(bool isOn)
    {
        SoundManager.Instance.VibrateSwitch = isOn;
    }

    public void OnButtonPrivate()
    {
        Singeton<LGPersonalPrivacySettingService>.Instance.OpenPersonalPrivacySettingsWindow();
    }

    public void OnButtonFeedback()
    {
        Debug.Log("用户反馈**********************");
        FeedbackService.OpenUserFeedback();
    }

    /// <summary>
    /// Each tap below five restarts a 0.5 s ClearTimes invoke, so taps more than 0.5 s apart start
    /// the count over. The fifth tap opens GM, and OnPop resets the count each time the dialog
    /// opens.
    /// </summary>
    public void OnButtonTitle()
    {
        clickTimes += 1;
        if (clickTimes >= 5)
        {
            DialogManager.Instance.PopDialog("GM");
        }
        else
        {
            CancelInvoke("ClearTimes");
            Invoke("ClearTimes", 0.5f);
        }
    }

    private void ClearTimes()
    {
        clickTimes = 0;
    }
}
