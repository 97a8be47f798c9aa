/*
 * Edits the thickness of the colorful relief artwork with one track bar. Each change updates a
 * label and raises the settings-changed event, and the Parameters getter wraps the current value
 * for GenerateArtworkSteps. LoadState and SaveState store that value as a string under the key
 * "thickness".
 */
using System;

using Dranefen.PluginsInterface;

using Dranefen.General;
using Dranefen.General.Controls;

namespace Dranefen.Plugins.Artwork
{
    public partial class ColorfulReliefSettings : PluginSettingsEditor
    {
        public ColorfulReliefSettings()
        {
            InitializeComponent();
        }

        public override PluginParameters Parameters
        {
            get
            {                
                // The track bar range of 1..25 always fits in a byte, so the cast never wraps.
                return new ColorfulReliefParameters( (byte) thickness.Value );
            }
        }

        #region IPluginConfigurationDialog Members

        public override bool CanResetSettings
        {
            get { return true; }
        }

        public override void ResetSettings()
        {
            // 3 is also the designer's starting value and LoadState's fallback.
            thickness.Value = 3;
        }
        #endregion

        private void thickness_ValueChanged( object sender, EventArgs e )
        {
            view.Text = string.Format( "{0}", thickness.Value );

            this.InitiateSettingChangedEvent();
        }

        #region IPluginConfigurationDialog Members

        public override void LoadState( Dranefen.General.Controls.DialogState state )
        {
            // int.Parse throws if the stored text is not a whole number.
            this.thickness.Value = int.Parse( state.GetControlState( "thickness", "3" ) );
        }

        public override Dranefen.General.Controls.DialogState SaveState()
        {
            DialogState res = new DialogState();

            res.AddControlState( "thickness", thickness.Value.ToString() );

            return res;
        }

        #endregion
    }
}
