/*
 * Settings and GM panel (JOBS 12, 13): the settings dialog drives SoundManager and the SDK's
 * privacy and feedback windows, five quick taps on its title open the GM panel, whose buttons
 * switch ads, time, money, language and wipe the data.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class SettingTests : GameTest
{
    static void TapTitle(int times)
    {
        // Each tap is followed by one Step, so the taps land on separate frames.
        for (int i = 0; i < times; i++)
        {
            Assert.True(Pointer.Tap("ButtonTitle"));
            Engine.Step();
        }
    }

    void OpenSettings()
    {
        Launch(1);
        Engine.Step();
        Assert.True(Pointer.Tap("ButtonSetting"));
    }

    [Fact]
    public void SettingsDriveSoundAndSdkAndQuickTitleTapsOpenGM()
    {
        OpenSettings();
        var sm = SoundManager.Instance;
        // All three switches start on, and one tap each turns them off.
        Assert.True(Pointer.Tap("ToggleSound"));
        Assert.True(Pointer.Tap("ToggleMusic"));
        Assert.True(Pointer.Tap("ToggleVibrate"));
        Assert.False(sm.SoundSwitch || sm.MusicSwitch || sm.VibrateSwitch);
        // With MusicSwitch off, the music source stops playing.
        Assert.False(sm.transform.Find("Music").GetComponent<AudioSource>().isPlaying);
        // Dragging 200 units left takes sound volume to zero. The 65-unit drag on the music slider
        // leaves 0.25.
        Assert.True(Pointer.Drag("SliderSound", new Vector2(-200, 0), 0.1f, () => Engine.Step()));
        Assert.True(Pointer.Drag("SliderMusic", new Vector2(-65, 0), 0.1f, () => Engine.Step()));
        Assert.Equal(0.25f, sm.MusicVoice, 3);
        // Reading with a default of 1 proves that the zero values were actually written to
        // PlayerPrefs.
        Assert.Equal(0, PlayerPrefs.GetFloat("SoundVoice", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("VibrateSwitch", 1));

        Assert.True(Pointer.Tap("ButtonPrivate"));
        Assert.True(Pointer.Tap("ButtonFeedback"));
        Engine.Run(0.1f);
        Assert.Contains("[SDK] privacy settings window opened", Log);
        Assert.Contains("[SDK] feedback opened", Log);

        // Four quick taps, a 0.6 s pause, then four more do not open the GM panel, because the
        // pause restarts the count. The ninth tap is the fifth since the pause and shows the GM
        // buttons.
        TapTitle(4);
        Engine.Run(0.6f);
        TapTitle(4);
        Assert.False(Shown("ButtonMoney"));
        TapTitle(1);
        Assert.True(Shown("ButtonMoney"));
    }

    [Fact]
    public void GMPanelSwitchesAdsTimeMoneyLanguageAndClearsData()
    {
        OpenSettings();
        TapTitle(5);
        int edits = 0;
        // Counts every EditDate event so both time buttons can be checked below.
        Singleton<CustomEvent>.Instance.On("EditDate", a => edits++);
        Assert.True(Pointer.Tap("ToggleAds"));
        Assert.True(Singleton<AdsManager>.Instance.PassSwitch);
        Assert.True(Pointer.Tap("ButtonMoney"));
        Assert.Equal(5000, Object.FindObjectOfType<GameManager>().collectedMoney);
        Assert.True(Pointer.Tap("ButtonTime"));
        // 86400000 ms is one day ahead.
        Assert.Equal(86400000, TimeHelper.LocalTimeDiff);
        Engine.Step();
        // The Time label is expected to start with tomorrow's date in the current culture's short
        // date format.
        Assert.StartsWith(System.DateTime.Now.AddDays(1).ToString("d"), Pointer.FindAll("Time").Single().GetComponent<Text>().text);
        Assert.True(Pointer.Tap("ButtonResetTime"));
        Assert.Equal(0, TimeHelper.LocalTimeDiff);
        // One EditDate came from each of the two time buttons.
        Assert.Equal(2, edits);
        // Starting from en_US makes the switch to zh_CN observable.
        LocalizedManager.language = Language.en_US;
        Assert.True(Pointer.Tap("ButtonChinese"));
        Assert.Equal(Language.zh_CN, LocalizedManager.language);

        Assert.True(Pointer.Tap("ButtonClear"));
        // The clear empties PlayerPrefs and LocalCache, so saved keys read back as their defaults.
        Assert.Equal("", PlayerPrefs.GetString("lastLogin"));
        Assert.Equal(0, LocalCache.GetInt(CacheKey.MoneyAmount));
        // The quit request comes between 0.9 and 1.1 s after the clear.
        Engine.Run(0.9f);
        Assert.False(Engine.QuitRequested);
        Engine.Run(0.2f);
        Assert.True(Engine.QuitRequested);
    }
}
