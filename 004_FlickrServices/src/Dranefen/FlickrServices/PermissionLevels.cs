using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// What a token allows, as the perms element of a sign-in reply names it.
    /// </summary>
    public enum PermissionLevels
    {
        [XmlEnum("none")]
        None,
        [XmlEnum("read")]
        Read,
        [XmlEnum("write")]
        Write,
        [XmlEnum("delete")]
        Delete
    }
}
