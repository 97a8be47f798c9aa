namespace Dranefen.Global.UsageStatistics
{
    /// <summary>
    /// Why the services server refused a request item.
    /// </summary>
    public class StaisticsResponseError
    {
        public int Code;

        public string Message;
    }
}
