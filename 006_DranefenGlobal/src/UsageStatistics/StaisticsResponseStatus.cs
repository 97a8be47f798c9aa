namespace Dranefen.Global.UsageStatistics
{
    /// <summary>
    /// Outcome of one request item on the services server.
    /// </summary>
    public enum StaisticsResponseStatus
    {
        Success,
        Failed
    }
}
