/*
 * Settings panel for the relief artwork, with a thickness bar (1–25) and a depth bar (1–8). Each
 * bar change rewrites the matching value label and raises the settings-changed notification.
 * Parameters builds a new ReliefParameters from the live bar positions on every read. SaveState
 * and LoadState round-trip both positions as strings, keyed by each bar's Name.
 */
using System;
using System.Windows.Forms;

using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Artwork
{
    //-----------------------------------------------------------------------------------
    // UI for the Relief Artwork
    //-----------------------------------------------------------------------------------
    public partial class ReliefSettings : PluginSettingsEditor
    {
        public ReliefSettings()
        {
            InitializeComponent();
        }

        public override PluginParameters Parameters
        {
            get 
            {
                // The bar maxima of 25 and 8 fit in a byte, so the casts never truncate.
                byte thickness = (byte)thicknessTrackBar.Value;
                return new ReliefParameters(thickness, (byte)depthTrackBar.Value);
            }
        }

        public override bool CanResetSettings
        {
            get { return true; }
        }

        public override void ResetSettings()
        {
            // Reset values are thickness 3 and depth 1, while the designer's initial depth is 2.
            thicknessTrackBar.Value = 3;
            depthTrackBar.Value = 1;
        }

        private void OnThicknessValueChanged(object sender, EventArgs e)
        {
            // The label shows the bare number with no unit, unlike the percent display in
            // ReliefPaintingSettings.
            thicknessLabel.Text = String.Format("{0}", thicknessTrackBar.Value);
            InitiateSettingChangedEvent();
        }

        private void OnDepthValueChanged(object sender, EventArgs e)
        {
            depthTextLabel.Text = String.Format("{0}", depthTrackBar.Value);
            InitiateSettingChangedEvent();
        }

        public override void LoadState(DialogState state)
        {
            thicknessTrackBar.Value = Int32.Parse(state.GetControlState(thicknessTrackBar.Name, thicknessTrackBar.Text));
            // The depth entry is looked up under the same Name that SaveState writes it with, and
            // the stored text must parse as an integer.
            depthTrackBar.Value = Int32.Parse(state.GetControlState(depthTrackBar.Name, "ColorDepthSettings"));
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
