using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The notes element of a photo's details; Notes stays null when there are none.
    /// </summary>
    [Serializable]
    public sealed class PhotoNotes
    {
        [XmlElement("note", Form = XmlSchemaForm.Unqualified)]
        public PhotoNote[] Notes;
    }
}
