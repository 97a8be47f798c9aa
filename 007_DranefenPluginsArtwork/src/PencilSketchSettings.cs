/*
 * Settings panel with a three-position detail slider. It maps each position to a pencil-sketch
 * detail level, shows a word for the position and raises the settings-changed notification on
 * every change. Only the slider position is saved and restored.
 */
using System;
using Dranefen.General;
using Dranefen.General.Controls;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Artwork
{
    public partial class PencilSketchSettings : PluginSettingsEditor
    {
        public PencilSketchSettings()
        {
            InitializeComponent();
        }

        public override PluginParameters Parameters
        {
            get
            {
                byte detailLevel = 0;

                // Positions run opposite to detail: 1 gives 4, 2 gives 2 and 3 gives 0. A value
                // outside 1 to 3 leaves the initial 0.
                switch (this.detailLevelSlider.Value)
                {
                    case 1:
                        detailLevel = 4;
                        break;
                    case 2:
                        detailLevel = 2;
                        break;
                    case 3:
                        detailLevel = 0;
                        break;
                }

                return new PencilSketchParameters(detailLevel);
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
            this.detailLevelSlider.Value = 2;
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            string text;

            // The label words follow the same order: 1 is Strong, 2 is Faint, and anything else is
            // Light.
            if (this.detailLevelSlider.Value == 1)
                text = "Strong";
            else if (this.detailLevelSlider.Value == 2)
                text = "Faint";
            else
                text = "Light";

            this.detailLevelSliderLabel2.Text = text;

            this.InitiateSettingChangedEvent();
        }

        public override void LoadState(DialogState state)
        {
            this.detailLevelSlider.Value = Int32.Parse(state.GetControlState(this.detailLevelSlider.Name, this.detailLevelSlider.Text));
        }

        public override DialogState SaveState()
        {
            DialogState state = new DialogState();

            // The raw slider position is stored, not the mapped detail level, so LoadState can
            // parse it straight back.
            state.AddControlState(this.detailLevelSlider.Name, this.detailLevelSlider.Value.ToString());

            return state;
        }
    }
}
