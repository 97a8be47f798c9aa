/*
 * Provides the settings panel for the grainy filter: a single track bar from 16 to 64, default 20,
 * whose value becomes the noise range, with Less and More labels at each end.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
    [ToolboxItem(false)]
    public sealed class GrainySettings : PluginSettingsEditor
    {
        public GrainySettings()
        {
            InitializeComponent();
        }

        IContainer components;
        Label label1;
        Label label2;
        GUI.HorizontalTrackBar trackBar;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null) components.Dispose();
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            label1 = new Label();
            label2 = new Label();
            trackBar = new GUI.HorizontalTrackBar();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(3, 2);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(38, 27);
            label1.TabIndex = 15;
            label1.Text = "Less";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            label2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            label2.Location = new System.Drawing.Point(258, 2);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(38, 27);
            label2.TabIndex = 14;
            label2.Text = "More";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // trackBar
            // 
            trackBar.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            trackBar.BaseColor = System.Drawing.Color.Empty;
            trackBar.ControlButtonPosition = GUI.TrackBarBase.ControlButtonPositions.Thin;
            trackBar.CustomValues = null;
            trackBar.ImageList = null;
            trackBar.LineRulerThickness = ((byte)(1));
            trackBar.Location = new System.Drawing.Point(44, 2);
            trackBar.Maximum = 64;
            trackBar.Minimum = 16;
            trackBar.Name = "trackBar";
            trackBar.Pushed = false;
            trackBar.RulersColor = System.Drawing.Color.FromArgb(0, 0, 0);
            trackBar.RulersType = GUI.TrackBarBase.RulerTypes.Auto;
            trackBar.ShadowEnabled = GUI.ExpandedBoolean.True;
            trackBar.Size = new System.Drawing.Size(214, 26);
            trackBar.TabIndex = 13;
            trackBar.Text = "trackBarEx1";
            trackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            trackBar.Value = 20;
            trackBar.ValuesFormat = "0;0;0;0;0;0;";
            trackBar.ValueChanged += new GUI.TrackBarBase.ValueChangedHandler(this.trackBar_ValueChanged);
            // 
            // GrainySettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label1);
            Controls.Add(label2);
            Controls.Add(trackBar);
            Name = "GrainySettings";
            Size = new System.Drawing.Size(300, 30);
            ResumeLayout(false);

        }

        public override bool CanResetSettings
        {
            get { return true; }
        }

        public override void ResetSettings()
        {
            // The value is set while events are suspended, and the change is then announced by one
            // explicit InitiateSettingChangedEvent call.
            SuspendEvents();
            trackBar.Value = 20;
            ResumeEvents();
            InitiateSettingChangedEvent();
        }

        public override PluginParameters Parameters
        {
            // The cast to byte cannot lose data because the track bar's maximum is 64; the noisy
            // flag is always false from this editor.
            get { return new GrainyParameters((byte)trackBar.Value, false); }
        }

        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }
    }
}
