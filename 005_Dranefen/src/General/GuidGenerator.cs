using System;
using System.Text;

namespace Dranefen.General
{
    /// <summary>
    /// Unique names made of GUID digits.
    /// </summary>
    public static class GuidGenerator
    {
        /// <summary>
        /// A string of the given length of lower-case hexadecimal digits taken from new GUIDs, so
        /// two calls practically never give the same string.
        /// </summary>
        public static string GetString(int length)
        {
            StringBuilder result = new StringBuilder(length + 32);
            while (result.Length < length)
                result.Append(Guid.NewGuid().ToString("N"));
            return result.ToString(0, length);
        }
    }
}
