using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// A note on a photo: its author, the noted area in pixels and the note's text.
    /// </summary>
    [Serializable]
    public sealed class PhotoNote
    {
        [XmlAttribute("id", Form = XmlSchemaForm.Unqualified)]
        public String ID;

        [XmlAttribute("author", Form = XmlSchemaForm.Unqualified)]
        public String Author;

        [XmlAttribute("authorname", Form = XmlSchemaForm.Unqualified)]
        public String AuthorName;

        [XmlAttribute("x", Form = XmlSchemaForm.Unqualified)]
        public Int32 X;

        [XmlAttribute("y", Form = XmlSchemaForm.Unqualified)]
        public Int32 Y;

        [XmlAttribute("w", Form = XmlSchemaForm.Unqualified)]
        public Int32 Width;

        [XmlAttribute("h", Form = XmlSchemaForm.Unqualified)]
        public Int32 Height;

        [XmlText]
        public String Text;
    }
}
