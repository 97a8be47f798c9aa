/*
 * Holds an immutable rotation request: a whole-degree angle, the colour for pixels that map
 * outside the source, an optional pivot, and whether to blend neighbours.
 */
namespace Dranefen.Plugins.Filtering
{
    using System.Drawing;
    using General;
    using PluginsInterface;

    public sealed class RotateParameters : PluginParameters
    {
        private Color fillColor;
        private int degrees;
        private Point center;
        private bool smooth;
        
        /// <summary>
        /// Point.Empty as center asks RotateFilter for the image middle.
        /// </summary>
        public RotateParameters(int degrees, Color fillColor, Point center, bool smooth)
        {
            this.degrees = degrees;
            this.fillColor = fillColor;
            this.center = center;

            SetSmoothMode(smooth);
        }

        public bool Smooth
        {
            get { return smooth; }
        }

        /// <summary>
        /// Called only from the constructor, so Smooth cannot change after creation.
        /// </summary>
        private void SetSmoothMode(bool value)
        {
            smooth = value;
        }

        public int Degrees
        {
            get { return degrees; }
        }

        public Color FillColor
        {
            get { return fillColor; }
        }

        public Point Center
        {
            get { return center; }
        }
    }
}
