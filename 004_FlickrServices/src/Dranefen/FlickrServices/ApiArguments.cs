using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The arguments of an API method.
    /// </summary>
    [Serializable]
    public sealed class ApiArguments
    {
        [XmlElement("argument", Form = XmlSchemaForm.Unqualified)]
        public ApiArgument[] Arguments;
    }
}
