/*
 * Settings editor for the scatter filter, where a single track bar (2 to 100, default 20) chooses
 * the range in pixels. Each track change refreshes the value label and raises the settings-changed
 * event. Parameters wraps the current track value in ScatterParameters, and the dialog state
 * stores that value under the track bar's name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Dranefen.PluginsInterface;


namespace Dranefen.Plugins.Filtering
{
    /// <summary>
    /// Settings dialog of Scatter filter
    /// </summary>
    [ToolboxItem(false)]
    public sealed class ScatterSettings : PluginSettingsEditor
    {
        public ScatterSettings()
        {
            InitializeComponent();
        }

        private System.ComponentModel.IContainer components;
        private Label valueLabel;
        private Label label1;
        private Dranefen.GUI.HorizontalTrackBar scalingTrack;

         /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.valueLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.scalingTrack = new Dranefen.GUI.HorizontalTrackBar();
            this.SuspendLayout();
            // 
            // valueLabel
            // 
            this.valueLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.valueLabel.AutoSize = true;
            this.valueLabel.Location = new System.Drawing.Point(262, 7);
            this.valueLabel.Name = "valueLabel";
            this.valueLabel.Size = new System.Drawing.Size(30, 13);
            this.valueLabel.TabIndex = 12;
            this.valueLabel.Text = "0 px.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Range:";
            // 
            // scalingTrack
            // 
            this.scalingTrack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scalingTrack.BaseColor = System.Drawing.Color.Empty;
            this.scalingTrack.CustomValues = null;
            this.scalingTrack.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.scalingTrack.ImageList = null;
            this.scalingTrack.LineRulerThickness = 0;
            this.scalingTrack.Location = new System.Drawing.Point(48, 2);
            this.scalingTrack.Maximum = 100;
            this.scalingTrack.Minimum = 2;
            this.scalingTrack.Name = "scalingTrack";
            this.scalingTrack.Pushed = false;
            this.scalingTrack.RulersColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.scalingTrack.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Bottom;
            this.scalingTrack.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.False;
            this.scalingTrack.Size = new System.Drawing.Size(213, 26);
            this.scalingTrack.TabIndex = 10;
            this.scalingTrack.Text = "horizontalTrackBar1";
            this.scalingTrack.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.scalingTrack.Value = 20;
            this.scalingTrack.ValuesFormat = "{0} px.";
            this.scalingTrack.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.SettingChanged);
            // 
            // ScatterSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.scalingTrack);
            this.Controls.Add(this.valueLabel);
            this.Name = "ScatterSettings";
            this.Size = new System.Drawing.Size(300, 30);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region PluginSettingsEditor Members

        public override bool CanResetSettings
        {
            get { return true; }
        }
        
        public override void ResetSettings()
        {
            // Matches the designer's default of 20.
            scalingTrack.Value = 20;
        }

        public override PluginParameters Parameters
        {
            // The track value is passed unscaled; clamping to 1 to 128 happens only in
            // ScatterParameters.Scale.
            get { return new ScatterParameters(scalingTrack.Value); }
        }

        #endregion


        #region Dialog Handlers

        private void SettingChanged(object sender, EventArgs e)
        {
            // The label shows the value without a space, e.g. 20px., while the track's own format
            // is {0} px.
            valueLabel.Text = string.Format("{0}px.", scalingTrack.Value.ToString());
            
            InitiateSettingChangedEvent();
        }
        
        #endregion

        #region IStateEnabled Members

        public override void LoadState(Dranefen.General.Controls.DialogState state)
        {
            // The current value is passed as the fallback, so a missing entry leaves the track
            // where it is; a stored entry must parse as an int.
            scalingTrack.Value = int.Parse(state.GetControlState(scalingTrack.Name, scalingTrack.Value.ToString()));
        }

        public override Dranefen.General.Controls.DialogState SaveState()
        {
            Dranefen.General.Controls.DialogState state = new Dranefen.General.Controls.DialogState();
            state.AddControlState(scalingTrack.Name, scalingTrack.Value.ToString());
            return state;
        }

        #endregion
    }
}
