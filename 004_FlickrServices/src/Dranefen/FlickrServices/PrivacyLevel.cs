using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// A group's privacy as the service numbers it.
    /// </summary>
    public enum PrivacyLevel
    {
        [XmlEnum("1")]
        Private = 1,
        [XmlEnum("2")]
        InviteOnlyPublic = 2,
        [XmlEnum("3")]
        Public = 3
    }
}
