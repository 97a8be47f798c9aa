using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// Who may see a photo; each flag is 1 or 0.
    /// </summary>
    [Serializable]
    public sealed class PhotoVisibility
    {
        [XmlAttribute("ispublic", Form = XmlSchemaForm.Unqualified)]
        public Int32 IsPublic;

        [XmlAttribute("isfriend", Form = XmlSchemaForm.Unqualified)]
        public Int32 IsFriend;

        [XmlAttribute("isfamily", Form = XmlSchemaForm.Unqualified)]
        public Int32 IsFamily;
    }
}
