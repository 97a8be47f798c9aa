using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// A tag of a photo: Raw as the user typed it, Text in the service's normalised form.
    /// </summary>
    [Serializable]
    public sealed class PhotoTag
    {
        [XmlAttribute("id", Form = XmlSchemaForm.Unqualified)]
        public String ID;

        [XmlAttribute("author", Form = XmlSchemaForm.Unqualified)]
        public String Author;

        [XmlAttribute("raw", Form = XmlSchemaForm.Unqualified)]
        public String Raw;

        [XmlAttribute("machine_tag", Form = XmlSchemaForm.Unqualified)]
        public Int32 MachineTag;

        [XmlText]
        public String Text;
    }
}
