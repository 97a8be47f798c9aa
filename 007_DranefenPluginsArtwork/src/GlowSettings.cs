/*
 * Turns two sliders into glow parameters for a plugin settings panel. Whenever a slider moves, it
 * refreshes that slider's percentage label and raises the settings-changed notification. It saves
 * and restores both slider positions by control name.
 */
using System;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.General.Controls;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Artwork
{
    public partial class GlowSettings : PluginSettingsEditor
    {
        public GlowSettings()
        {
            InitializeComponent();
        }

        public override PluginParameters Parameters
        {
            get
            {
                // The first slider (1 to 100) is scaled by 2.55 and truncated to a byte; for
                // example, 50 gives 127.5, which is stored as 127. The second slider's value is
                // passed through unchanged.
                byte depthFactor = (byte)(this.radiusTrackBar.Value*2.55f);
                byte radius = (byte)this.intensityTrackBar.Value;
                return new GlowParameters(depthFactor, radius);
            }
        }

        public override bool CanResetSettings
        {
            get
            {
                return true;
            }
        }

        public override void ResetSettings()
        {
            // Restores the same starting positions the designer sets, 50 and 3.
            this.radiusTrackBar.Value = 50;
            this.intensityTrackBar.Value = 3;
        }

        private void OnRadiusChanged(object sender, EventArgs e)
        {
            this.radiusLabel2.Text = String.Format("{0}%", this.radiusTrackBar.Value);

            this.InitiateSettingChangedEvent();
        }

        private void OnIntensityChanged(object sender, EventArgs e)
        {
            this.intensityLabel2.Text = String.Format("{0}%", this.intensityTrackBar.Value);

            this.InitiateSettingChangedEvent();
        }

        public override void LoadState(DialogState state)
        {
            // SaveState stores each value as a decimal string, so each one is parsed back with
            // Int32.Parse.
            this.radiusTrackBar.Value = Int32.Parse(state.GetControlState(this.radiusTrackBar.Name, this.radiusTrackBar.Text));
            this.intensityTrackBar.Value = Int32.Parse(state.GetControlState(this.intensityTrackBar.Name, this.intensityTrackBar.Text));
        }

        public override DialogState SaveState()
        {
            DialogState state = new DialogState();

            state.AddControlState(this.radiusTrackBar.Name, this.radiusTrackBar.Value.ToString());
            state.AddControlState(this.intensityTrackBar.Name, this.intensityTrackBar.Value.ToString());

            return state;
        }
    }
}
