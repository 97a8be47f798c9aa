using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// An error an API method can return; the text describes it.
    /// </summary>
    [Serializable]
    public sealed class ApiError
    {
        [XmlAttribute("code", Form = XmlSchemaForm.Unqualified)]
        public Int32 Code;

        [XmlAttribute("message", Form = XmlSchemaForm.Unqualified)]
        public String Message;

        [XmlText]
        public String Description;
    }
}
