/*
 * Blur parameters that keep a radius and give FastConvolutionParameters a flat kernel of 2 *
 * radius + 1 ones, so radius 3 gives seven ones.
 */
namespace Dranefen.Plugins.Filtering
{
	using System;
	using Dranefen.PluginsInterface;

	// Identifies a PluginParameters class that can scale the parameters
	public sealed class BlurParameters: FastConvolutionParameters, IParameterScalable
	{
		int radius;

		public BlurParameters(int radius)
			: base(CreateMatrix(radius))
		{	
			this.radius = radius;
		}

		private static FastConvolutionMatrix CreateMatrix(int radius)
		{
			int size = radius * 2 + 1;
            
			int resultingSize = size; 
			float[] values = new float[resultingSize];
			float radiusPower = 1.0f;

			for (int i=0; i<resultingSize; i++)
			{
				values[i] = radiusPower;
			}

			return FastConvolutionMatrix.CreateMatrix(values, size, 0.0f);
		}

		#region IParameterScalable Members

		public PluginParameters Scale(double ratio)
		{
			// Rounds radius * ratio and clamps the result to 1..128: radius 5 at ratio 0.1 gives
			// 0.5, which Math.Round takes to 0, and the clamp then raises it to 1.
			return new BlurParameters((int)Math.Max(Math.Min(Math.Round(this.radius * ratio), 128), 1));
		}

		#endregion
	}
}
