/*
 * Settings panel for the oil paint filter. Two sliders set a radius of 1 to 50 and an intensity of
 * 5 to 100 percent, and each slider change raises the settings-changed event. Parameters converts
 * the current slider values into an OilPaintParameters object.
 */
using System;
using System.Windows.Forms;
using Dranefen.General.Controls;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	public sealed partial class OilPaintSettings : PluginSettingsEditor
	{
		public OilPaintSettings()
		{
			InitializeComponent();
		}

		public override bool CanResetSettings
		{
			get { return true; }
		}

		public override void ResetSettings()
		{
			// These are the same defaults the designer sets and LoadState falls back to.
			radiusTrackBar.Value = 8;
			intensityTrackBar.Value = 20;
		}

		public override PluginParameters Parameters
		{
			get
			{
				// The intensity percent is scaled onto 0–255 and truncated: 20 gives 0.2 × 255 =
				// 51, 5 gives 12.75, stored as 12, and 100 gives 255.
				return new OilPaintParameters(radiusTrackBar.Value, (byte)((intensityTrackBar.Value / 100f) * 255f));
			}
		}

		private void RadiusChanged(object sender, EventArgs e)
		{
			intensityLabel.Text = string.Format("{0} px", radiusTrackBar.Value);

			InitiateSettingChangedEvent();
		}

		private void IntensityChanged(object sender, EventArgs e)
		{
			radiusLabel.Text = string.Format("{0} px", intensityTrackBar.Value);

			InitiateSettingChangedEvent();
		}

		public override void LoadState(DialogState state)
		{
			// The keys must match the ones SaveState writes; if a key is missing, the default
			// string is parsed instead.
			radiusTrackBar.Value = int.Parse(state.GetControlState("radiusTrackBar", "8"));
			intensityTrackBar.Value = int.Parse(state.GetControlState("intensityTrackBar", "20"));
		}

		public override DialogState SaveState()
		{
			DialogState state = new DialogState();
			state.AddControlState("radiusTrackBar", radiusTrackBar.Value.ToString());
			state.AddControlState("intensityTrackBar", intensityTrackBar.Value.ToString());
			return state;
		}
	}
}
