/*
 * Base class for filters that apply a weighted kernel to each pixel. Process reads the matrix and
 * the list of non-zero kernel entries from ConvolutionFilterParameters. For every target pixel in
 * the requested areas, it sums the weighted source neighbours, adds the bias and clamps the
 * result. Derived filters only supply a parameter factory and metadata.
 */
using System;
using System.Drawing;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	public abstract class ConvolutionFilter : CommonFilteringPlugin
	{
		protected ConvolutionFilter(PluginConfiguration configuration)
			: base(configuration)
		{
		}

		#region Plugin overrides

		public override string Author
		{
			get { return "LanbeNor"; }
		}

		public override string WebSite
		{
			get { return "www.belvania.example"; }
		}

		#endregion

		#region CommonFilteringPlugin overrides

		/// <summary>
		/// Process reads every neighbour from source and writes only to target, so each output
		/// depends only on unfiltered input.
		/// </summary>
		public override bool RequiresSourceCopy
		{
			get { return true; }
		}

		public override unsafe void Process(Surface source, Surface target,
			PluginParameters parameters, ProcessArguments processArgs,
			IProcessedPartDetails partDetails)
		{
			ConvolutionFilterParameters cfp =
				(ConvolutionFilterParameters)parameters;
			int[] pixelOffsetArray = cfp.GetPixelOffsetArray();
			int kernelSize = cfp.GetKernelSize();

			ConvolutionMatrix m = cfp.Matrix;
			float[] matrix = m.MatrixArray;

			Rectangle[] processArgsBounds = processArgs.Bounds;
			int sampleX, sampleY;
			double prodR, prodG, prodB;

			int matrixOffset = 0;
			int halfWidth = m.Width / 2;
			int halfHeight = m.Height / 2;

			byte* pSample;

			// These four values are the clamp limits for samples: boundTop/boundBottom limit
			// sampleX to target.Bounds.Left..Right-1, and boundLeft/boundRight limit sampleY to
			// Top..Bottom-1. Neighbours outside the surface therefore repeat the nearest edge
			// pixel.
			int boundLeft = target.Bounds.Top;
			int boundRight = target.Bounds.Bottom - 1;
			int boundTop = target.Bounds.Left;
			int boundBottom = target.Bounds.Right - 1;

			for (int boundIndex = 0; boundIndex < processArgsBounds.Length; boundIndex++)
			{
				Rectangle bounds = processArgsBounds[boundIndex];

				for (int x = bounds.Left; x < bounds.Right; x++)
				{
					// Columns come from the bounds rectangle, but rows come from the part details
					// at the same index, so the two arrays must stay aligned with
					// processArgs.Bounds.
					int partTop = partDetails.PartTop[boundIndex];
					int partBottom = partDetails.PartBottom[boundIndex];
					for (int y = partTop; y < partBottom; y++)
					{
						prodR = 0;
						prodG = 0;
						prodB = 0;

						// Only the first kernelSize entries are visited, and each one is a
						// zero-free position in the matrix. For a 3x3 matrix, offset 5 gives h=1
						// and w=2, which samples (x+1, y).
						for (int pixelOffsetIndex = 0; pixelOffsetIndex < kernelSize; pixelOffsetIndex++)
						{
							int h = pixelOffsetArray[pixelOffsetIndex] / m.Width;
							int w = pixelOffsetArray[pixelOffsetIndex] % m.Width;

							sampleX = Math.Min(boundBottom, Math.Max(x - halfWidth + w, boundTop));
							sampleY = Math.Min(boundRight, Math.Max(y - halfHeight + h, boundLeft));

							// This rebuilds the same flat index as
							// pixelOffsetArray[pixelOffsetIndex], so the weight lines up with the
							// sampled position.
							matrixOffset = (h * m.Width) + w;

							pSample = source.GetPixelPointerAsByte(sampleX, sampleY);
							prodR += (pSample[2] * matrix[matrixOffset]);
							prodG += (pSample[1] * matrix[matrixOffset]);
							prodB += (pSample[0] * matrix[matrixOffset]);
						}

						pSample = target.GetPixelPointerAsByte(x, y);
						// The bias is added after the weighted sum. For example, an emboss kernel
						// that sums to 0 on a flat area gives 0 + 128, which is mid-grey.
						pSample[2] = (byte)Math.Min(Math.Max(prodR + m.Bias, 0), 255);
						pSample[1] = (byte)Math.Min(Math.Max(prodG + m.Bias, 0), 255);
						pSample[0] = (byte)Math.Min(Math.Max(prodB + m.Bias, 0), 255);

						partDetails.CompletedPixels += 1;
						
					}
				}
			}
		}

		#endregion
	}
}
