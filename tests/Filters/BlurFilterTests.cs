using System;
using System.Drawing;
using Dranefen.Plugins.Filtering;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// The convolution and neighbourhood filters, run on a white dot or an edge.
	/// </summary>
	public class BlurFilterTests
	{
		static readonly Color Black = Color.FromArgb(255, 0, 0, 0);
		static readonly Color White = Color.FromArgb(255, 255, 255, 255);

		static Color Dot(int x, int y)
		{
			return x == 20 && y == 20 ? White : Black;
		}

		static Color Grey(int v)
		{
			return Color.FromArgb(255, v, v, v);
		}

		static int R(Bitmap b, int x, int y)
		{
			return b.GetPixel(x, y).R;
		}

		/// <summary>The dot spread by a separable kernel: weight(dx) * weight(dy) * 255.</summary>
		static void AssertSpread(Bitmap result, float[] weights)
		{
			int radius = weights.Length / 2;
			float sum = 0;
			foreach (float w in weights)
				sum += w;
			for (int x = 10; x < 30; x++)
				for (int y = 10; y < 30; y++)
				{
					int dx = x - 20 + radius, dy = y - 20 + radius;
					bool inside = dx >= 0 && dx < weights.Length && dy >= 0 && dy < weights.Length;
					int expected = inside ? (int)(255 * weights[dx] / sum * weights[dy] / sum) : 0;
					Assert.True(Math.Abs(expected - R(result, x, y)) <= 1, string.Format("{0},{1}: {2} vs {3}", x, y, expected, R(result, x, y)));
				}
		}

		[Fact]
		public void BlurAveragesABox()
		{
			AssertSpread(FilterRun.Apply("Blur", new BlurParameters(2), Dot), new float[] { 1, 1, 1, 1, 1 });
		}

		[Fact]
		public void GaussianBlurWeightsByTheBellCurve()
		{
			AssertSpread(FilterRun.Apply("GaussianBlur", new GaussianBlurParameters(2), Dot), new float[] { 1, 4, 7, 4, 1 });
		}

		[Fact]
		public void TentBlurWeightsByATriangle()
		{
			AssertSpread(FilterRun.Apply("TentBlur", new TentBlurParameters(2), Dot), new float[] { 16, 32, 48, 32, 16 });
		}

		[Fact]
		public void MotionBlurSmearsTheDotAlongALineBothWays()
		{
			Bitmap result = FilterRun.Apply("MotionBlur", new MotionBlurParameters(3, 30), Dot);
			int total = 0, cells = 0;
			for (int x = 10; x < 30; x++)
				for (int y = 10; y < 30; y++)
				{
					total += R(result, x, y);
					if (R(result, x, y) > 0)
						cells++;
					// The kernel is point-symmetric about the dot.
					Assert.Equal(R(result, x, y), R(result, 40 - x, 40 - y));
				}
			Assert.True(cells > 2 && cells < 9);
			Assert.True(Math.Abs(total - 255) <= cells);
		}

		[Fact]
		public void SharpenRaisesTheContrastOfADot()
		{
			Bitmap result = FilterRun.Apply("Sharpen", new SharpenParameters(1, 1), (x, y) => x == 20 && y == 20 ? Grey(150) : Grey(100));
			Assert.Equal(194, R(result, 20, 20));
			Assert.Equal(94, R(result, 21, 20));
			Assert.Equal(100, R(result, 30, 30));
		}

		[Fact]
		public void EmbossShowsEdgesAroundTheMiddleGrey()
		{
			// Radius 1 at 0 degrees: top-left neighbour minus bottom-right neighbour, plus 128.
			Bitmap result = FilterRun.Apply("Emboss", new EmbossParameters(1, 0), (x, y) => x < 20 ? Grey(50) : Grey(200));
			Assert.Equal(128, R(result, 10, 10));
			Assert.Equal(0, R(result, 19, 10));
			Assert.Equal(0, R(result, 20, 10));
			Assert.Equal(128, R(result, 30, 10));
		}

		[Fact]
		public void CustomConvolutionRunsTheKernelOfTheParametersItIsGiven()
		{
			// Its editor is the motion blur one, so it must give what the motion blur filter gives.
			MotionBlurParameters parameters = (MotionBlurParameters)FilterRun.Plugin("CustomConvolution").CreateSettingsDialog().Parameters;
			Bitmap custom = FilterRun.Apply("CustomConvolution", parameters, Dot);
			Bitmap motion = FilterRun.Apply("MotionBlur", parameters, Dot);
			FilterRun.AssertEach(custom, (x, y) => motion.GetPixel(x, y), c => c);
			Assert.InRange(R(custom, 20, 20), 1, 254);
		}

		[Fact]
		public void CustomFastConvolutionFindsEdgesWithSobel()
		{
			Bitmap result = FilterRun.Apply("CustomFastConvolution", new SobelConvolutionParameters(1, SobelConvolutionParameters.SobelDirection.LeftRight),
				(x, y) => y < 20 ? Grey(200) : Grey(50));
			Assert.Equal(0, R(result, 10, 10));
			Assert.Equal(255, R(result, 10, 19));
			Assert.Equal(255, R(result, 10, 20));
			Assert.Equal(0, R(result, 10, 30));
		}

		[Fact]
		public void MedianMixesTheWindowMedianByStrength()
		{
			Bitmap result = FilterRun.Apply("Median", new MedianParameters(2, 0.5f), Dot);
			FilterRun.AssertEach(result, Dot, c => c == White ? Grey(127) : Black);
		}

		[Fact]
		public void RemoveNoiseRemovesADotButKeepsAShapeWithItsDefaults()
		{
			Func<int, int, Color> image = (x, y) => Dot(x, y) == White || (x >= 2 && x < 12 && y >= 2 && y < 12) ? White : Black;
			Bitmap result = FilterRun.Apply("RemoveNoise", null, image);
			Assert.Equal(0, R(result, 20, 20));
			Assert.Equal(255, R(result, 6, 6));
		}

		[Fact]
		public void OilPaintTakesTheMostFrequentIntensity()
		{
			Func<int, int, Color> image = (x, y) => Dot(x, y) == White || (x >= 2 && x < 12 && y >= 2 && y < 12) ? White : Black;
			Bitmap result = FilterRun.Apply("OilPaint", new OilPaintParameters(2, 20), image);
			Assert.Equal(0, R(result, 20, 20));
			Assert.Equal(255, R(result, 6, 6));
			Assert.Equal(0, R(result, 30, 30));
		}
	}
}
