using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The owner element of a photo's details.
    /// </summary>
    [Serializable]
    public sealed class PhotoOwner
    {
        [XmlAttribute("nsid", Form = XmlSchemaForm.Unqualified)]
        public String NSID;

        [XmlAttribute("username", Form = XmlSchemaForm.Unqualified)]
        public String UserName;

        [XmlAttribute("realname", Form = XmlSchemaForm.Unqualified)]
        public String RealName;

        [XmlAttribute("location", Form = XmlSchemaForm.Unqualified)]
        public String Location;
    }
}
