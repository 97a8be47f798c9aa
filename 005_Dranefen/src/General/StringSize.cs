using System;

namespace Dranefen.General
{
    /// <summary>
    /// Returns a size, but has a method to generate a unique size-based number, 
    /// that can be used for sorting.
    /// </summary>
    [Serializable]
    public sealed class StringSize
    {
        public string Width;
        public string Height;

        public StringSize(string width, string height)
        {
            Width = width;
            Height = height;
        }

        public StringSize(int width, int height)
        {
            Width = width.ToString();
            Height = height.ToString();
        }

        /// <summary>
        /// Retruns the width plus height, so that it can easyly be sorted.
        /// </summary>
        public override string ToString()
        {
            int width = int.Parse(Width);
            int height = int.Parse(Height);
            return (width + height).ToString();
        }
    }
}
