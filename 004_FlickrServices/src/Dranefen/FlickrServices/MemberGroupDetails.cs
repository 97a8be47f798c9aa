using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// A group the user belongs to.
    /// </summary>
    [Serializable]
    public sealed class MemberGroupDetails
    {
        [XmlAttribute("nsid", Form = XmlSchemaForm.Unqualified)]
        public String NSID;

        [XmlAttribute("name", Form = XmlSchemaForm.Unqualified)]
        public String Name;

        [XmlAttribute("admin", Form = XmlSchemaForm.Unqualified)]
        public Int32 Admin;

        [XmlAttribute("privacy", Form = XmlSchemaForm.Unqualified)]
        public PrivacyLevel Privacy;

        [XmlAttribute("photos", Form = XmlSchemaForm.Unqualified)]
        public Int32 Photos;

        [XmlAttribute("iconserver", Form = XmlSchemaForm.Unqualified)]
        public Int32 IconServer;
    }
}
