using System;
using System.Xml.Serialization;

namespace Dranefen.Update
{
    /// <summary>
    /// Types of version changes.
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// Change type is undefined.
        /// </summary>
        [XmlEnum("Undefined")]
        Undefined = 0,

        /// <summary>
        /// A fix is a patch against one of the files in an earlier version.
        /// </summary>
        [XmlEnum("Fix")]
        Fix = 1,

        /// <summary>
        /// An update is similar to a fix, but the update may include multiple patches.
        /// </summary>
        [XmlEnum("Update")]
        Update = 2,

        /// <summary>
        /// A new feature (file) is added.
        /// </summary>
        [XmlEnum("New")]
        New = 3,
    }

    /// <summary>
    /// Represents an individual change, such as a fix, update or a new feature.
    /// </summary>
    [Serializable]
    public sealed class VersionChange
    {
        /// <summary>
        /// The type/category of the change.
        /// </summary>
        [XmlAttribute("Type")]
        public ChangeType ChangeType;

        /// <summary>
        /// A description of the change.
        /// </summary>
        [XmlText]
        public String Description;

        /// <summary>
        /// Constructor for serialization.
        /// </summary>
        public VersionChange() {}

        /// <summary>
        /// Creates a new instance of VersionChange.
        /// </summary>
        /// <param name="changeType"></param>
        /// <param name="description"></param>
        public VersionChange(ChangeType changeType, String description)
        {
            // The parameterless constructor leaves ChangeType as Undefined (0) and Description
            // null.
            this.ChangeType = changeType;
            this.Description = description;
        }
    }
}
