/*
 * Two static string helpers: word-based capitalization and removal of tag-shaped text.
 */
using System;
using System.Linq;
using System.Text;
namespace Dranefen.General
{
    public static class Text
    {
        /// <summary>
        /// Converts any input text to proper case.
        /// </summary>
        public static string ProperCase(string inputString)
        {
            StringBuilder builder = new StringBuilder();
            bool nextUpper = true;
            foreach (char c in inputString)
            {
                char toAdd = c;
                // Only whitespace starts a new word; digits and punctuation end it, so "hELLO 3RD"
                // becomes "Hello 3rd".
                if (char.IsWhiteSpace(toAdd))
                    nextUpper = true;
                else
                {
                    if (char.IsLetter(toAdd) && nextUpper)
                        toAdd = char.ToUpper(toAdd);
                    else
                        toAdd = char.ToLower(toAdd);
                    nextUpper = false;
                }
                builder.Append(toAdd);
            }
            return builder.ToString();
        }
        public static string RemoveTags(string inputString)
        {
            // Null or empty input returns null; the lazy pattern removes each shortest span from <
            // to the next >, across newlines too, so "<b>x</b>" gives "x".
            return string.IsNullOrEmpty(inputString)?null:System.Text.RegularExpressions.Regex.Replace(inputString, @"<(.|\n)*?>", string.Empty);
        }
    }
}
