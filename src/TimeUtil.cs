using System;

/// <summary>
/// Dates and countdowns of the daily and weekly challenges, in local time.
/// </summary>
public static class TimeUtil
{
    public static string GetTodayString()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }

    // The Monday of this week: the same for every day of one week.
    public static string GetWeekString()
    {
        DateTime today = DateTime.Now.Date;
        return today.AddDays(-(((int)today.DayOfWeek + 6) % 7)).ToString("yyyy-MM-dd");
    }

    // Seconds left until today ends (isEnd), or gone since it began.
    public static long GetTodayTimeStamp(bool isEnd)
    {
        DateTime now = DateTime.Now;
        return (long)(isEnd ? now.Date.AddDays(1) - now : now - now.Date).TotalSeconds;
    }

    // As hh:mm:ss.
    public static string GetSecondStrings(long seconds)
    {
        return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }
}
