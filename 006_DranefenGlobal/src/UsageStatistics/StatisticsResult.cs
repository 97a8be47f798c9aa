using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dranefen.Global.UsageStatistics
{
    /// <summary>
    /// The services server's reply to a usage report:
    /// &lt;StatisticsResult&gt;&lt;Responses&gt;&lt;Response&gt;..&lt;/Response&gt;&lt;/Responses&gt;&lt;/StatisticsResult&gt;,
    /// one response per reported event.
    /// </summary>
    [XmlRoot("StatisticsResult")]
    public class StatisticsResult
    {
        [XmlArray("Responses")]
        [XmlArrayItem("Response")]
        public List<StaisticsResponseBase> Responses;
    }
}
