using System;

/// <summary>
/// Server timestamps: milliseconds since 1970-01-01 UTC.
/// </summary>
public static class UnixTime
{
    static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// The timestamp as local time, to compare with DateTime.Now.
    /// </summary>
    public static DateTime FromUnixTime(long unixTime)
    {
        return UNIX_EPOCH.AddMilliseconds(unixTime).ToLocalTime();
    }
}
