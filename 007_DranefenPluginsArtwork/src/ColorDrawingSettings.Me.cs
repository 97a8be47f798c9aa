/*
 * Edits the three settings of the color drawing artwork. InitializeComponent builds the three
 * track bars, and the Parameters getter packs their current positions into a
 * ColorDrawingParameters. Each track bar's ValueChanged handler refreshes a text label and raises
 * the settings-changed event. LoadState and SaveState carry the three positions as strings under
 * fixed keys, so the keys in both methods must stay identical.
 */
using System;

using Dranefen.PluginsInterface;
using Dranefen.Plugins.Filtering;
using Dranefen.General;
using Dranefen.General.Controls;
using Dranefen.PluginsInterface.Artwork;

namespace Dranefen.Plugins.Artwork
{
    public partial class ColorDrawingSettings : PluginSettingsEditor
    {
        public ColorDrawingSettings()
        {
            // Must run first, because it creates the track bars and labels that every other member
            // reads.
            InitializeComponent();
        }

        /// <summary>
        /// Builds a new parameters object from the current control positions on every read.
        /// </summary>
        public override PluginParameters Parameters
        {
            get
            {
                byte level1 = 0;
                // Reverses the speed scale: position 1 gives 4, 2 gives 2 and 3 gives 1. Any value
                // outside 1..3 leaves the level at 0.
                switch ( speedTrackBar.Value )
                {
                    case 1: level1 = 4; break;
                    case 2: level1 = 2; break;
                    case 3: level1 = 1; break;
                }

                // Scales edge widening from 1..100 into 1..10, and the byte cast truncates it. For
                // example, 10 gives 1 + 0.9 = 1.9, which becomes 1, while 100 gives 10. The color
                // booster value of 1..100 fits a byte unchanged.
                return new ColorDrawingParameters( level1, ( byte ) colorBooster.Value, ( byte ) ( 1 + edgeWideningTrackBar.Value / 100.0f * 9.0f ) );
            }
        }

        #region IPluginConfigurationDialog Members

        public override bool CanResetSettings
        {
            get { return true; }
        }

        public override void ResetSettings()
        {
            this.speedTrackBar.Value = 2;
            this.colorBooster.Value = 8;
            this.edgeWideningTrackBar.Value = 10;
        }
        #endregion

        private void speedTrackBar_ValueChanged( object sender, EventArgs e )
        {
            // Maps the three speed positions to the same words as the track bar's CustomValues.
            colorBoosterLabel.Text = ( speedTrackBar.Value == 1 ) ? "Fast" : ( ( speedTrackBar.Value == 2 ) ? "Medium" : "Slow" );

            InitiateSettingChangedEvent();
        }
        private void edgeWideningTrackBar_ValueChanged( object sender, EventArgs e )
        {
            // Shows the raw edge widening value followed by ":00", so 10 becomes "10:00".
            edgeWideningValueLabel.Text = string.Format( "{0}:00", edgeWideningTrackBar.Value );
            InitiateSettingChangedEvent();
        }

        private void colorBoosterTrackBar_ValueChanged( object sender, EventArgs e )
        {
            edgeWideningLabel.Text = string.Format( "{0}", colorBooster.Value );
            InitiateSettingChangedEvent();

        }
        #region IPluginConfigurationDialog Members


        /// <summary>
        /// Each key falls back to the second argument passed to GetControlState. int.Parse throws
        /// if a stored string is not a whole number.
        /// </summary>
        public override void LoadState( Dranefen.General.Controls.DialogState state )
        {
            this.speedTrackBar.Value = int.Parse( state.GetControlState( "speedTrackBar", "2" ) );
            this.edgeWideningTrackBar.Value = int.Parse( state.GetControlState( "ColorEnhacer_EdgeWideling", "10" ) );
            this.colorBooster.Value = int.Parse( state.GetControlState( "colorBooster", "10" ) );
            
        }

        /// <summary>
        /// Writes the same three keys that LoadState reads.
        /// </summary>
        public override Dranefen.General.Controls.DialogState SaveState()
        {
            DialogState res = new DialogState();

            res.AddControlState( "speedTrackBar", speedTrackBar.Value.ToString() );
            res.AddControlState( "ColorEnhacer_EdgeWideling", edgeWideningTrackBar.Value.ToString() );
            res.AddControlState( "colorBooster", colorBooster.Value.ToString() );

            return res;
        }

        #endregion
    }
}
