using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// A group found by a group search.
    /// </summary>
    [Serializable]
    public sealed class GroupSearchResult
    {
        [XmlAttribute("nsid", Form = XmlSchemaForm.Unqualified)]
        public String NSID;

        [XmlAttribute("name", Form = XmlSchemaForm.Unqualified)]
        public String Name;

        [XmlAttribute("eighteenplus", Form = XmlSchemaForm.Unqualified)]
        public Int32 EighteenPlus;
    }
}
