using System;
using System.Collections.Generic;
using System.Drawing;
using Dranefen.Plugins.Filtering;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// The filters that move pixels about (flip, rotate, zoom, distortions, pixelate, scatter) and
	/// the grain filter.
	/// </summary>
	public class GeometryFilterTests
	{
		static readonly Color Red = Color.FromArgb(255, 255, 0, 0);
		static readonly Color Blue = Color.FromArgb(255, 0, 0, 255);
		static readonly Color Black = Color.FromArgb(255, 0, 0, 0);

		static Color Halves(int x, int y)
		{
			return x < 20 ? Red : Blue;
		}

		[Fact]
		public void FlipMirrorsBothWays()
		{
			Bitmap result = FilterRun.Apply("Flip", new FlipParameters(FlipDirection.Horizontal | FlipDirection.Vertical), FilterRun.Sample);
			FilterRun.AssertEach(result, (x, y) => FilterRun.Sample(39 - x, 39 - y), c => c);
		}

		[Fact]
		public void RotateTurnsTheImageAboutItsCentre()
		{
			// 90 degrees: the red top-left quarter moves to the bottom-left.
			Bitmap result = FilterRun.Apply("Rotate", new RotateParameters(90, Black, Point.Empty, false), (x, y) => x < 20 && y < 20 ? Red : Blue);
			Assert.Equal(Red, result.GetPixel(10, 30));
			Assert.Equal(Blue, result.GetPixel(10, 10));
			Assert.Equal(Blue, result.GetPixel(30, 30));
			Assert.Equal(Blue, result.GetPixel(30, 10));
		}

		[Fact]
		public void SmoothRotateBlendsNeighboursUpToTheEdges()
		{
			// Columns of greys 100 and 200: each pixel is a blend between the two, or the fill.
			Color dark = Color.FromArgb(255, 100, 100, 100), light = Color.FromArgb(255, 200, 200, 200);
			Bitmap result = FilterRun.Apply("Rotate", new RotateParameters(10, Black, Point.Empty, true), (x, y) => x % 2 == 0 ? dark : light);
			for (int x = 0; x < 40; x++)
				for (int y = 0; y < 40; y++)
				{
					Color c = result.GetPixel(x, y);
					Assert.True(c == Black || (c.R >= 99 && c.R <= 200), string.Format("{0},{1}: {2}", x, y, c));
				}
		}

		[Fact]
		public void ZoomScalesAboutTheCentre()
		{
			Bitmap result = FilterRun.Apply("Zoom", new ZoomParameters(2f, Black, Point.Empty), FilterRun.Sample);
			Assert.Equal(FilterRun.Sample(20, 20), result.GetPixel(20, 20));
			Assert.Equal(FilterRun.Sample(25, 25), result.GetPixel(30, 30));
			Assert.Equal(FilterRun.Sample(15, 15), result.GetPixel(10, 10));
		}

		[Fact]
		public void FishEyeMagnifiesTheMiddle()
		{
			// A red disk of radius 5 grows: radius 6 now reads from radius 3.9, radius 15 from 12.8.
			Func<int, int, Color> disk = (x, y) => (x - 20) * (x - 20) + (y - 20) * (y - 20) < 25 ? Red : Blue;
			Bitmap result = FilterRun.Apply("FishEye", new FishEyeParameters(0.1f, false, Black, Point.Empty), disk);
			Assert.Equal(Red, result.GetPixel(20, 20));
			Assert.Equal(Red, result.GetPixel(26, 20));
			Assert.Equal(Blue, result.GetPixel(35, 20));
		}

		[Fact]
		public void SwirlTurnsByTheDistanceFromTheCentre()
		{
			// pi/10 radians per pixel: at 10 px the sides swap, the centre stays.
			Bitmap result = FilterRun.Apply("Swirl", new SwirlParameters((float)(Math.PI / 10), false, Black, Point.Empty), Halves);
			Assert.Equal(Blue, result.GetPixel(20, 20));
			Assert.Equal(Red, result.GetPixel(30, 20));
			Assert.Equal(Blue, result.GetPixel(10, 20));
		}

		[Fact]
		public void WavesShiftRowsBySine()
		{
			// One vertical wave of 5 px: row 0 stays, row 10 (a quarter wave) shifts by 5.
			Bitmap result = FilterRun.Apply("Waves", new WavesParameters(0, 0, false, 1, 5, false, Black), FilterRun.Sample);
			Assert.Equal(FilterRun.Sample(10, 0), result.GetPixel(10, 0));
			Assert.Equal(FilterRun.Sample(15, 10), result.GetPixel(10, 10));
			Assert.Equal(Black, result.GetPixel(37, 10));
		}

		[Fact]
		public void PixelateFillsEachCellWithItsAverage()
		{
			Bitmap result = FilterRun.Apply("Pixelate", new PixelateParameters(8), FilterRun.Sample);
			for (int x = 0; x < 40; x++)
				for (int y = 0; y < 40; y++)
				{
					int r = 0, g = 0, b = 0;
					for (int cx = x / 8 * 8; cx < x / 8 * 8 + 8; cx++)
						for (int cy = y / 8 * 8; cy < y / 8 * 8 + 8; cy++)
						{
							Color c = FilterRun.Sample(cx, cy);
							r += c.R;
							g += c.G;
							b += c.B;
						}
					Assert.Equal(Color.FromArgb(255, r / 64, g / 64, b / 64), result.GetPixel(x, y));
				}
		}

		[Fact]
		public void ScatterMovesPixelsButKeepsTheirColours()
		{
			Bitmap result = FilterRun.Apply("Scatter", new ScatterParameters(4), FilterRun.Sample);
			List<int> before = new List<int>(), after = new List<int>();
			int moved = 0;
			for (int x = 0; x < 40; x++)
				for (int y = 0; y < 40; y++)
				{
					before.Add(FilterRun.Sample(x, y).ToArgb());
					after.Add(result.GetPixel(x, y).ToArgb());
					if (result.GetPixel(x, y) != FilterRun.Sample(x, y))
						moved++;
				}
			before.Sort();
			after.Sort();
			Assert.Equal(before, after);
			Assert.True(moved > 800);
		}

		[Fact]
		public void GrainyShiftsAllChannelsOfAPixelByOneRandomOffset()
		{
			Bitmap result = FilterRun.Apply("Grainy", new GrainyParameters(64, false), (x, y) => Color.FromArgb(255, 128, 100, 160));
			int changed = 0;
			for (int x = 0; x < 40; x++)
				for (int y = 0; y < 40; y++)
				{
					Color c = result.GetPixel(x, y);
					int d = c.R - 128;
					Assert.True(d >= -32 && d < 32);
					Assert.Equal(100 + d, c.G);
					Assert.Equal(160 + d, c.B);
					if (d != 0)
						changed++;
				}
			Assert.True(changed > 800);
		}
	}
}
