/*
 * Settings panel for the pixelate filter. One slider picks a cell size from 2 to 50 px, which is
 * saved and restored under the key "sliderCellSize", and Parameters builds borderless
 * PixelateParameters from it.
 */
using Dranefen.General.Controls;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	public sealed partial class PixelateSettings : PluginSettingsEditor
	{
		public PixelateSettings()
		{
			InitializeComponent();
		}

		public override bool CanResetSettings
		{
			get { return true; }
		}

		public override void ResetSettings()
		{
			// This matches both the designer's initial value and the LoadState fallback.
			sliderCellSize.Value = 10;
		}

		public override PluginParameters Parameters
		{
			get
			{
				return new PixelateParameters(sliderCellSize.Value);
			}
		}

		public override void LoadState(DialogState state)
		{
			sliderCellSize.Value = int.Parse(state.GetControlState("sliderCellSize", "10"));
		}

		public override DialogState SaveState()
		{
			DialogState state = new DialogState();
			state.AddControlState("sliderCellSize", sliderCellSize.Value.ToString());
			return state;
		}
	}
}
