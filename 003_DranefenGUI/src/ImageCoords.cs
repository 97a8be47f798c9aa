namespace Dranefen.GUI
{
    using System.Drawing;

    /// <summary>
    /// These coordinates define the boundaries of a division
    /// suitable for border drawing.
    /// </summary>
    public sealed class ImageCoords
    {
        public Rectangle TopLeft;
        public Rectangle Top;
        public Rectangle TopRight;
        public Rectangle Left;
        /// <summary>
        /// The nine rectangles split an image into a three-by-three grid of corners, edges and
        /// centre.
        /// </summary>
        public Rectangle Center;
        public Rectangle Right;
        public Rectangle BottomLeft;
        public Rectangle Bottom;
        public Rectangle BottomRight;
    }
}
