/*
 * Wraps System.Version so it can pass through XmlSerializer as plain element text and can be
 * compared and checked for equality. ReadXml parses the element text into a new Version, WriteXml
 * writes the version string, and CompareTo pads missing parts before comparing.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Dranefen.Update
{
    public sealed class SerializableVersion : IEquatable<SerializableVersion>, IComparable, IXmlSerializable
    {
        private Version version;

        /// <summary>
        /// new Version() is 0.0, and its Build and Revision report -1.
        /// </summary>
        public SerializableVersion()
        {
            version = new Version();
        }

        public SerializableVersion(string version)
        {
            this.version = new Version(version);
        }

        public SerializableVersion(int major, int minor, int build, int revision)
        {
            version = new Version(major, minor, build, revision);
        }

        public static readonly SerializableVersion Empty = new SerializableVersion(0, 0, 0, 0);

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Consumes the wrapping start tag, the text and the end tag in that order. Text that
            // Version cannot parse throws here.
            reader.ReadStartElement();
            version = new Version(reader.ReadString());
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes the text without escaping; a Version string holds only digits and dots.
            writer.WriteRaw(this.version.ToString());
        }

        #endregion

        #region Public properties

        public int Minor
        {
            get { return version.Minor; }
        }

        public int Major
        {
            get { return version.Major; }
        }

        /// <summary>
        /// Revision and Build pass through Version's -1 when the version was given with fewer
        /// parts, as in "1.2".
        /// </summary>
        public int Revision
        {
            get { return version.Revision; }
        }

        public int Build
        {
            get { return version.Build; }
        }

        #endregion

        #region Public methods

        public int CompareTo(object obj)
        {
            if (obj is SerializableVersion)
            {
                SerializableVersion compared = obj as SerializableVersion;
                // Parts left out (-1) count as 0, so "1.2" equals "1.2.0.0".
                return new Version(this.Major, this.Minor, Math.Max(this.Build, 0), Math.Max(this.Revision, 0)).CompareTo(new Version(compared.Major, compared.Minor, Math.Max(compared.Build, 0), Math.Max(compared.Revision, 0)));
            }
            else throw new ArgumentException("CompareTo: obj is not a SerializableVersion");
        }

        public override string ToString()
        {
            return version.ToString();
        }

        #endregion

        #region IEquatable<SerializableVersion> Members

        /// <summary>
        /// Delegates to CompareTo, so it follows the same padding, and a null argument throws
        /// ArgumentException instead of returning false.
        /// </summary>
        public bool Equals(SerializableVersion other)
        {
            return this.CompareTo(other) == 0;
        }

        #endregion
    }
}
