/*
 * Holds the options a search runs with. MatchAll decides whether SearchLauncher needs every
 * provider or just one to accept a file, and StringsMatch gives providers a string test built from
 * the comparison type and compare mode.
 */
using System;

namespace Dranefen.PluginsInterface.Searching
{
    public sealed class SearchParameters
    {
        private StringComparison comparisonType;
        private TextCompareModes textCompareModes;
        private bool matchAll;

        public SearchParameters(StringComparison comparisonType, TextCompareModes textCompareModes, bool matchAll)
        {
            this.comparisonType = comparisonType;
            this.textCompareModes = textCompareModes;
            this.matchAll = matchAll;
        }

        public StringComparison ComparisonType
        {
            get { return this.comparisonType; }
        }
        public TextCompareModes TextCompareModes
        {
            get { return this.textCompareModes; }
        }
        public bool MatchAll
        {
            get { return this.matchAll; }
        }

        /// <summary>
        /// String search function
        /// </summary>
        public bool StringsMatch(string text, string compareWith)
        {
            //remember: text is the analyzed string

            if (text == null || compareWith == null)
                return false;

            // Equals compares whole strings, while Contains searches all of text. Under
            // OrdinalIgnoreCase, "Report.txt" contains "report" but does not equal it.
            switch (textCompareModes)
            {
                case TextCompareModes.Equals:
                    return string.Equals(text, compareWith, comparisonType);
                case TextCompareModes.Contains:
                    // IndexOf finds an empty compareWith at index 0, so an empty search string
                    // matches any text.
                    return text.IndexOf(compareWith, 0, text.Length, comparisonType) > -1;
            }

            // Any other mode value matches nothing.
            return false;
        }
    }
}
