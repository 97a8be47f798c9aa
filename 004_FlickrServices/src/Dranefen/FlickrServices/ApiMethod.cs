using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// An API method as the reflection reply describes it.
    /// </summary>
    [Serializable]
    public sealed class ApiMethod
    {
        [XmlAttribute("name", Form = XmlSchemaForm.Unqualified)]
        public String Name;

        [XmlAttribute("needslogin", Form = XmlSchemaForm.Unqualified)]
        public Int32 NeedsLogin;

        [XmlElement("description", Form = XmlSchemaForm.Unqualified)]
        public String Description;

        [XmlElement("response", Form = XmlSchemaForm.Unqualified)]
        public String Response;

        [XmlElement("explanation", Form = XmlSchemaForm.Unqualified)]
        public String Explanation;
    }
}
