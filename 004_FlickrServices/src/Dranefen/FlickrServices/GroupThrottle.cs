using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// How many photos a member may add to a group per period (Mode, e.g. month) and how many are left.
    /// </summary>
    [Serializable]
    public sealed class GroupThrottle
    {
        [XmlAttribute("count", Form = XmlSchemaForm.Unqualified)]
        public Int32 Count;

        [XmlAttribute("mode", Form = XmlSchemaForm.Unqualified)]
        public String Mode;

        [XmlAttribute("remaining", Form = XmlSchemaForm.Unqualified)]
        public Int32 Remaining;
    }
}
