using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// A photo set of the user's list of sets.
    /// </summary>
    [Serializable]
    public sealed class FullPhotoSetDetails
    {
        [XmlAttribute("id", Form = XmlSchemaForm.Unqualified)]
        public String ID;

        [XmlAttribute("primary", Form = XmlSchemaForm.Unqualified)]
        public String Primary;

        [XmlAttribute("secret", Form = XmlSchemaForm.Unqualified)]
        public String Secret;

        [XmlAttribute("server", Form = XmlSchemaForm.Unqualified)]
        public Int32 Server;

        [XmlAttribute("farm", Form = XmlSchemaForm.Unqualified)]
        public Int32 Farm;

        [XmlAttribute("photos", Form = XmlSchemaForm.Unqualified)]
        public Int32 Photos;

        [XmlElement("title", Form = XmlSchemaForm.Unqualified)]
        public String Title;

        [XmlElement("description", Form = XmlSchemaForm.Unqualified)]
        public String Description;
    }
}
