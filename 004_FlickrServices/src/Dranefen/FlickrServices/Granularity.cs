using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// How exact a photo's taken date is, as the service numbers it; NotSpeficied stands for a
    /// reply without it.
    /// </summary>
    public enum Granularity
    {
        NotSpeficied = -1,
        [XmlEnum("0")]
        Second = 0,
        [XmlEnum("4")]
        Month = 4,
        [XmlEnum("6")]
        Year = 6
    }
}
