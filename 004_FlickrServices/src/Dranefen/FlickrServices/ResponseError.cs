using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The err element of a failed reply: the service's error code and message.
    /// </summary>
    [Serializable]
    public sealed class ResponseError
    {
        [XmlAttribute("code", Form = XmlSchemaForm.Unqualified)]
        public int Code;

        [XmlAttribute("msg", Form = XmlSchemaForm.Unqualified)]
        public string Message;
    }
}
