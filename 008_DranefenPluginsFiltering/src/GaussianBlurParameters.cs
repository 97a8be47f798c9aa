using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Dranefen.General;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Kernel filtering parameters obtained from <see cref="Dranefen.Plugins.Filtering.GaussianBlur"/> dialog.
	/// </summary>
	public sealed class GaussianBlurParameters : FastConvolutionParameters, IParameterScalable
	{
		#region Vars

		/// <summary>
		/// Gaussian blur radius.
		/// </summary>
		private int radius;
		/// <summary>
		/// Gaussian deviation.
		/// </summary>
		private int deviation;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance with specified Gaussian parameters.
		/// </summary>
		/// <param name="radius">Blur radius.</param>
		public GaussianBlurParameters(int radius) : base(CreateMatrix(radius))
		{
			this.radius = radius;
			// This matches the deviation of 1 that CreateMatrix(radius) uses.
			this.deviation = 1;
		}
		/// <summary>
		/// Initializes a new instance with specified Gaussian parameters.
		/// </summary>
		/// <param name="radius">Blur radius.</param>
		/// <param name="deviation">Gaussian deviation for low-frequency blur filtration.</param>
		public GaussianBlurParameters(int radius, int deviation) : base(CreateMatrix(radius, deviation))
		{
			this.radius = radius;
			this.deviation = deviation;
		}
		private static FastConvolutionMatrix CreateMatrix(int radius)
		{
			return CreateMatrix(radius, 1f);
		}
		private static FastConvolutionMatrix CreateMatrix(int radius, float deviation)
		{
			// The kernel spans radius taps on each side of the centre, so radius 3 gives 7 taps. A
			// negative radius makes the length negative and the allocation throws.
			int length = (radius << 1) + 1;
			float[] matrix = new float[length];
			double first = 0, current;
			double deviationsq = deviation * deviation;
			// base0 cancels out, because every tap is scaled by the reciprocal of the first one.
			double base0 = 1.0 / (2.0 * Math.PI * deviationsq);
			double base1 = 2.0 * deviationsq;
			for (int i = -radius; i <= radius; i++)
			{
				current = base0 * Math.Exp(-(double) (i * i) / (double) base1);
				if (i == -radius)
					first = 1.0 / current;
				// Taps are rescaled so the outer ones are 1, then truncated to whole numbers.
				// Radius 2 with deviation 1 gives 1, 4, 7, 4, 1 (exp 1.5 = 4.48, exp 2 = 7.39).
				matrix[i + radius] = (float) (long) (current * first);
			}
			return FastConvolutionMatrix.CreateMatrix(matrix, length, 0f);
		}

		#endregion

		#region IParameterScalable Members

		/// <summary>
		/// Creates new plugin parameters with scaled values.
		/// </summary>
		/// <param name="ratio">Ratio value on which multiply original action length.</param>
		public PluginParameters Scale(double ratio)
		{
			// The radius scales with the ratio, rounds ties to even and is clamped to 1..128,
			// while the deviation is kept. Radius 5 at ratio 0.5 gives 2.
			return new GaussianBlurParameters((int) Math.Max(Math.Min(Math.Round((double) this.radius * ratio), 128), 1), this.deviation);
		}

		#endregion
	}
}
