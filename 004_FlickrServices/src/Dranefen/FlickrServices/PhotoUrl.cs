using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// An address of a photo's page; Type names the page, e.g. photopage.
    /// </summary>
    [Serializable]
    public sealed class PhotoUrl
    {
        [XmlAttribute("type", Form = XmlSchemaForm.Unqualified)]
        public String Type;

        [XmlText]
        public String Url;
    }
}
