using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The urls element of a photo's details.
    /// </summary>
    [Serializable]
    public sealed class PhotoUrls
    {
        [XmlElement("url", Form = XmlSchemaForm.Unqualified)]
        public PhotoUrl[] Urls;
    }
}
