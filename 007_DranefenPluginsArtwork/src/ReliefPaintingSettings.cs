/*
 * Settings panel for relief painting, with a thickness bar (1–100) and a depth bar (1–25). Moving
 * either bar rewrites its value label and raises the settings-changed notification. Parameters
 * builds a new parameter object from the current bar positions on every read, and
 * SaveState/LoadState store both positions as decimal strings keyed by control name.
 */
using System;
using System.Windows.Forms;

using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Artwork
{
    public partial class ReliefPaintingSettings : PluginSettingsEditor
    {
        public ReliefPaintingSettings()
        {
            InitializeComponent();
        }

        public override bool CanResetSettings
        {
            get { return true; }
        }

        public override void ResetSettings()
        {
            // These reset values, thickness 8 and depth 3, match the initial values the designer
            // sets.
            thicknessTrackBar.Value = 8;
            depthTrackBar.Value = 3;
        }

        public override PluginParameters Parameters
        {
            get
            {
                // Both bar maxima are 100 or below, so the byte casts keep the value unchanged.
                byte thickness = (byte)thicknessTrackBar.Value;
                return new ReliefPaintingParameters(thickness, (byte)depthTrackBar.Value);
            }
        }

        private void OnDepthValueChanged(object sender, EventArgs e)
        {
            // The depth value is shown with a percent sign in the label named gpuSpeedupLabel.
            gpuSpeedupLabel.Text = String.Format("{0} %", depthTrackBar.Value);
            InitiateSettingChangedEvent();
        }

        private void OnThicknessValueChanged(object sender, EventArgs e)
        {
            lightIntensityLabel.Text = String.Format("{0}", thicknessTrackBar.Value);
            InitiateSettingChangedEvent();
        }

        public override void LoadState(DialogState state)
        {
            // Stored strings go through Int32.Parse, so they must be plain integers like the ones
            // SaveState writes; thickness is restored before depth.
            thicknessTrackBar.Value = Int32.Parse(state.GetControlState(thicknessTrackBar.Name, thicknessTrackBar.Text));
            depthTrackBar.Value = Int32.Parse(state.GetControlState(depthTrackBar.Name, depthTrackBar.Text));
        }

        public override DialogState SaveState()
        {
            DialogState result = new DialogState();
            result.AddControlState(thicknessTrackBar.Name, thicknessTrackBar.Value.ToString());
            result.AddControlState(depthTrackBar.Name, depthTrackBar.Value.ToString());
            return result;
        }
    }
}
