using System;
using System.Windows.Forms;
using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// Each filter's settings editor as the editor panel uses it: created by the filter, its
	/// parameters applied to an image, its state saved and restored into a new editor.
	/// </summary>
	public class SettingsEditorTests
	{
		[Theory]
		[InlineData("AdjustHSV", "AdjustHSVParameters")]
		[InlineData("AutoBrightness", "AutoBrightnessParameters")]
		[InlineData("AutoColor", "AutoColorParameters")]
		[InlineData("AutoLevels", "AutoLevelsParameters")]
		[InlineData("BlackAndWhite", "BlackAndWhiteParameters")]
		[InlineData("Blur", "BlurParameters")]
		[InlineData("Brightness", "BrightnessParameters")]
		[InlineData("Colorize", "ColorizeParameters")]
		[InlineData("Contrast", "ContrastParameters")]
		[InlineData("CustomConvolution", "MotionBlurParameters")]
		[InlineData("CustomRender", null)]
		[InlineData("Emboss", "EmbossParameters")]
		[InlineData("Fill", null)]
		[InlineData("FishEye", "FishEyeParameters")]
		[InlineData("Flip", "FlipParameters")]
		[InlineData("Gamma", "GammaParameters")]
		[InlineData("GaussianBlur", "GaussianBlurParameters")]
		[InlineData("Grainy", "GrainyParameters")]
		[InlineData("Grayscale", null)]
		[InlineData("Invert", null)]
		[InlineData("Mask", "MaskParameters")]
		[InlineData("Median", "MedianParameters")]
		[InlineData("MotionBlur", "MotionBlurParameters")]
		[InlineData("OilPaint", "OilPaintParameters")]
		[InlineData("Pixelate", "PixelateParameters")]
		[InlineData("Posterize", "PosterizeParameters")]
		[InlineData("RedEye", "RedEyeParameters")]
		[InlineData("RemoveNoise", null)]
		[InlineData("Rotate", "RotateParameters")]
		[InlineData("Scatter", "ScatterParameters")]
		[InlineData("Sepia", null)]
		[InlineData("Sharpen", "SharpenParameters")]
		[InlineData("Swirl", "SwirlParameters")]
		[InlineData("TentBlur", "TentBlurParameters")]
		[InlineData("Waves", "WavesParameters")]
		[InlineData("Zoom", "ZoomParameters")]
		public void EditorGivesItsParametersAndRestoresItsState(string key, string parametersType)
		{
			FilteringPluginBase filter = FilterRun.Plugin(key);
			PluginSettingsEditor editor = filter.CreateSettingsDialog();
			PluginParameters parameters = editor.Parameters;
			Assert.Equal(parametersType, parameters == null ? null : parameters.GetType().Name);
			if (filter.Browsable)
			{
				// The panel keeps the editor state in the filter's configuration and runs the
				// filter with the editor's parameters.
				Assert.IsAssignableFrom<StateEnabledPluginConfiguration>(filter.Configuration);
				FilterRun.Apply(key, parameters, FilterRun.Sample);
			}

			// A state other than the defaults: every slider, box, number and list moved on one step.
			Nudge(editor);
			DialogState state = editor.SaveState();
			PluginSettingsEditor restored = filter.CreateSettingsDialog();
			if (state != null)
				restored.LoadState(state);
			string[] saved = DialogState.ToStateString(state), loaded = DialogState.ToStateString(restored.SaveState());
			Array.Sort(saved);
			Array.Sort(loaded);
			Assert.Equal(saved, loaded);
		}

		// With Stick checked, the first move of a slider moves the others by the same step.
		[Fact]
		public void PosterizeStickMovesTheOtherSlidersByTheSameStep()
		{
			PluginSettingsEditor editor = FilterRun.Plugin("Posterize").CreateSettingsDialog();
			((Dranefen.GUI.CheckBox)editor.Controls.Find("checkStick", true)[0]).Checked = true;
			((TrackBarBase)editor.Controls.Find("trackR", true)[0]).Value = 10;
			Dranefen.Plugins.Filtering.PosterizeParameters parameters = (Dranefen.Plugins.Filtering.PosterizeParameters)editor.Parameters;
			Assert.Equal(new byte[] { 10, 10, 10 }, new[] { parameters.RedLevels, parameters.GreenLevels, parameters.BlueLevels });
		}

		static void Nudge(Control control)
		{
			foreach (Control c in control.Controls)
			{
				TrackBarBase bar = c as TrackBarBase;
				if (bar != null && bar.Value < bar.Maximum)
					bar.Value++;
				Dranefen.GUI.CheckBox box = c as Dranefen.GUI.CheckBox;
				if (box != null)
					box.Checked = !box.Checked;
				NumericUpDown number = c as NumericUpDown;
				if (number != null && number.Value < number.Maximum)
					number.Value++;
				ComboBox list = c as ComboBox;
				if (list != null && list.SelectedIndex + 1 < list.Items.Count)
					list.SelectedIndex++;
				Nudge(c);
			}
		}
	}
}
