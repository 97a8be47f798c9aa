using System;
using System.Globalization;
using Dranefen.General;

namespace Dranefen.GlobalConfiguration
{
    /// <summary>
    /// Helpers for naming the files of the photo cache.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Extension of the files the cache writes, one per cached item.
        /// </summary>
        public const string CacheFileExtension = ".cache";

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// MD5 of the text as lower-case hex, so any address gives a 32-character name.
        /// </summary>
        public static string ComputeHash(string value)
        {
            return Cryptography.GetMD5HashFromString(value);
        }

        /// <summary>
        /// Whole seconds since 1970-01-01 UTC, e.g. 1970-01-02 00:00 UTC gives "86400"; the
        /// reverse of Dates.UnixTimestampToDate.
        /// </summary>
        public static string DateTimeToTimestamp(DateTime date)
        {
            return ((long)(date.ToUniversalTime() - UnixEpoch).TotalSeconds).ToString(CultureInfo.InvariantCulture);
        }
    }
}
