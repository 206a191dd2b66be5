/*
 * Time (JOBS 21): TimerHelper's delayed, looping and next-frame calls, "NextDate" when the
 * corrected clock crosses midnight, TimeHelper.LocalTimeDiff kept across launches, and Unix
 * timestamps in a zone with daylight saving.
 */
using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

public class TimeTests : GameTest
{
    [Fact]
    public void TimerCallsRunOnTime()
    {
        Launch();
        int delayed = 0, looped = 0, nextFrame = 0;
        TimerHelper.CallDelay(0.5f, () => delayed++);
        var loop = TimerHelper.CallLoop(0.2f, () => looped++);
        TimerHelper.CallNextFrame(() => nextFrame++);
        // A next-frame call never runs in the frame that schedules it.
        Assert.Equal(0, nextFrame);
        Engine.Step();
        Assert.Equal(1, nextFrame);
        Engine.Run(0.4f);
        // After one Step plus 0.4 s the delayed call hasn't run; 0.2 s more passes its 0.5 s.
        Assert.Equal(0, delayed);
        Engine.Run(0.2f);
        Assert.Equal(1, delayed);
        TimerHelper.Instance.StopCoroutine(loop);
        Engine.Run(1);
        // The loop fired at 0.2, 0.4 and 0.6 s before it was stopped, and it never fires again
        // after StopCoroutine.
        Assert.Equal(3, looped);
        Assert.Equal(1, delayed);
    }

    [Fact]
    public void DayChangeEmitsNextDateAndDiffPersists()
    {
        Launch();
        int days = 0;
        CustomEvent.Instance.On("NextDate", args => days++);
        // Milliseconds from now to 23:59 today; used as LocalTimeDiff, this makes the corrected
        // clock read 23:59.
        int toLateEvening = (int)(DateTime.Today.AddMinutes(1439) - DateTime.Now).TotalMilliseconds;
        TimeHelper.LocalTimeDiff = toLateEvening;
        Engine.Run(2.5f);
        // 2.5 s later it is still the same day, so NextDate hasn't fired.
        Assert.Equal(0, days);
        // Two more minutes put the corrected clock at 00:01 on the next day, and within 2.5 s
        // NextDate fires once.
        TimeHelper.LocalTimeDiff = toLateEvening + 120000;
        Engine.Run(2.5f);
        Assert.Equal(1, days);
        // Starting in a different data folder finds no saved diff, so it reads zero.
        Engine.Start(Path.Combine(DataDir, "other"));
        Assert.Equal(0, TimeHelper.LocalTimeDiff);
        Launch();
        // The next Launch brings back the diff saved earlier.
        Assert.Equal(toLateEvening + 120000, TimeHelper.LocalTimeDiff);
    }

    [Fact]
    public void TimestampsKeepTheZoneOffsetOfTheirDate()
    {
        string zone = Environment.GetEnvironmentVariable("TZ");
        try
        {
            Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
            // Clearing the cache makes TimeZoneInfo.Local be read again under the new TZ.
            TimeZoneInfo.ClearCachedData();
            var summer = new DateTime(2026, 7, 1, 14, 0, 0, DateTimeKind.Local);
            // Berlin runs on summer time at UTC+2, so 14:00 local is 12:00 UTC; stamp holds that
            // instant in Unix seconds.
            long stamp = new DateTimeOffset(2026, 7, 1, 12, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds();
            Assert.Equal(stamp, TimeHelper.GetTimeStamp(summer));
            // The timestamp round-trips back to the same local time.
            Assert.Equal(summer, TimeHelper.GetUnixDateTime(stamp));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            // Clearing the cache again drops the Berlin zone for later tests.
            TimeZoneInfo.ClearCachedData();
        }
    }
}
