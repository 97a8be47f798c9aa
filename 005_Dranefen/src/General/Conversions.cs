using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Dranefen.General
{
    /// <summary>
    /// Parses the value texts of skin and template files. Numbers use the invariant culture and
    /// are separated by commas (spaces and semicolons are accepted too): "x, y" for points and
    /// sizes, "x, y, width, height" for rectangles, "all" or "left, top, right, bottom" for
    /// paddings. Colours are "#RRGGBB", "0xRRGGBB", "#AARRGGBB", "R, G, B", "A, R, G, B" or a
    /// colour name.
    /// </summary>
    public static class Conversions
    {
        private static readonly char[] Separators = new char[] { ',', ';', ' ', '\t' };

        private static string[] Split(string text)
        {
            return text.Trim().Split(Separators, StringSplitOptions.RemoveEmptyEntries);
        }

        private static int[] ParseInts(string text, int count)
        {
            string[] parts = Split(text);
            if (parts.Length != count)
                throw new FormatException("Expected " + count + " numbers in \"" + text + "\".");
            int[] values = new int[count];
            for (int i = 0; i < count; i++)
                values[i] = (int)Math.Round(double.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture));
            return values;
        }

        private static float[] ParseFloats(string text, int count)
        {
            string[] parts = Split(text);
            if (parts.Length != count)
                throw new FormatException("Expected " + count + " numbers in \"" + text + "\".");
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
                values[i] = float.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
            return values;
        }

        public static Point ParsePoint(string text)
        {
            int[] v = ParseInts(text, 2);
            return new Point(v[0], v[1]);
        }

        public static PointF ParsePointF(string text)
        {
            float[] v = ParseFloats(text, 2);
            return new PointF(v[0], v[1]);
        }

        public static Size ParseSize(string text)
        {
            int[] v = ParseInts(text, 2);
            return new Size(v[0], v[1]);
        }

        public static SizeF ParseSizeF(string text)
        {
            float[] v = ParseFloats(text, 2);
            return new SizeF(v[0], v[1]);
        }

        public static Rectangle ParseRectangle(string text)
        {
            int[] v = ParseInts(text, 4);
            return new Rectangle(v[0], v[1], v[2], v[3]);
        }

        public static RectangleF ParseRectangleF(string text)
        {
            float[] v = ParseFloats(text, 4);
            return new RectangleF(v[0], v[1], v[2], v[3]);
        }

        public static Padding ParsePadding(string text)
        {
            if (Split(text).Length == 1)
                return new Padding(ParseInts(text, 1)[0]);
            int[] v = ParseInts(text, 4);
            return new Padding(v[0], v[1], v[2], v[3]);
        }

        /// <summary>
        /// Reads a colour, with its alpha when the text gives one.
        /// </summary>
        public static Color ParseColor(string text)
        {
            return ParseColor(text, true);
        }

        /// <summary>
        /// Reads a colour; without useAlpha an alpha given in the text is ignored and the colour is
        /// opaque.
        /// </summary>
        public static Color ParseColor(string text, bool useAlpha)
        {
            string value = text.Trim();
            Color color;
            if (value.StartsWith("#") || value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                string hex = value.StartsWith("#") ? value.Substring(1) : value.Substring(2);
                uint number = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                if (hex.Length <= 6)
                    number |= 0xFF000000;
                color = Color.FromArgb(unchecked((int)number));
            }
            else if (value.Length > 0 && (char.IsDigit(value[0]) || value[0] == '-'))
            {
                string[] parts = Split(value);
                int[] v = ParseInts(value, parts.Length == 4 ? 4 : 3);
                color = v.Length == 4 ? Color.FromArgb(v[0], v[1], v[2], v[3]) : Color.FromArgb(v[0], v[1], v[2]);
            }
            else
            {
                color = Color.FromName(value);
                if (!color.IsKnownColor)
                    throw new FormatException("\"" + text + "\" is not a colour.");
            }
            if (!useAlpha && color.A != 255)
                color = Color.FromArgb(255, color);
            return color;
        }
    }
}
