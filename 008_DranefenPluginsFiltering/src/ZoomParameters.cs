/*
 * Carries the zoom factor, fill color and center that ZoomFilter.Process reads; the fields are set
 * only in the constructor, so an instance keeps its values.
 */
using System.Drawing;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	public sealed class ZoomParameters: PluginParameters
	{
		private Color _fillColor;

        private float _zoomFactor;
        private Point _center;

	    public ZoomParameters(float zoomFactor, Color fillColor, Point center)
		{
			_zoomFactor = zoomFactor;
			_fillColor = fillColor;
            _center = center;
		}

        public float ZoomFactor
        {
            get
            {
                return _zoomFactor;
            }
        }

        public Color FillColor
        {
            get
            {
                return _fillColor;
            }
        }

        /// <summary>
        /// Point.Empty makes ZoomFilter.Process use the center of the source image.
        /// </summary>
        public Point Center
        {
            get { return _center; }
        }
    }
}
