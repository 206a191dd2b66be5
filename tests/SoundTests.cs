/*
 * Sound (JOBS 20): SoundManager plays the BGM and one-shot sounds, its switches gate them, and
 * the settings come back in a later launch.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SoundTests : GameTest
{
    static AudioSource Source(SoundManager sm, string name)
    {
        // Transform.Find returns null for a missing child, so a wrong name throws on GetComponent.
        return sm.transform.Find(name).GetComponent<AudioSource>();
    }

    [Fact]
    public void SwitchesGatePlaybackAndPersist()
    {
        Launch();
        var sm = SoundManager.Instance;
        // A Step lets the BGM start.
        Engine.Step();
        AudioSource music = Source(sm, "Music"), sound = Source(sm, "Sound");
        Assert.True(music.isPlaying);
        Assert.NotNull(music.clip);
        sm.Play(AudioID.FoodServe);
        Assert.Single(sound.oneShots);
        sm.SoundSwitch = false;
        // With SoundSwitch off, Play adds no second one-shot.
        sm.Play(AudioID.FoodServe);
        Assert.Single(sound.oneShots);
        sm.MusicSwitch = false;
        sm.MusicVoice = 0.25f;
        // The music volume is 0.6 times MusicVoice here: 0.6 × 0.25 = 0.15, compared to four
        // decimals.
        Assert.Equal(0.6f * 0.25f, music.volume, 4);
        Assert.False(music.isPlaying);
        // The relaunch builds a new SoundManager, which must read the switches and volume saved by
        // the first one.
        Launch();
        var again = SoundManager.Instance;
        Engine.Step();
        Assert.NotSame(sm, again);
        Assert.False(again.SoundSwitch);
        Assert.False(again.MusicSwitch);
        Assert.Equal(0.25f, again.MusicVoice);
        Assert.False(Source(again, "Music").isPlaying);
        Assert.Equal(0.6f * 0.25f, Source(again, "Music").volume, 4);
        // Turning music back on restarts the BGM without another launch.
        again.MusicSwitch = true;
        Assert.True(Source(again, "Music").isPlaying);
    }
}
