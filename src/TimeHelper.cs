using System;
using System.Globalization;

public static class TimeHelper
{
    /// <summary>
    /// Local time of a Unix time in seconds.
    /// </summary>
    public static DateTime GetTime(object seconds)
    {
        return DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(seconds, CultureInfo.InvariantCulture)).LocalDateTime;
    }

    /// <summary>
    /// A number of seconds as hh:mm:ss.
    /// </summary>
    public static string GetString(int seconds)
    {
        seconds = Math.Max(seconds, 0);
        return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }
}
