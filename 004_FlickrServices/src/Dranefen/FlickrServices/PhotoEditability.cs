using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// Whether the calling user may comment on a photo and add notes and tags; 1 or 0.
    /// </summary>
    [Serializable]
    public sealed class PhotoEditability
    {
        [XmlAttribute("cancomment", Form = XmlSchemaForm.Unqualified)]
        public Int32 CanComment;

        [XmlAttribute("canaddmeta", Form = XmlSchemaForm.Unqualified)]
        public Int32 CanAddMeta;
    }
}
