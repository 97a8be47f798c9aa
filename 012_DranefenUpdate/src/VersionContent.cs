using System;
using System.Xml.Serialization;

namespace Dranefen.Update
{
    /// <summary>
    /// Represents the content of a version.
    /// </summary>
    [Serializable]
    public sealed class VersionContent
    {
        /// <summary>
        /// The files in this version.
        /// </summary>
        [XmlArray("Files"), XmlArrayItem("File")]
        public VersionFile[] Files = new VersionFile[0];

        /// <summary>
        /// The changes to the registry in this version. Support for these will be added in a later version, and they are
        /// not currently used.
        /// </summary>
        [XmlArray("Registry"), XmlArrayItem("RegistryValue")]
        public VersionRegistryValue[] Registry = new VersionRegistryValue[0];
    }
}
