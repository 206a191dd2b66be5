/*
 * Computes the game's current time as the device clock plus a server offset and a local
 * correction, both in milliseconds, and converts between DateTime and Unix timestamps in seconds
 * or milliseconds. Every "now" value, including day boundaries, timestamps and random ids, derives
 * from NowDate, so changing either offset shifts them all. Only the local correction persists,
 * through PlayerPrefs. The class also formats durations and dates as strings and tests whether two
 * moments fall on different days.
 */
using System;
using UnityEngine;

public class TimeHelper
{
    /// <summary>
    /// The Unix epoch in UTC; dates are converted to UTC before the difference is taken, and
    /// timestamps back to local time, each with its own offset.
    /// </summary>
    public static DateTime StartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// Milliseconds added to device time; it is not saved, so it starts at 0 on every run.
    /// </summary>
    public static long ServerTimeDiff = 0;
    public static string[] ShortMonthNames = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sept", "Oct", "Nov", "Dec" };
    public static string[] LongMonthNames = new string[] { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };

    /// <summary>
    /// Holds -1 until AutoLoad reads the saved value, which defaults to 0, before the first
    /// scene loads and so before any service reads the time.
    /// </summary>
    private static int _localTimeDiff = -1;
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void AutoLoad()
    {
        _localTimeDiff = PlayerPrefs.GetInt("LocalTimeDiff", 0);
    }

    /// <summary>
    /// 本地时间修正值(毫秒)
    /// </summary>
    public static int LocalTimeDiff
    {
        set
        {
            _localTimeDiff = value;
            // Each assignment is written to PlayerPrefs at once, so the correction carries over to
            // the next launch.
            PlayerPrefs.SetInt("LocalTimeDiff", _localTimeDiff);
        }
        get
        {
            return _localTimeDiff;
        }
    }

    public static DateTime LastDate
    {
        get
        {
            var now = NowDate;
            // Midnight at the start of the day before the adjusted date; the new DateTime has Kind
            // Unspecified, so the timestamp helpers treat it as local time.
            return new DateTime(now.Year, now.Month, now.Day).AddDays(-1);
        }
    }

    public static DateTime NowDate
    {
        get
        {
            // Both offsets are summed in milliseconds; for example, a server offset of 5000 and a
            // local correction of -2000 put NowDate 3 seconds ahead of the device clock.
            return DateTime.Now.AddMilliseconds(ServerTimeDiff + LocalTimeDiff);
        }
    }

    public static DateTime NextDate
    {
        get
        {
            var now = NowDate;
            return new DateTime(now.Year, now.Month, now.Day).AddDays(1);
        }
    }

    public static long NextMilliSecond
    {
        get
        {
            // Millisecond timestamp of the next local midnight after the adjusted now.
            return GetTimeStampMilliSecond(NextDate);
        }
    }

    [Serializable]
    public class Weekday
    {
        public DayOfWeek day;
        public int hour;
        public int min;
        public int sec;
    }

    /// <summary>
    /// 获取与本周几最近的时间戳
    /// </summary>
    public static long GetNextWeekday(Weekday weekday)
    {
        var now = TimeHelper.NowDate;
        int diff = 0;

        int nowSec = now.Hour * 3600 + now.Minute * 60 + now.Second;
        int newSec = weekday.hour * 3600 + weekday.min * 60 + weekday.sec;
        // The result is a seconds timestamp. For example, if now is Monday 10:00 and the target is
        // Monday 08:00, this branch adds (1 - 1 + 7) days minus 7200 s, which gives next Monday at
        // 08:00. For a Friday now and a Monday target it adds (1 - 5 + 7) = 3 days.
        if (now.DayOfWeek > weekday.day || (now.DayOfWeek == weekday.day && nowSec > newSec))
        {
            diff = ((int)weekday.day - (int)now.DayOfWeek + 7) * 24 * 3600 + (newSec - nowSec);
        }
        else if (now.DayOfWeek < weekday.day || (now.DayOfWeek == weekday.day && nowSec < newSec))
        {
            // For example, if now is Monday 10:00 and the target is Wednesday 08:00, this adds 2
            // days minus 7200 s, which is 165600 s. When the day and time match exactly, neither
            // branch runs, diff stays 0 and the result is now.
            diff = ((int)weekday.day - (int)now.DayOfWeek) * 24 * 3600 + (newSec - nowSec);
        }

        return TimeHelper.GetTimeStamp(now.AddSeconds(diff));
    }

    /// <summary>
    /// 获取今天指定时分秒的时间戳
    /// </summary>
    public static long GetMilliSecondsToday(int hour, int min, int sec)
    {
        var now = NowDate;
        // The result is the chosen time on today's adjusted date, even if that time has already
        // passed.
        return GetTimeStampMilliSecond(new DateTime(now.Year, now.Month, now.Day, hour, min, sec));
    }

    /// <summary>
    /// 获取现在的时间戳
    /// </summary>
    public static long GetTimeStamp()
    {
        return GetTimeStamp(NowDate);
    }

    /// <summary>
    /// 获取指定date的时间戳
    /// </summary>
    public static long GetTimeStamp(DateTime date)
    {
        // ToUniversalTime treats Local and Unspecified dates as local time, and the cast drops
        // fractional seconds.
        return (long)(date.ToUniversalTime() - StartTime).TotalSeconds;
    }

    /// <summary>
    /// 获取现在的时间戳
    /// </summary>
    public static long GetTimeStampMilliSecond()
    {
        return GetTimeStampMilliSecond(NowDate);
    }

    /// <summary>
    /// 获取指定date的时间戳
    /// </summary>
    public static long GetTimeStampMilliSecond(DateTime date)
    {
        return (long)(date.ToUniversalTime() - StartTime).TotalMilliseconds;
    }

    /// <summary>
    /// 获取现在的毫秒时间戳乘1000加随机数
    /// </summary>
    public static long GetTimeStampUUID()
    {
        // The millisecond timestamp is multiplied by 1000 and a random 0 to 999 is added, so the
        // last three digits are random; for example, 1500 ms with a roll of 42 gives 1500042.
        return (long)(NowDate.ToUniversalTime() - StartTime).TotalMilliseconds * 1000 + UnityEngine.Random.Range(0, 1000);
    }

    /// <summary>
    /// 获取unix时间戳转DateTime
    /// </summary>
    public static DateTime GetUnixDateTime(long unix)
    {
        // Unix seconds become a local-time DateTime.
        return StartTime.AddSeconds(unix).ToLocalTime();
    }

    /// <summary>
    /// 获取unix时间戳转DateTime
    /// </summary>
    public static DateTime GetMilliDateTime(long unix)
    {
        return StartTime.AddMilliseconds(unix).ToLocalTime();
    }

    /// <summary>
    /// 是否不是同一天
    /// </summary>
    public static bool NotToday(DateTime date)
    {
        return NotSameDay(date, NowDate);
    }

    public static bool NotToday(long date)
    {
        // The argument must be a seconds timestamp, because it is compared with GetTimeStamp.
        return NotSameDay(date, GetTimeStamp());
    }

    /// <summary>
    /// 是否不是同一天
    /// </summary>
    public static bool NotSameDay(DateTime d1, DateTime d2)
    {
        // Two moments count as different days if they are more than a day apart or their
        // day-of-month differs; for example, 23:00 and 01:00 the next day are 2 hours apart but
        // still return true.
        return Math.Abs((d2 - d1).TotalDays) > 1 || d2.Day != d1.Day;
    }

    /// <summary>
    /// 是否不是同一天
    /// </summary>
    public static bool NotSameDay(long d1, long d2)
    {
        // Same rule in seconds: more than 86400 s apart, or different local day-of-month.
        return Math.Abs(d2 - d1) > 24 * 3600 || GetUnixDateTime(d2).Day != GetUnixDateTime(d1).Day;
    }

    public static string SecondToRestTime(long sec)
    {
        string resetTimeStr = "";
        // For example, 90061 s gives "1d 1h", 3725 s gives "1h 2m" and 125 s gives "2m 5s"; only
        // the two largest units are shown.
        long day = sec / (3600 * 24);
        long hour = sec % (3600 * 24) / 3600;
        long min = sec % 3600 / 60;
        long second = sec % 60;
        if (day > 0)
        {
            resetTimeStr = string.Format("{0}d {1}h", day, hour);
        }
        else if (hour > 0)
        {
            resetTimeStr = string.Format("{0}h {1}m", hour, min);
        }
        else
        {
            resetTimeStr = string.Format("{0}m {1}s", min, second);
        }
        return resetTimeStr;
    }

    /// <summary>
    /// 秒数格式化成HH:mm:ss
    /// </summary>
    /// <param name="hideHour">强制隐藏小时位,格式化为MM:ss</param>
    public static string SecondToTime(long sec, bool hideHour = false)
    {
        // For example, 3725 s gives "01:02:05", or "02:05" with hideHour, which drops the hours
        // without folding them into the minutes.
        long hour = sec / 3600;
        long min = sec % 3600 / 60;
        long second = sec % 60;
        return hideHour ? string.Format("{0:D2}:{1:D2}", min, second) : string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, second);
    }

    /// <summary>
    /// 随机生成八位字符
    /// </summary>
    public static string GetRandomId(int len = 8)
    {
        string eightBitStr = "";
        string fullStr = GetTimeStampMilliSecond() + "" + UnityEngine.Random.Range(0, 1000);
        // Reads the timestamp-plus-random string from its end backwards, so the result is its last
        // len characters reversed; for example, "12345" with len 3 gives "543". A negative len
        // takes the whole string.
        for (int i = fullStr.Length - 1; i >= (len < 0 ? 0 : Math.Max(fullStr.Length - len, 0)); i--)
        {
            eightBitStr = eightBitStr + fullStr[i];
        }
        return eightBitStr;
    }

    /// <summary>
    /// "yyyy-MM-dd"
    /// </summary>
    public static string YMD(DateTime date, string connector = "")
    {
        // Month and day are zero-padded to two digits, so month 3 and day 5 become 03 and 05,
        // joined by connector.
        return string.Format("{0}{3}{1:D2}{3}{2:D2}", date.Year, date.Month, date.Day, connector);
    }

    public static DateTime SecondToDate(long sec)
    {
        // The same seconds-to-local conversion as GetUnixDateTime.
        return StartTime.AddSeconds(sec).ToLocalTime();
    }

    public static string SecondToDateStr(long sec)
    {
        return YMD(SecondToDate(sec), "-");
    }
}
