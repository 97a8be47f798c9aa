using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The errors an API method can return.
    /// </summary>
    [Serializable]
    public sealed class ApiErrors
    {
        [XmlElement("error", Form = XmlSchemaForm.Unqualified)]
        public ApiError[] Errors;
    }
}
