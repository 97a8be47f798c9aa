/*
 * Designer half of the color drawing settings editor. It lays out three track bars and their
 * labels, sets the speed range to 1..3 and the other two ranges to 1..100, and wires each track
 * bar to its ValueChanged handler in the other half of the class.
 */
namespace Dranefen.Plugins.Artwork
{
    partial class ColorDrawingSettings : Dranefen.PluginsInterface.PluginSettingsEditor
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the component container only when disposing is true, then lets the base class
        /// release the controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// The starting positions set here (2, 8 and 10) match those set by ResetSettings.
        /// </summary>
        private void InitializeComponent( )
        {
            this.speedTrackBar = new Dranefen.GUI.HorizontalTrackBar();
            this.speedLabel = new System.Windows.Forms.Label();
            this.detailLabel = new System.Windows.Forms.Label();
            this.edgeWideningTrackBar = new Dranefen.GUI.HorizontalTrackBar();
            this.edgeWideningValueLabel = new System.Windows.Forms.Label();
            this.edgeWideningLabel = new System.Windows.Forms.Label();
            this.detailLevelLabel = new System.Windows.Forms.Label();
            this.colorBooster = new Dranefen.GUI.HorizontalTrackBar();
            this.colorBoosterLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.speedTrackBar.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.speedTrackBar.BaseColor = System.Drawing.Color.Empty;
            this.speedTrackBar.CustomValues = new string[] { "Fast", "Medium", "Slow" };
            this.speedTrackBar.ImageList = null;
            this.speedTrackBar.LargeChange = 1;
            this.speedTrackBar.LineRulerThickness = ( (byte)( 1 ) );
            this.speedTrackBar.Location = new System.Drawing.Point( 87, 2 );
            this.speedTrackBar.Maximum = 3;
            this.speedTrackBar.Minimum = 1;
            this.speedTrackBar.Name = "speedTrackBar";
            this.speedTrackBar.Pushed = false;
            this.speedTrackBar.RulersColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.speedTrackBar.RulersType = (Dranefen.GUI.TrackBarBase.RulerTypes)( ( Dranefen.GUI.TrackBarBase.RulerTypes.DownSide | Dranefen.GUI.TrackBarBase.RulerTypes.Custom ) );
            this.speedTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.speedTrackBar.Size = new System.Drawing.Size( 165, 26 );
            this.speedTrackBar.TabIndex = 0;
            this.speedTrackBar.Text = "Medium";
            this.speedTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.speedTrackBar.Value = 2;
            this.speedTrackBar.ValuesFormat = "{0}";
            this.speedTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler( this.speedTrackBar_ValueChanged );
            this.speedLabel.AutoSize = true;
            this.speedLabel.Location = new System.Drawing.Point( 3, 7 );
            this.speedLabel.Name = "speedLabel";
            this.speedLabel.Size = new System.Drawing.Size( 66, 13 );
            this.speedLabel.TabIndex = 1;
            this.speedLabel.Text = "Color Boost:";
            this.detailLabel.AutoSize = true;
            this.detailLabel.Location = new System.Drawing.Point( 3, 64 );
            this.detailLabel.Name = "detailLabel";
            this.detailLabel.Size = new System.Drawing.Size( 83, 13 );
            this.detailLabel.TabIndex = 3;
            this.detailLabel.Text = "Edge Detection:";
            this.edgeWideningTrackBar.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.edgeWideningTrackBar.BaseColor = System.Drawing.Color.Empty;
            this.edgeWideningTrackBar.CustomValues = new string[0];
            this.edgeWideningTrackBar.ImageList = null;
            this.edgeWideningTrackBar.LineRulerThickness = ( (byte)( 1 ) );
            this.edgeWideningTrackBar.Location = new System.Drawing.Point( 87, 60 );
            this.edgeWideningTrackBar.Maximum = 100;
            this.edgeWideningTrackBar.Minimum = 1;
            this.edgeWideningTrackBar.Name = "edgeWideningTrackBar";
            this.edgeWideningTrackBar.Pushed = false;
            this.edgeWideningTrackBar.RulersColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.edgeWideningTrackBar.RulersType = (Dranefen.GUI.TrackBarBase.RulerTypes)( ( Dranefen.GUI.TrackBarBase.RulerTypes.DownSide | Dranefen.GUI.TrackBarBase.RulerTypes.Custom ) );
            this.edgeWideningTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.edgeWideningTrackBar.Size = new System.Drawing.Size( 165, 26 );
            this.edgeWideningTrackBar.TabIndex = 2;
            this.edgeWideningTrackBar.Text = "10";
            this.edgeWideningTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.edgeWideningTrackBar.Value = 10;
            this.edgeWideningTrackBar.ValuesFormat = "{0}";
            this.edgeWideningTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler( this.edgeWideningTrackBar_ValueChanged );
            this.edgeWideningValueLabel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.edgeWideningValueLabel.AutoSize = true;
            this.edgeWideningValueLabel.Location = new System.Drawing.Point( 254, 64 );
            this.edgeWideningValueLabel.Name = "edgeWideningValueLabel";
            this.edgeWideningValueLabel.Size = new System.Drawing.Size( 30, 13 );
            this.edgeWideningValueLabel.TabIndex = 4;
            this.edgeWideningValueLabel.Text = "10:00";
            this.edgeWideningLabel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.edgeWideningLabel.AutoSize = true;
            this.edgeWideningLabel.Location = new System.Drawing.Point( 254, 35 );
            this.edgeWideningLabel.Name = "edgeWideningLabel";
            this.edgeWideningLabel.Size = new System.Drawing.Size( 25, 13 );
            this.edgeWideningLabel.TabIndex = 7;
            this.edgeWideningLabel.Text = "Off";
            this.detailLevelLabel.Location = new System.Drawing.Point( 3, 35 );
            this.detailLevelLabel.Name = "detailLevelLabel";
            this.detailLevelLabel.Size = new System.Drawing.Size( 60, 13 );
            this.detailLevelLabel.TabIndex = 6;
            this.detailLevelLabel.Text = "Edge Widening:";
            this.colorBooster.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.colorBooster.BaseColor = System.Drawing.Color.Empty;
            this.colorBooster.CustomValues = null;
            this.colorBooster.ImageList = null;
            this.colorBooster.LineRulerThickness = ( (byte)( 1 ) );
            this.colorBooster.Location = new System.Drawing.Point( 87, 31 );
            this.colorBooster.Maximum = 100;
            this.colorBooster.Minimum = 1;
            this.colorBooster.Name = "colorBooster";
            this.colorBooster.Pushed = false;
            this.colorBooster.RulersColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ), ( (int)( ( (byte)( 51 ) ) ) ) );
            this.colorBooster.RulersType = (Dranefen.GUI.TrackBarBase.RulerTypes)( ( Dranefen.GUI.TrackBarBase.RulerTypes.DownSide | Dranefen.GUI.TrackBarBase.RulerTypes.Custom ) );
            this.colorBooster.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.colorBooster.Size = new System.Drawing.Size( 165, 26 );
            this.colorBooster.TabIndex = 1;
            this.colorBooster.Text = "8";
            this.colorBooster.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.colorBooster.Value = 8;
            this.colorBooster.ValuesFormat = "{0}";
            this.colorBooster.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler( this.colorBoosterTrackBar_ValueChanged );
            this.colorBoosterLabel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.colorBoosterLabel.AutoSize = true;
            this.colorBoosterLabel.Location = new System.Drawing.Point( 254, 7 );
            this.colorBoosterLabel.Name = "colorBoosterLabel";
            this.colorBoosterLabel.Size = new System.Drawing.Size( 43, 13 );
            this.colorBoosterLabel.TabIndex = 7;
            this.colorBoosterLabel.Text = "Medium";
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.colorBoosterLabel );
            this.Controls.Add( this.edgeWideningLabel );
            this.Controls.Add( this.detailLevelLabel );
            this.Controls.Add( this.colorBooster );
            this.Controls.Add( this.edgeWideningValueLabel );
            this.Controls.Add( this.detailLabel );
            this.Controls.Add( this.edgeWideningTrackBar );
            this.Controls.Add( this.speedLabel );
            this.Controls.Add( this.speedTrackBar );
            this.Font = new System.Drawing.Font( "MS Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 177 ) ) );
            this.Name = "ColorDrawingSettings";
            this.Size = new System.Drawing.Size( 300, 90 );
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        private Dranefen.GUI.HorizontalTrackBar speedTrackBar;
        private System.Windows.Forms.Label speedLabel;
        private System.Windows.Forms.Label detailLabel;
        private Dranefen.GUI.HorizontalTrackBar edgeWideningTrackBar;
        private System.Windows.Forms.Label edgeWideningValueLabel;
        private System.Windows.Forms.Label edgeWideningLabel;
        private System.Windows.Forms.Label detailLevelLabel;
        private Dranefen.GUI.HorizontalTrackBar colorBooster;
        private System.Windows.Forms.Label colorBoosterLabel;
    }
}
