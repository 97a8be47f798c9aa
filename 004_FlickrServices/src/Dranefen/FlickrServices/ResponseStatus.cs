using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The stat attribute of a service reply.
    /// </summary>
    public enum ResponseStatus
    {
        [XmlEnum("ok")]
        OK,
        [XmlEnum("fail")]
        Failed
    }
}
