using System;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// The photoid element of an upload or replace reply; its text is the photo's ID.
    /// </summary>
    [Serializable]
    public sealed class UploadResult
    {
        [XmlText]
        public string PhotoID;
    }
}
