using System.Drawing;

namespace Dranefen.PluginsInterface.AutoDesigner
{
	/// <summary>
	/// Process parameters represents a parameters that are passed to the process rendering method.
	/// </summary>
	public class ProcessParameters
	{
		/// <summary>
		/// The scaled size is computed once in the constructor from the factor passed in.
		/// </summary>
		private double _scalingFactor;
		private Size _scaledSurface;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProcessParameters"/> class.
		/// </summary>
		/// <param name="originalSurfaceSize">Size of the original surface.</param>
		/// <param name="scalingFactor">The scaling factor.</param>
		public ProcessParameters(Size originalSurfaceSize, double scalingFactor)
		{
			_scalingFactor = scalingFactor;
			// Truncates toward zero, for example 1001 by 501 at 0.5 becomes 500 by 250.
			_scaledSurface = ScaleFactory.ScaleSize(originalSurfaceSize, scalingFactor);
		}

		/// <summary>
		/// Gets the scaling factor.
		/// </summary>
		public double ScalingFactor
		{
			get { return _scalingFactor; }
		}

		/// <summary>
		/// Gets the size of the scaled surface.
		/// </summary>
		/// <value>The size of the scaled surface.</value>
		public Size ScaledSurfaceSize
		{
			get { return _scaledSurface; }
		}
	}
}
