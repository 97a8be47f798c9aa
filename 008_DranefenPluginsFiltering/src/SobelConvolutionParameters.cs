using System;

using Dranefen.General;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	public sealed class SobelConvolutionParameters : FastConvolutionParameters, IParameterScalable
	{
		///<summary>
		/// Creates and initializes a new instance of the <see cref="SobelConvolutionParameters"/> with specified
		/// convolution direction and sobel radius.
		///</summary>
		///<param name="radius">The sobel raduis.</param>
		///<param name="direction">The sobel direction.</param>
		public SobelConvolutionParameters(int radius, SobelDirection direction)
			:
			base(CreateMatrix(radius, direction))
		{
			// The matrix is already built by the base constructor. These fields only keep the
			// inputs for Radius, Direction and Scale.
			this.radius = radius;
			this.direction = direction;
		}

		///<summary>
		/// Indicates a standard sobel convolution parameters for the left-right convolution direction.
		///</summary>
		public readonly static SobelConvolutionParameters
			StandardLeftRight	= new SobelConvolutionParameters(1, SobelDirection.LeftRight),

		///<summary>
		/// Indicates a standard sobel convolution parameters for the right-left convolution direction.
		///</summary>
			StandardRightLeft	= new SobelConvolutionParameters(1, SobelDirection.RightLeft),

		///<summary>
		/// Indicates a standard sobel convolution parameters for the top-bottom convolution direction.
		///</summary>
			StandardTopBottom	= new SobelConvolutionParameters(1, SobelDirection.TopBottom),

		///<summary>
		/// Indicates a standard sobel convolution parameters for the bottom-top convolution direction.
		///</summary>
			StandardBottomTop	= new SobelConvolutionParameters(1, SobelDirection.BottomTop);

		private int  radius;
		private SobelDirection direction;

		///<summary>
		/// Gets the sobel convolution radius.
		///</summary>
		public int Radius { get { return radius; } }

		///<summary>
		/// Gets the sobel convolution direction.
		///</summary>
		public SobelDirection Direction { get { return direction; } }

		/// <summary>
		/// Builds a separable kernel from one line vector and one column vector of length
		/// 2*radius+1. For radius 1 and LeftRight, the line is [1,2,1] and the column is [1,0,-1].
		/// For radius 2, the line is [1,2,3,2,1] and the column is [2,1,0,-1,-2].
		/// </summary>
		private static FastConvolutionMatrix CreateMatrix(int radius, SobelDirection direction)
		{
			int matrixSize = 2*radius + 1;

			float[] matrixLine	= new float[matrixSize],
					matrixColumn= new float[matrixSize];

			int	matrixStep	= 1,
				matrixValue	= 1,
				matrixLSI	= radius,
				matrixLSStep= -1;

			// The reversed directions flip the sign ramp, so the column runs from -radius up to
			// +radius, e.g. [-1,0,1] for radius 1.
			if(direction== SobelDirection.RightLeft || direction== SobelDirection.BottomTop)
			{
				matrixLSI		= -radius;
				matrixLSStep	= +1;
			}

			for (int i= 0; i < matrixSize; ++i)
			{
				matrixLine[i] = matrixValue;
				matrixColumn[i] = matrixLSI;

				matrixValue+= matrixStep;
				matrixLSI  += matrixLSStep;

				// When matrix value reaches its maximum number it must decrement.
				// This statement is used to configure this.
				if (i == radius-1)
					matrixStep*= -1;		// statement for increment & decrement
			}

			// According to the "swappability" principle, one or two lines should be swapped.
			// This solution simply is sufficient since usually the sobel radius value is small.

			float[]	twoLine,twoColumn;
			twoLine = null; twoColumn = null;
		
			// The vertical directions swap the roles of the two vectors, which turns the same
			// kernel by 90 degrees. Any value outside the four named directions leaves both arrays
			// null.
			switch (direction)
			{
				case SobelDirection.TopBottom:
				case SobelDirection.BottomTop:
				{
					twoLine		= matrixColumn;
					twoColumn	= matrixLine;
				}
				break;
				case SobelDirection.LeftRight:
				case SobelDirection.RightLeft:
				{
					twoLine		= matrixLine;
					twoColumn	= matrixColumn;
				}
				break;
			};

			return FastConvolutionMatrix.CreateMatrix(twoLine, twoColumn, matrixSize, 0f, false);
		}

		///<summary>
		/// Returns a scaled version of this <see cref="SobelConvolutionParameters"/> object.
		///</summary>
		///<param name="ratio">The scale ratio.</param>
		///<returns>A new <see cref="SobelConvolutionParameters"/> object that represents the previous object but scaled according to <paramref name="ratio"/> value.</returns>
		public PluginParameters Scale(double ratio)
		{
			// The radius is clamped to 1..128 before truncation. For example, 3 × 0.5 = 1.5 gives
			// 1, 1 × 0.2 gives 1, and 100 × 2 gives 128, so the kernel is never wider than 257.
			int radius = (int)Math.Min(Math.Max(this.radius*ratio,1),128);
			return new SobelConvolutionParameters(radius, this.direction);
		}

		///<summary>
		/// Specifies the direction to apply in sobel convolution filter.
		///</summary>
		public enum SobelDirection : int
		{
			///<summary>
			/// Indicates that the convolution operaton should be applied from top to bottom of matrix.
			///</summary>
			TopBottom= 0,
			///<summary>
			/// Indicates that the convolution operaton should be applied from bottom to top of matrix.
			///</summary>
			BottomTop= 1,
			///<summary>
			/// Indicates that the convolution operaton should be applied from left to right of matrix.
			///</summary>
			LeftRight= 2,
			///<summary>
			/// Indicates that the convolution operaton should be applied from right to left of matrix.
			///</summary>
			RightLeft= 3
		}
	}
}
