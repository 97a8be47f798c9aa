using System;
using System.Collections.Generic;
using System.Drawing;
using Dranefen.Plugins.Filtering;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// The filters that first measure the image (histogram, mean colour) and then map its pixels.
	/// </summary>
	public class AdjustmentFilterTests
	{
		/// <summary>Grey levels from 60 at the left to 177 at the right.</summary>
		static Color GreyRamp(int x, int y)
		{
			int v = 60 + x * 3;
			return Color.FromArgb(255, v, v, v);
		}

		[Fact]
		public void AutoBrightnessStretchesTheIntensityRange()
		{
			Bitmap result = FilterRun.Apply("AutoBrightness", new AutoBrightnessParameters(0.025f), GreyRamp);
			Assert.True(result.GetPixel(0, 5).R <= 2);
			Assert.True(result.GetPixel(39, 5).R >= 250);
			Assert.True(Math.Abs(result.GetPixel(20, 5).R - 255 * (20 * 3) / 117) <= 3);
		}

		[Fact]
		public void AutoLevelsSpreadsTheHistogram()
		{
			Bitmap result = FilterRun.Apply("AutoLevels", new AutoLevelsParameters(255, 8), GreyRamp);
			Assert.True(result.GetPixel(0, 5).R < 40);
			Assert.True(result.GetPixel(39, 5).R > 200);
			for (int x = 1; x < 40; x++)
				Assert.True(result.GetPixel(x, 5).R >= result.GetPixel(x - 1, 5).R);
		}

		[Fact]
		public void AutoLevelsLeavesAnAllBlackImageBlack()
		{
			Bitmap result = FilterRun.Apply("AutoLevels", new AutoLevelsParameters(255, 8), (x, y) => Color.FromArgb(255, 0, 0, 0));
			FilterRun.AssertEach(result, (x, y) => Color.Empty, c => Color.FromArgb(255, 0, 0, 0));
		}

		[Fact]
		public void AutoColorShiftsTheMeanTowardTheLightSource()
		{
			// Mean 200,180,150 under white light: the gaps 55,75,105 less the smallest give +0,+20,+50.
			Bitmap result = FilterRun.Apply("AutoColor", new AutoColorParameters(SourceLights.Direct_Sunlight), (x, y) => Color.FromArgb(255, 200, 180, 150));
			FilterRun.AssertEach(result, (x, y) => Color.Empty, c => Color.FromArgb(255, 200, 200, 200));
		}

		[Fact]
		public void BlackAndWhiteSplitsGreyAroundTheMean()
		{
			Bitmap result = FilterRun.Apply("BlackAndWhite", new BlackAndWhiteParameters(-1, 0.5f), FilterRun.Sample);
			for (int x = 0; x < 40; x++)
				for (int y = 0; y < 40; y++)
				{
					Color c = result.GetPixel(x, y);
					Assert.True(c.R == c.G && c.G == c.B);
				}
			// Far below the mean intensity goes near black, far above near white.
			Assert.True(result.GetPixel(0, 0).R < 20);
			Assert.True(result.GetPixel(39, 39).R > 235);
		}

		[Fact]
		public void PosterizeLeavesAtMostTheLevelsOfEachChannel()
		{
			Bitmap result = FilterRun.Apply("Posterize", new PosterizeParameters(4, 3, 2), (x, y) => Color.FromArgb(255, x * 6, y * 6, (x + y) * 3));
			HashSet<int> reds = new HashSet<int>(), greens = new HashSet<int>(), blues = new HashSet<int>();
			for (int x = 0; x < 40; x++)
				for (int y = 0; y < 40; y++)
				{
					Color c = result.GetPixel(x, y);
					reds.Add(c.R);
					greens.Add(c.G);
					blues.Add(c.B);
				}
			// The order is blue, green, red.
			Assert.Equal(2, reds.Count);
			Assert.Equal(3, greens.Count);
			Assert.Equal(4, blues.Count);

			// Two flat colours leave most levels' regions empty: each colour keeps its own value.
			result = FilterRun.Apply("Posterize", new PosterizeParameters(8, 8, 8), (x, y) => x < 20 ? Color.FromArgb(255, 40, 40, 40) : Color.White);
			Assert.Equal(Color.FromArgb(255, 40, 40, 40), result.GetPixel(5, 5));
			Assert.Equal(Color.FromArgb(255, 255, 255, 255), result.GetPixel(35, 5));
		}
	}
}
