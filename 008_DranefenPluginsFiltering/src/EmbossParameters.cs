/*
 * Builds an emboss kernel from a radius and an angle. Cells along the angle's direction get -1 and
 * cells mirrored through the centre get +1, and a bias of 128 by default lifts flat areas to
 * mid-grey. Scale creates a new instance with a resized radius and the same angle and bias.
 */
using System;
using Dranefen.General;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	public sealed class EmbossParameters : ConvolutionFilterParameters, IParameterScalable
	{
		private int radius;
		private int angle;

		public EmbossParameters(int radius, int angle)
			: base(GetMatrix(radius, angle, 128))
		{
			this.radius = radius;
			this.angle = angle;
		}
		public EmbossParameters(int radius, int angle, float bias)
			: base(GetMatrix(radius, angle, bias))
		{
			this.radius = radius;
			this.angle = angle;
		}

		/// <summary>
		/// For example, radius 1 at 45 degrees gives size 3 and centre 1, and tan(-45°) = -1. That
		/// yields posX ≈ 0.707 and posY ≈ -0.707, which floor to column 2 and row 0. Index 2 gets
		/// -1, and the mirror index (3-0-1)*3+(3-2-1) = 6 gets +1. The sum is 0, so CreateMatrix
		/// leaves the weights unchanged.
		/// </summary>
		private static ConvolutionMatrix GetMatrix(int radius, float angle, float bias)
		{
			int size = radius * 2 + 1;
			int totalSize = (int)Math.Pow(size, 2);
			float[] matrixArray = new float[totalSize];
			float posX, posY;
			int X = size / 2;
			int Y = X;
			angle %= 360;
			float radians = MathExtra.DegreesToRadians(-angle);

			for (int i = radius; i >= 1; i--)
			{
				// Finds the point at distance i along the angle: posX = i·|cos|, and posY follows
				// from the tangent. Angles from 90 up to 270 flip both coordinates into the
				// opposite half-plane.
				posX = (float)Math.Sqrt(i * i / (1 + Math.Tan(radians) * Math.Tan(radians)));
				posY = (float)(Math.Tan(radians) * posX);

				if (angle >= 90 && angle < 270)
				{
					posX = -posX;
					posY = -posY;
				}

				int incX = 0;
				if (posX >= 0)
					incX = 1;
				int incY = 0;
				if (posY >= 0)
					incY = 1;

				// Non-negative offsets are pushed one cell further before flooring, then moved to
				// the centre and clamped inside the matrix.
				posX = (float)Math.Floor(X + incX + posX);
				posY = (float)Math.Floor(Y + incY + posY);

				posX = posX > (size - 1) ? size - 1 : posX < 0 ? 0 : posX;
				posY = posY > (size - 1) ? size - 1 : posY < 0 ? 0 : posY;

				matrixArray[(int)posY * size + (int)posX] = -1;
				matrixArray[((int)(size - posY - 1)) * size + (int)(size - posX - 1)] = 1;
			}

			return ConvolutionMatrix.CreateMatrix(matrixArray, size, size, bias);
		}

		#region IParameterScalable
		public PluginParameters Scale(double ratio)
		{
			// The new radius is the rounded product, held between 1 and 128. For example, radius 3
			// at ratio 0.5 rounds 1.5 to 2.
			int newRadius = (int)Math.Max(Math.Min(Math.Round(this.radius * ratio), 128), 1);
			return new EmbossParameters(newRadius, this.angle, this.Matrix.Bias);
		}
		#endregion
	}
}
