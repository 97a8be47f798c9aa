using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// An argument of an API method; the text describes it.
    /// </summary>
    [Serializable]
    public sealed class ApiArgument
    {
        [XmlAttribute("name", Form = XmlSchemaForm.Unqualified)]
        public String Name;

        [XmlAttribute("optional", Form = XmlSchemaForm.Unqualified)]
        public Int32 Optional;

        [XmlText]
        public String Description;
    }
}
