namespace Dranefen.Global.UsageStatistics
{
    /// <summary>
    /// The services server's answer to one request item: its status and, when it failed, the
    /// error. Serialized as &lt;Response&gt;&lt;Status&gt;Failed&lt;/Status&gt;&lt;Error&gt;&lt;Code&gt;..
    /// </summary>
    public class StaisticsResponseBase
    {
        public StaisticsResponseStatus Status;

        public StaisticsResponseError Error;
    }
}
