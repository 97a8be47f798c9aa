using System;
using System.Globalization;

namespace Dranefen.General
{
    /// <summary>
    /// Reads the date forms web services send: Unix timestamps and MySQL date-times.
    /// </summary>
    public static class Dates
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Seconds since 1970-01-01 UTC as local time, e.g. "86400" gives 1970-01-02 00:00 UTC;
        /// an empty or non-numeric text gives DateTime.MinValue.
        /// </summary>
        public static DateTime UnixTimestampToDate(string timestamp)
        {
            long seconds;
            if (!long.TryParse(timestamp, NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds))
                return DateTime.MinValue;
            return UnixEpoch.AddSeconds(seconds).ToLocalTime();
        }

        /// <summary>
        /// "yyyy-MM-dd HH:mm:ss" (or just the date) as written; an empty or unreadable text gives
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime MySqlDateTimeToDate(string dateTime)
        {
            DateTime result;
            if (DateTime.TryParseExact(dateTime, new string[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                return result;
            return DateTime.MinValue;
        }
    }
}
