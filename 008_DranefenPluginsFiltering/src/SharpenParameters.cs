/*
 * Builds a square sharpening kernel from a radius and an alpha and hands it to
 * ConvolutionFilterParameters, keeping both inputs so Scale can rebuild it.
 */
using System;
using System.Xml.Serialization;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
    /// <summary>
    /// Parameters of Sharpen filter
    /// </summary>
    public sealed class SharpenParameters : ConvolutionFilterParameters, IParameterScalable
    {
        private int radius;
        private int alpha;

		#region Constructors
		/// <summary>
		/// Initializes a new instance of SharpenParameters class
		/// </summary>
        public SharpenParameters(int radius, int alpha)
            : base(CreateMatrix(radius, alpha))
		{
			this.radius = radius;
			this.alpha = alpha;
		}
		#endregion

        #region Utils
        // Creates matrix from given radius and alpha values
        private static ConvolutionMatrix CreateMatrix(int radius, int alpha)
        {
            int size = radius * 2 + 1;
            int valuesCount = size * size;
            float[] values = new float[valuesCount];
            for (int i = 0; i < size; i++)
                for (int j = 0; j < size; j++)
                    values[i * size + j] = -alpha;
            // The centre outweighs the -alpha entries so the kernel sums to size²: radius 1 with
            // alpha 1 gives eight -1s around 17, which sum to 9.
            values[radius * size + radius] = size * size * (alpha + 1) - alpha;

            return ConvolutionMatrix.CreateMatrix(values, size, size, 0);
        }
        #endregion

        #region IParameterScalable Members

        ///<summary/>
        public PluginParameters Scale(double ratio)
        {
            // Only the radius scales, clamped to 1 to 128. Math.Round rounds halves to even, so
            // radius 2 at ratio 0.25 rounds 0.5 down to 0, which is then lifted to 1.
            return new SharpenParameters((int)Math.Max(Math.Min(Math.Round(this.radius * ratio), 128), 1), this.alpha);
        }

        #endregion
    }
}
