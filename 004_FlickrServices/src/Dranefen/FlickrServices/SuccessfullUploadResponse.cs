using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The reply of the upload and replace addresses: &lt;rsp stat="ok"&gt;&lt;photoid&gt;ID&lt;/photoid&gt;&lt;/rsp&gt;,
    /// or stat="fail" with an err element.
    /// </summary>
    [Serializable, XmlRoot("rsp")]
    public sealed class SuccessfullUploadResponse
    {
        [XmlAttribute("stat", Form = XmlSchemaForm.Unqualified)]
        public ResponseStatus Status;

        [XmlElement("photoid", Form = XmlSchemaForm.Unqualified)]
        public UploadResult UploadResult;

        [XmlElement("err", Form = XmlSchemaForm.Unqualified)]
        public ResponseError Error;
    }
}
