/*
 * Edits one Gaussian blur size, in pixels, on a track bar limited to 1–100 with a default of 3.
 * Each value change refreshes the label and raises the settings-changed event. Parameters wraps
 * the current value, and the value is saved and restored under the "sizeTrackBar" key.
 */
using System;
using System.ComponentModel;

using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	[ToolboxItem (false)]
	public sealed partial class GaussianBlurSettings : PluginSettingsEditor
	{
		public GaussianBlurSettings()
		{
			InitializeComponent();
		}

		public override bool CanResetSettings
		{
			get
			{
				return true;
			}
		}

		public override void ResetSettings ()
		{
			SizeTrackBar.Value = 3;
		}

		public override PluginParameters Parameters
		{
			get
			{
				return new GaussianBlurParameters(SizeTrackBar.Value);
			}
		}

		private void SizeTrackBar_ValueChanged (object sender, EventArgs e)
		{
			SizeInfoLabel.Text = String.Format("{0} px", SizeTrackBar.Value.ToString());
			InitiateSettingChangedEvent();
		}

		public override void LoadState (DialogState state)
		{
			// A missing entry falls back to "3", but int.Parse throws if the stored text is not an
			// integer.
			SizeTrackBar.Value = int.Parse(state.GetControlState("sizeTrackBar", "3"));
		}

		public override DialogState SaveState ()
		{
			DialogState state = new DialogState();

			state.AddControlState("sizeTrackBar", SizeTrackBar.Value.ToString());

			return state;
		}
	}
}
