/*
 * Describes one release of a product as read from update XML: its identity, release stage,
 * download locations, installer hash and arguments, minimum required version, metadata, pre- and
 * post-processing commands, and content. XmlSerializer maps each public field to the element named
 * in its attribute. Every field starts with an empty string, an Empty version, a new object or an
 * empty array, so an element missing from the XML leaves a non-null value.
 */
using System;
using System.Xml.Serialization;

namespace Dranefen.Update
{
    [Serializable()]
    [XmlRoot("ProductVersion")]
    public sealed class ProductVersion : IEquatable<ProductVersion>
    {
        [XmlElement("Product")]
        public string ProductName = string.Empty;
        [XmlElement("Version")]
        public SerializableVersion Version = SerializableVersion.Empty;
        [XmlElement("Stage")]
        public ReleaseStage Stage;
        [XmlElement("HomePage")]
        public string HomePage = string.Empty;
        [XmlElement("DownloadPageUrl")]
        public string DownloadPageUrl = string.Empty;
        [XmlElement("DirectDownloadUrl")]
        public string DirectDownloadUrl = string.Empty;
        [XmlElement("InstallerMD5Hash")]
        public string InstallerMD5Hash = string.Empty;
        [XmlElement("InstallerArguments")]
        public string InstallerArguments = string.Empty;
        [XmlElement("MinimumVersionRequired")]
        public SerializableVersion MinimumVersionRequired = SerializableVersion.Empty;
        [XmlElement("Meta")]
        public VersionMeta Meta = new VersionMeta();
        [XmlArray("PreprocessCommands"), XmlArrayItem("Command")]
        public ExternalCommand[] PreprocessCommands = new ExternalCommand[0];
        [XmlArray("PostprocessCommands"), XmlArrayItem("Command")]
        public ExternalCommand[] PostprocessCommands = new ExternalCommand[0];
        [XmlElement("Content")]
        public VersionContent Content = new VersionContent();

        public ProductVersion()
        {
        }

        public ProductVersion(string product, SerializableVersion version)
        {
            ProductName = product;
            Version = version;
        }

        #region IEquatable<ProductVersion> Members

        /// <summary>
        /// Two releases are equal when their product names match exactly, using an ordinal,
        /// case-sensitive comparison, and their versions compare equal under SerializableVersion's
        /// rules.
        /// </summary>
        public bool Equals(ProductVersion other)
        {
            if (this.ProductName.Equals(other.ProductName))
                return this.Version.Equals(other.Version);
            else return false;
        }

        #endregion
    }
}
