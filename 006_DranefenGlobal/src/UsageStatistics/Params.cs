namespace Dranefen.Global.UsageStatistics
{
    /// <summary>
    /// Names of the usage parameters the updater records.
    /// </summary>
    public static class Params
    {
        /// <summary>The version an update replaces.</summary>
        public const string UpdateOldVersion = "UpdateOldVersion";

        /// <summary>The version an update installs.</summary>
        public const string UpdateNewVersion = "UpdateNewVersion";
    }
}
