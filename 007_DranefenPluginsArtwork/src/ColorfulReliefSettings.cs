/*
 * Designer half of the thickness editor. It creates a track bar limited to 1..25 with a starting
 * value of 3, a caption label and a value label, and wires the track bar to
 * thickness_ValueChanged.
 */
namespace Dranefen.Plugins.Artwork
{
    partial class ColorfulReliefSettings : Dranefen.PluginsInterface.PluginSettingsEditor
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the component container only when disposing is true.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent( )
        {
            this.view = new System.Windows.Forms.Label();
            this.thickness = new Dranefen.GUI.HorizontalTrackBar();
            this.thicknessLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.view.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.view.AutoSize = true;
            this.view.Location = new System.Drawing.Point( 268, 7 );
            this.view.Name = "view";
            this.view.Size = new System.Drawing.Size( 25, 13 );
            this.view.TabIndex = 2;
            this.view.Text = "Off";
            this.thickness.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.thickness.BaseColor = System.Drawing.Color.Empty;
            this.thickness.CustomValues = null;
            this.thickness.ImageList = null;
            this.thickness.LineRulerThickness = ( (byte)( 1 ) );
            this.thickness.Location = new System.Drawing.Point( 60, 3 );
            this.thickness.Maximum = 25;
            this.thickness.Minimum = 1;
            this.thickness.Name = "thickness";
            this.thickness.Pushed = false;
            this.thickness.RulersColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.thickness.RulersType = (Dranefen.GUI.TrackBarBase.RulerTypes)( ( Dranefen.GUI.TrackBarBase.RulerTypes.DownSide | Dranefen.GUI.TrackBarBase.RulerTypes.Custom ) );
            this.thickness.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.thickness.Size = new System.Drawing.Size( 206, 26 );
            this.thickness.TabIndex = 0;
            this.thickness.Text = "3";
            this.thickness.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.thickness.Value = 3;
            this.thickness.ValuesFormat = "{0}";
            this.thickness.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler( this.thickness_ValueChanged );
            this.thicknessLabel.AutoSize = true;
            this.thicknessLabel.Location = new System.Drawing.Point( 3, 7 );
            this.thicknessLabel.Name = "detailLabel";
            this.thicknessLabel.Size = new System.Drawing.Size( 57, 13 );
            this.thicknessLabel.TabIndex = 1;
            this.thicknessLabel.Text = "Thickness";
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.view );
            this.Controls.Add( this.thicknessLabel );
            this.Controls.Add( this.thickness );
            this.Font = new System.Drawing.Font( "MS Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 177 ) ) );
            this.Name = "ColorfulReliefSettings";
            this.Size = new System.Drawing.Size( 300, 31 );
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        private System.Windows.Forms.Label view;
        private Dranefen.GUI.HorizontalTrackBar thickness;
        private System.Windows.Forms.Label thicknessLabel;
    }
}
