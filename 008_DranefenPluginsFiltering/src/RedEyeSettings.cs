/*
 * Turns two track bars into red-eye parameters: reading Parameters converts the current threshold
 * and modifier slider positions, each slider's change handler refreshes its value label and raises
 * the settings-changed notification, and SaveState and LoadState round-trip both positions as
 * decimal text under matching keys.
 */
namespace Dranefen.Plugins.Filtering
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using General.Controls;
    using GUI;
    using PluginsInterface;

    [ToolboxItem(false)]
    public sealed partial class RedEyeSettings : PluginSettingsEditor
    {
        public RedEyeSettings()
        {
            InitializeComponent();
        }

        public override bool CanResetSettings
        {
            get { return true; }
        }

        public override void ResetSettings()
        {
            thresholdTrackBar.Value = 75;
            sitaminTrackBar.Value = 100;
        }

        public override PluginParameters Parameters
        {
            get
            {
                // The threshold is inverted and scaled to 0–255, so the slider's 20–100 range maps
                // to 204 down to 0, and the default 75 gives (1 - 0.75) * 255 = 63.75.
                float threshNormalized = 1f;
                threshNormalized -= thresholdTrackBar.Value / 100f;

                float threshValue = threshNormalized * 255f;
                // The 50–150 slider range becomes a multiplier of 0.5 to 1.5, and the default 100
                // gives 1.0.
                float modifier = sitaminTrackBar.Value / 100f;

                return new RedEyeParameters(threshValue, modifier);
            }
        }

        private void thresholdTrackBar_ValueChanged(object sender, EventArgs e)
        {
            thresholdValueTextBox.Text = string.Format(ap.cv(173319572), thresholdTrackBar.Value.ToString());
            base.InitiateSettingChangedEvent();
        }

        private void sitaminTrackBar_ValueChanged(object sender, EventArgs e)
        {
            sitaminValueTextBox.Text = string.Format(ap.cv(173319572), sitaminTrackBar.Value.ToString());
            base.InitiateSettingChangedEvent();
        }

        public override void LoadState(DialogState state)
        {
            // int.Parse throws on stored text that is not a whole number.
            thresholdTrackBar.Value = int.Parse(state.GetControlState(ap.cv(173325551), ap.cv(173325506)));
            sitaminTrackBar.Value = int.Parse(state.GetControlState(ap.cv(173325449), ap.cv(173318785)));
        }

        public override DialogState SaveState()
        {
            DialogState state = new DialogState();
            state.AddControlState(ap.cv(173325551), thresholdTrackBar.Value.ToString());
            state.AddControlState(ap.cv(173325449), sitaminTrackBar.Value.ToString());
            return state;
        }
    }
}
