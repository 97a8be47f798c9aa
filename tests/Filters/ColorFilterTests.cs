using System;
using System.Drawing;
using System.Drawing.Imaging;
using Dranefen.Plugins.Filtering;
using Dranefen.PluginServices;
using Dranefen.PluginServices.Filtering;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// Finds a filter by its key through PluginsManager (the 008 assembly in the plug-in folder) and
	/// runs it with FilterProcessor, on several threads, over the whole of a test image.
	/// </summary>
	internal static class FilterRun
	{
		public static FilteringPluginBase Plugin(string key)
		{
			BasePluginController controller = (BasePluginController)PluginsManager.FilteringPlugins[key];
			Assert.NotNull(controller);
			return (FilteringPluginBase)controller.BaseInstance;
		}

		public static Bitmap Image(Func<int, int, Color> color, int size = 40)
		{
			Bitmap bitmap = new Bitmap(size, size, PixelFormat.Format32bppArgb);
			for (int x = 0; x < size; x++)
				for (int y = 0; y < size; y++)
					bitmap.SetPixel(x, y, color(x, y));
			return bitmap;
		}

		/// <summary>Every pixel of the sample differs from the others.</summary>
		public static Color Sample(int x, int y)
		{
			return Color.FromArgb(255, 20 + x * 5, 20 + y * 5, 200 - x - y);
		}

		public static Bitmap Apply(string key, PluginParameters parameters, Bitmap image)
		{
			FilterProcessor processor = new FilterProcessor(image);
			processor.EnableMultiThreadingOnWait = true;
			processor.Apply(Plugin(key), parameters, new Rectangle[] { new Rectangle(0, 0, image.Width, image.Height) }, true);
			return image;
		}

		public static Bitmap Apply(string key, PluginParameters parameters, Func<int, int, Color> color, int size = 40)
		{
			return Apply(key, parameters, Image(color, size));
		}

		/// <summary>Asserts that every pixel of the result is what expected gives for the source pixel.</summary>
		public static void AssertEach(Bitmap result, Func<int, int, Color> source, Func<Color, Color> expected, int tolerance = 0)
		{
			for (int x = 0; x < result.Width; x++)
				for (int y = 0; y < result.Height; y++)
					AssertColor(expected(source(x, y)), result.GetPixel(x, y), tolerance);
		}

		public static void AssertColor(Color expected, Color actual, int tolerance = 0)
		{
			if (Math.Abs(expected.A - actual.A) > tolerance || Math.Abs(expected.R - actual.R) > tolerance
				|| Math.Abs(expected.G - actual.G) > tolerance || Math.Abs(expected.B - actual.B) > tolerance)
				Assert.Equal(expected, actual);
		}

		public static int Clamp(double value)
		{
			return (int)Math.Min(Math.Max(value, 0), 255);
		}
	}

	/// <summary>
	/// The per-pixel colour filters.
	/// </summary>
	public class ColorFilterTests
	{
		static readonly Color Red = Color.FromArgb(255, 255, 0, 0);
		static readonly Color Grey = Color.FromArgb(255, 128, 128, 128);

		static Color RedOrGrey(int x, int y)
		{
			return x < 20 ? Red : Grey;
		}

		[Fact]
		public void InvertGivesTheComplementOfEachChannel()
		{
			Bitmap result = FilterRun.Apply("Invert", null, FilterRun.Sample);
			FilterRun.AssertEach(result, FilterRun.Sample, c => Color.FromArgb(255, 255 - c.R, 255 - c.G, 255 - c.B));
		}

		[Fact]
		public void GrayscaleGivesEqualChannelsOfTheLuma()
		{
			Bitmap result = FilterRun.Apply("Grayscale", null, FilterRun.Sample);
			FilterRun.AssertEach(result, FilterRun.Sample, c =>
			{
				int luma = (int)(0.299 * c.R + 0.587 * c.G + 0.114 * c.B);
				return Color.FromArgb(255, luma, luma, luma);
			});
		}

		[Fact]
		public void BrightnessAddsTheOffsetAndClamps()
		{
			Bitmap result = FilterRun.Apply("Brightness", new BrightnessParameters(64), FilterRun.Sample);
			FilterRun.AssertEach(result, FilterRun.Sample, c => Color.FromArgb(255, Math.Min(c.R + 64, 255), Math.Min(c.G + 64, 255), Math.Min(c.B + 64, 255)));
		}

		[Fact]
		public void ContrastMovesChannelsAwayFromMiddleGrey()
		{
			Bitmap result = FilterRun.Apply("Contrast", new ContrastParameters(2f), FilterRun.Sample);
			Func<int, int> f = v => FilterRun.Clamp(((v / 255.0 - 0.5) * 2 + 0.5) * 255);
			FilterRun.AssertEach(result, FilterRun.Sample, c => Color.FromArgb(255, f(c.R), f(c.G), f(c.B)), 1);
		}

		[Fact]
		public void SepiaMixesTheChannelsIntoAWarmTone()
		{
			Bitmap result = FilterRun.Apply("Sepia", null, FilterRun.Sample);
			FilterRun.AssertEach(result, FilterRun.Sample, c => Color.FromArgb(255,
				FilterRun.Clamp(0.393 * c.R + 0.769 * c.G + 0.189 * c.B),
				FilterRun.Clamp(0.349 * c.R + 0.686 * c.G + 0.168 * c.B),
				FilterRun.Clamp(0.272 * c.R + 0.534 * c.G + 0.131 * c.B)), 1);
		}

		[Fact]
		public void AdjustHSVTurnsTheHueAndScalesTheBrightness()
		{
			// Hue +180 turns red into cyan, brightness -50% halves it; grey has no hue to turn.
			Bitmap result = FilterRun.Apply("AdjustHSV", new AdjustHSVParameters(180f, 0f, -0.5f), RedOrGrey);
			FilterRun.AssertEach(result, RedOrGrey, c => c == Red ? Color.FromArgb(255, 0, 128, 128) : Color.FromArgb(255, 64, 64, 64), 1);
		}

		[Fact]
		public void ColorizeSetsTheHueAndKeepsWhatIsMinusOne()
		{
			// Hue 120 (green) with saturation and value kept: grey stays grey.
			Bitmap result = FilterRun.Apply("Colorize", new ColorizeParameters(120f, -1f, -1f), RedOrGrey);
			FilterRun.AssertEach(result, RedOrGrey, c => c == Red ? Color.FromArgb(255, 0, 255, 0) : Grey);
		}

		[Fact]
		public void RedEyeReplacesRedOnlyWhereItStandsOut()
		{
			Color eye = Color.FromArgb(255, 200, 61, 40);
			Color skin = Color.FromArgb(255, 150, 120, 100);
			Func<int, int, Color> image = (x, y) => x < 20 ? eye : skin;
			Bitmap result = FilterRun.Apply("RedEye", new RedEyeParameters(63.75f, 1f), image);
			FilterRun.AssertEach(result, image, c => c == eye ? Color.FromArgb(255, 50, 61, 40) : skin);

			// A factor above 1 brightens green and blue up to 255, not past it.
			Func<int, int, Color> bright = (x, y) => Color.FromArgb(255, 255, 200, 40);
			result = FilterRun.Apply("RedEye", new RedEyeParameters(40f, 1.5f), bright);
			FilterRun.AssertEach(result, bright, c => Color.FromArgb(255, 180, 255, 60));
		}

		[Fact]
		public void GammaCorrectsEachChannelWithItsOwnValue()
		{
			// Arguments are blue, green, red: red gets gamma 2 (64 -> 128), blue 0.5 (128 -> 64).
			Func<int, int, Color> image = (x, y) => Color.FromArgb(255, 64, 100, 128);
			Bitmap result = FilterRun.Apply("Gamma", new GammaParameters(0.5f, 1f, 2f), image);
			FilterRun.AssertEach(result, image, c => Color.FromArgb(255, 128, 100, 64));
		}

		[Fact]
		public unsafe void CustomRenderHandsEachPixelToTheRenderer()
		{
			CustomRendererHandler renderer = (pixel, values) => pixel[2] = (byte)values[0];
			Bitmap result = FilterRun.Apply("CustomRender", new CustomRenderParameters(renderer, new float[] { 7f }), FilterRun.Sample);
			FilterRun.AssertEach(result, FilterRun.Sample, c => Color.FromArgb(255, 7, c.G, c.B));
		}

		[Fact]
		public void FillWritesTheColourWithItsAlpha()
		{
			Color fill = Color.FromArgb(128, 10, 20, 30);
			Bitmap result = FilterRun.Apply("Fill", new FillColorParameters(fill, true), FilterRun.Sample);
			FilterRun.AssertEach(result, FilterRun.Sample, c => fill);
		}

		[Fact]
		public void MaskDarkensWhereTheMaskIsBright()
		{
			// Without a back colour the pixel is scaled by 1 - mask intensity.
			Bitmap mask = FilterRun.Image((x, y) => y < 20 ? Color.White : Color.Black);
			Bitmap result = FilterRun.Apply("Mask", new MaskParameters(mask, Color.Empty), FilterRun.Sample);
			for (int x = 0; x < 40; x++)
				for (int y = 0; y < 40; y++)
					FilterRun.AssertColor(y < 20 ? Color.FromArgb(255, 0, 0, 0) : FilterRun.Sample(x, y), result.GetPixel(x, y));
		}
	}
}
