/*
 * Holds a convolution matrix and a precomputed list of its non-zero positions, so that
 * ConvolutionFilter.Process can skip zero weights. ConvolutionMatrix.CreateMatrix can normalise
 * the weights in place so that they sum to 1. Assigning Matrix rebuilds the position list, so the
 * list and the matrix stay in step.
 */
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	public abstract class ConvolutionFilterParameters : PluginParameters
	{
		private ConvolutionMatrix matrix;

		private int[] pixelOffsetArray;

		internal int[] GetPixelOffsetArray()
		{
			return this.pixelOffsetArray;
		}

		private int kernelSize = 0;

		internal int GetKernelSize()
		{
			return this.kernelSize;
		}

		public ConvolutionFilterParameters(ConvolutionMatrix matrix)
		{
			this.matrix = matrix;

			this.InitSampleArray();
		}

		public ConvolutionMatrix Matrix
		{
			get { return this.matrix; }
			set
			{
				this.matrix = value;
				this.InitSampleArray();
			}
		}

		/// <summary>
		/// Collects the flat indices of non-zero weights, column by column. For a 3x3 matrix with
		/// weights only at 0 and 8, kernelSize is 2 and the array begins [0, 8, …]. The array is
		/// sized Width*Height, but only the first kernelSize entries are meaningful.
		/// </summary>
		private void InitSampleArray()
		{
			
			int kerSize = 0;
			int offsetIndex = 0;
			int[] pixelOffsetArray = new int[matrix.Width * matrix.Height];
			for (int w = 0; w < matrix.Width; w++)
			{
				for (int h = 0; h < matrix.Height; h++)
				{
					offsetIndex = h * matrix.Width + w;
					if (matrix.MatrixArray[offsetIndex] != 0)
					{
						pixelOffsetArray[kerSize] = offsetIndex;
						kerSize++;
					}
				}
			}
			
			this.kernelSize = kerSize;
			this.pixelOffsetArray = pixelOffsetArray;
		}
	}

	public struct ConvolutionMatrix
	{
		public float Bias;
		public float[] MatrixArray;
		public int Height;
		public int Width;

		public static ConvolutionMatrix CreateMatrix(float[] matrixArray, int width, int height, float bias)
		{
			return CreateMatrix(matrixArray, width, height, bias, true);
		}

		public static ConvolutionMatrix CreateMatrix(float[] matrixArray, int width, int height, float bias, bool autoCalcFactor)
		{
			ConvolutionMatrix matrix = new ConvolutionMatrix();
			matrix.MatrixArray = matrixArray;
			matrix.Width = width;
			matrix.Height = height;
			matrix.Bias = bias;
			// Only MatrixArray can change inside CalcFactor: it is a reference shared with the
			// copy passed in, so the caller's float[] is scaled in place.
			CalcFactor(matrix, autoCalcFactor);

			return matrix;
		}

		/// <summary>
		/// Returns the reciprocal of the sum of the weights, not the sum itself. For [1, 2, 1] it
		/// returns 0.25. A zero-sum matrix, such as an emboss kernel, gets 1.0, so its weights stay
		/// unchanged.
		/// </summary>
		private static float CalcMatrixSum(ConvolutionMatrix matrix)
		{
			double matrixSum = 0.0;
			for (int i = 0; i < matrix.MatrixArray.Length; i++)
			{
				matrixSum += matrix.MatrixArray[i];
			}
			if (matrixSum != 0.0)
			{
				return (float)(1.0 / matrixSum);
			}
			else
			{
				return 1.0f;
			}
		}

		/// <summary>
		/// After scaling, the weights sum to 1, which keeps overall brightness. For example, [1, 2,
		/// 1] becomes [0.25, 0.5, 0.25].
		/// </summary>
		private static void CalcFactor(ConvolutionMatrix matrix, bool autoCalcFactor)
		{
			if (!autoCalcFactor)
			{
				return;
			}
			float matrixFactor = CalcMatrixSum(matrix);
			for (int i = 0; i < matrix.MatrixArray.Length; i++)
			{
				matrix.MatrixArray[i] = matrix.MatrixArray[i] * matrixFactor;
			}
		}
	}
}
