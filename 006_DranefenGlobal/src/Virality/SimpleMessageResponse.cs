using System.Collections.Generic;
using System.Xml.Serialization;
using Dranefen.Global.UsageStatistics;

namespace Dranefen.Global.Virality
{
    /// <summary>
    /// The message generator service's reply: the subject and body it made, and one response per
    /// request item, as
    /// &lt;SimpleMessageResponse&gt;&lt;Subject/&gt;&lt;Body/&gt;&lt;Responses&gt;&lt;Response&gt;..&lt;/Response&gt;&lt;/Responses&gt;&lt;/SimpleMessageResponse&gt;.
    /// </summary>
    [XmlRoot("SimpleMessageResponse")]
    public class SimpleMessageResponse
    {
        public string Subject;

        public string Body;

        [XmlArray("Responses")]
        [XmlArrayItem("Response")]
        public List<StaisticsResponseBase> Responses;
    }
}
