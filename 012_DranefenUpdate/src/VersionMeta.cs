using System;
using System.Xml.Serialization;

namespace Dranefen.Update
{
    /// <summary>
    /// Describes the release stage of a version.
    /// </summary>
    [Serializable]
    public enum ReleaseStage
    {
        /// <summary>
        /// The release stage is undefined.
        /// </summary>
        [XmlEnum("Undefined")]
        Undefined = 0,

        /// <summary>
        /// Stages are ordered by value, from Alpha (1) to Final (3).
        /// </summary>
        [XmlEnum("Alpha")]
        Alpha = 1,

        [XmlEnum("Beta")]
        Beta = 2,

        [XmlEnum("Final")]
        Final = 3,

        /// <summary>
        /// Daily builds, below Alpha, so asking for Nightly or later takes every stage.
        /// </summary>
        [XmlEnum("Nightly")]
        Nightly = -1
    }

    /// <summary>
    /// Describes what kind of content this update contains.
    /// </summary>
    [Serializable]
    public enum UpdateContentType
    {
        /// <summary>
        /// The XmlEnum names are the exact text stored in the XML, so renaming a member alone does
        /// not change the stored form.
        /// </summary>
        [XmlEnum("Undefined")]
        Undefined = 0,

        [XmlEnum("Features")]
        Features = 1,

        [XmlEnum("Security")]
        Security = 2,
    }

    /// <summary>
    /// Describes if this update is required, recommended or optional [must be installed, recommended, optional].
    /// </summary>
    [Serializable]
    public enum UpdateLevels
    {
        /// <summary>
        /// Levels rise in importance with their value, from Optional (1) to Important (3).
        /// </summary>
        [XmlEnum("Undefined")]
        Undefined = 0,

        [XmlEnum("Optional")]
        Optional = 1,

        [XmlEnum("Recommended")]
        Recommended = 2,

        [XmlEnum("Important")]
        Important = 3,
    }

    /// <summary>
    /// Contains meta-information about a version.
    /// </summary>
    [Serializable]
    public sealed class VersionMeta
    {
        /// <summary>
        /// The type of content in the update - Optional Features or Important Security Updates etc.
        /// </summary>
        [XmlElement("UpdateContentType")]
        public UpdateContentType UpdateType = UpdateContentType.Undefined;

        /// <summary>
        /// How important the update is.
        /// </summary>
        [XmlElement("UpdateLevel")]
        public UpdateLevels UpdateLevel = UpdateLevels.Undefined;

        /// <summary>
        /// The DateTime of the version release.
        /// </summary>
        [XmlElement("Released")]
        public DateTime Released = DateTime.MinValue;

        /// <summary>
        /// The description of the version.
        /// </summary>
        [XmlElement("Description")]
        public String Description = String.Empty;

        /// <summary>
        /// Additional comments for the version.
        /// </summary>
        [XmlElement("Comments")]
        public String Comments = String.Empty;

        /// <summary>
        /// Individual changes in a version.
        /// </summary>
        [XmlArrayItem("Change")]
        public VersionChange[] Changes = new VersionChange[0];
    }
}
