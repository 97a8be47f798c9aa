using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.Plugins.Artwork;
using Dranefen.PluginServices;
using Dranefen.PluginServices.Artwork;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// The artwork effects of the plug-in folder, played as the editor panel plays them: the
	/// parameters of a freshly opened settings editor, ArtworkProcessor on its worker thread, the
	/// steps run by the real filters.
	/// </summary>
	public class ArtworkEffectsTests
	{
		const int Size = 32;

		/// <summary>A colour gradient with a flat bright square at 10..21.</summary>
		static Color Picture(int x, int y)
		{
			bool square = x >= 10 && x < 22 && y >= 10 && y < 22;
			return square ? Color.FromArgb(255, 230, 200, 60) : Color.FromArgb(255, 40 + x * 3, 90, 160 - y * 2);
		}

		static ArtworkPluginBase Effect(string key)
		{
			BasePluginController controller = (BasePluginController)PluginsManager.ArtworkPlugins[key];
			Assert.NotNull(controller);
			return (ArtworkPluginBase)controller.BaseInstance;
		}

		static Bitmap Image()
		{
			Bitmap bitmap = new Bitmap(Size, Size, PixelFormat.Format32bppArgb);
			for (int x = 0; x < Size; x++)
				for (int y = 0; y < Size; y++)
					bitmap.SetPixel(x, y, Picture(x, y));
			return bitmap;
		}

		static Bitmap Play(string key)
		{
			ArtworkPluginBase effect = Effect(key);
			Bitmap bitmap = Image();
			ArtworkProcessor processor = new ArtworkProcessor(bitmap);
			ManualResetEvent done = new ManualResetEvent(false);
			bool finished = false;
			processor.ArtworkFinished += delegate { finished = true; done.Set(); };
			processor.ArtworkAborted += delegate { done.Set(); };
			processor.Apply(effect, effect.CreateSettingsDialog().Parameters, new Rectangle[] { new Rectangle(0, 0, Size, Size) }, 1);
			Assert.True(done.WaitOne(30000));
			Assert.True(finished);
			bool differs = false;
			for (int x = 0; x < Size; x++)
				for (int y = 0; y < Size; y++)
					differs |= bitmap.GetPixel(x, y) != Picture(x, y);
			Assert.True(differs);
			return bitmap;
		}

		static int Intensity(Color c)
		{
			return c.R + c.G + c.B;
		}

		[Fact]
		public void ArtisticInvertScreensTheNegativeOverTheImage()
		{
			Bitmap result = Play("ArtisticInvert");
			Func<int, int> screen = c => 255 - c * (255 - c) / 255;
			FilterRun.AssertEach(result, Picture, c => Color.FromArgb(255, screen(c.R), screen(c.G), screen(c.B)), 1);
		}

		// Oil paint or median, sharpen and emboss, then auto brightness stretches the result.
		[Theory]
		[InlineData("BoldPainting")]
		[InlineData("ReliefPainting")]
		[InlineData("ReliefPainting2")]
		public void PaintingsEndStretchedToTheFullRange(string key)
		{
			Bitmap result = Play(key);
			int min = 255, max = 0;
			for (int x = 0; x < Size; x++)
				for (int y = 0; y < Size; y++)
				{
					Color c = result.GetPixel(x, y);
					min = Math.Min(min, Math.Min(c.R, Math.Min(c.G, c.B)));
					max = Math.Max(max, Math.Max(c.R, Math.Max(c.G, c.B)));
				}
			Assert.True(min <= 2 && max >= 253, min + ".." + max);
		}

		[Fact]
		public void ReliefSubtractsTheEmbossedEdges()
		{
			Bitmap result = Play("Relief");
			for (int x = 0; x < Size; x++)
				for (int y = 0; y < Size; y++)
				{
					Color c = result.GetPixel(x, y), o = Picture(x, y);
					Assert.True(c.R <= o.R && c.G <= o.G && c.B <= o.B);
				}
			Assert.Equal(Picture(16, 16), result.GetPixel(16, 16));
			Assert.True(Intensity(result.GetPixel(10, 10)) < Intensity(Picture(10, 10)) - 60);
		}

		[Fact]
		public void TilesPaintsOneColourPerTile()
		{
			Bitmap result = Play("Tiles");
			// The editor's 10 px tiles; the emboss of the even gradient takes the same off each pixel.
			for (int x = 2; x < 9; x++)
				for (int y = 2; y < 9; y++)
					Assert.Equal(result.GetPixel(2, 2), result.GetPixel(x, y));
			Assert.NotEqual(result.GetPixel(2, 2), result.GetPixel(12, 2));
		}

		[Fact]
		public void PencilSketchDrawsDarkGreyEdgesOnWhite()
		{
			Bitmap result = Play("PencilSketch");
			int darkest = 255;
			for (int x = 0; x < Size; x++)
				for (int y = 0; y < Size; y++)
				{
					Color c = result.GetPixel(x, y);
					Assert.True(c.R == c.G && c.G == c.B);
					darkest = Math.Min(darkest, c.R);
				}
			Assert.Equal(Color.FromArgb(255, 255, 255, 255), result.GetPixel(5, 5));
			Assert.True(darkest < 64);
		}

		// The Sobel edges, oil painted, multiplied by the inverse intensity of the contrasted original.
		[Fact]
		public void ColorDrawingKeepsEdgesWhereTheOriginalIsDark()
		{
			Bitmap result = Play("ColorDrawing");
			for (int x = 0; x < Size; x++)
				for (int y = 0; y < Size; y++)
					Assert.True(Intensity(result.GetPixel(x, y)) < Intensity(Picture(x, y)));
			Assert.Equal(Color.FromArgb(255, 0, 0, 0), result.GetPixel(16, 16));
		}

		// These build their steps from the editor's parameters, but a step names a filter that the
		// first commit blanked (CopperRelief, DreamGlow, SunnyGlow, X-Ray) or that no part has
		// (ColorfulRelief's "Artwork::ColorfulRelief::*" helpers); the run stops there and, as the
		// editor's thumbnails need, leaves the image as it was.
		[Theory]
		[InlineData("ColorfulRelief")]
		[InlineData("CopperRelief")]
		[InlineData("DreamGlow")]
		[InlineData("SunnyGlow")]
		[InlineData("X-Ray")]
		public void EffectsWithAnUnknownStepKeyStopAtItLeavingTheImage(string key)
		{
			ArtworkPluginBase effect = Effect(key);
			Bitmap bitmap = Image();
			ArtworkProcessor.Apply(bitmap, effect, effect.CreateSettingsDialog().Parameters, new Rectangle(0, 0, Size, Size), 1f);
			for (int x = 0; x < Size; x++)
				for (int y = 0; y < Size; y++)
					Assert.Equal(Picture(x, y), bitmap.GetPixel(x, y));
		}

		[Theory]
		[InlineData("ArtisticInvert", null, true)]
		[InlineData("BoldPainting", "BoldPaintingParameters", true)]
		[InlineData("ColorDrawing", "ColorDrawingParameters", true)]
		[InlineData("ColorfulRelief", "ColorfulReliefParameters", true)]
		// Its state is kept under a blanked control name, which the stored state drops.
		[InlineData("CopperRelief", "CopperReliefParameters", false)]
		[InlineData("DreamGlow", "GlowParameters", true)]
		[InlineData("SunnyGlow", "GlowParameters", true)]
		[InlineData("PencilSketch", "PencilSketchParameters", true)]
		[InlineData("Relief", "ReliefParameters", true)]
		[InlineData("ReliefPainting", "ReliefPaintingParameters", true)]
		[InlineData("ReliefPainting2", "ReliefPainting2Parameters", true)]
		[InlineData("Tiles", "TilesParameters", true)]
		[InlineData("X-Ray", null, true)]
		public void EditorGivesItsParametersAndRestoresItsState(string key, string parametersType, bool keepsState)
		{
			ArtworkPluginBase effect = Effect(key);
			Assert.Same(PluginsManager.ArtworkPlugins[key], PluginsManager.ArtworkPlugins[effect.GetType().GUID]);
			Assert.IsAssignableFrom<StateEnabledPluginConfiguration>(effect.Configuration);
			PluginSettingsEditor editor = effect.CreateSettingsDialog();
			Assert.NotEmpty(editor.Controls);
			PluginParameters parameters = editor.Parameters;
			Assert.Equal(parametersType, parameters == null ? null : parameters.GetType().Name);
			if (!keepsState)
				return;

			// Every slider moved on one step, stored as the configuration stores it, restored into a
			// new editor.
			Nudge(editor);
			DialogState state = DialogState.FromStateString(DialogState.ToStateString(editor.SaveState()));
			PluginSettingsEditor restored = effect.CreateSettingsDialog();
			if (state != null)
				restored.LoadState(state);
			string[] saved = DialogState.ToStateString(editor.SaveState()), loaded = DialogState.ToStateString(restored.SaveState());
			Array.Sort(saved);
			Array.Sort(loaded);
			Assert.Equal(saved, loaded);
		}

		// Both keep their editor state in the configuration "static", so one reads the other's.
		[Fact]
		public void ColorDrawingOpensOnTheStateBoldPaintingLeftInTheirConfiguration()
		{
			DialogState state = DialogState.FromStateString(DialogState.ToStateString(Effect("BoldPainting").CreateSettingsDialog().SaveState()));
			PluginSettingsEditor editor = Effect("ColorDrawing").CreateSettingsDialog();
			editor.LoadState(state);
			ColorDrawingParameters parameters = (ColorDrawingParameters)editor.Parameters;
			Assert.Equal(2, parameters.DetailLevel);
		}

		// The radius slider runs 1 to 100 onto strengths 0 to 255; the opened editor's 50 gives 127.
		[Fact]
		public void GlowEditorMapsItsRadiusSliderOntoTheStrength()
		{
			Assert.Equal(127, ((GlowParameters)Effect("DreamGlow").CreateSettingsDialog().Parameters).Strength);
		}

		static void Nudge(Control control)
		{
			foreach (Control c in control.Controls)
			{
				TrackBarBase bar = c as TrackBarBase;
				if (bar != null && bar.Value < bar.Maximum)
					bar.Value++;
				Nudge(c);
			}
		}
	}
}
