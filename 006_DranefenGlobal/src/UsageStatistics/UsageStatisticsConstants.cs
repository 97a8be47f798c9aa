namespace Dranefen.Global.UsageStatistics
{
    /// <summary>
    /// Names of the usage parameters recorded by more than one caller.
    /// </summary>
    public static class UsageStatisticsConstants
    {
        /// <summary>The message of an exception the user saw.</summary>
        public const string ExceptionParameterPrefix = "Exception";

        /// <summary>How many links were opened in a session.</summary>
        public const string OpenLinksParameter = "OpenLinks";

        /// <summary>How long the program ran.</summary>
        public const string TimeParameter = "Time";

        /// <summary>How long the session lasted.</summary>
        public const string SessionTimeParameter = "SessionTime";
    }
}
