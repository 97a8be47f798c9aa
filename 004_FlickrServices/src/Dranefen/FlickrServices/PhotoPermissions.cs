using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// Who may comment on a photo and add notes and tags, as the service numbers it.
    /// </summary>
    [Serializable]
    public sealed class PhotoPermissions
    {
        [XmlAttribute("permcomment", Form = XmlSchemaForm.Unqualified)]
        public Int32 PermComment;

        [XmlAttribute("permaddmeta", Form = XmlSchemaForm.Unqualified)]
        public Int32 PermAddMeta;
    }
}
