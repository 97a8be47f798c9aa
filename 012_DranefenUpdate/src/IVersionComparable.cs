using System;

namespace Dranefen.Update
{
    /// <summary>
    /// A common interface so various objects can be compared in a generic manner.
    /// </summary>
    public interface IVersionComparable
    {
        /// <summary>
        /// The type of the object (key, file, ...).
        /// </summary>
        String Type { get; }

        /// <summary>
        /// The unique ID of the object,
        /// </summary>
        String Id { get; }

        /// <summary>
        /// Compares a version object with the current one.
        /// </summary>
        /// <param name="versionObject"></param>
        /// <returns></returns>
        int CompareVersionTo(IVersionComparable versionObject);
    }
}
