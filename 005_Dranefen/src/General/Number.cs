using System;
using System.Globalization;

namespace Dranefen.General
{
    /// <summary>
    /// Reads numbers written as text by web services.
    /// </summary>
    public static class Number
    {
        /// <summary>
        /// The invariant-culture integer in the text, e.g. "42" gives 42; text that is not an
        /// integer throws FormatException.
        /// </summary>
        public static int ToInt32(string value)
        {
            return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
