/*
 * Settings panel for the motion blur filter. It holds an angle dial linked to a numeric box, plus
 * a radius track bar whose label shows the value in pixels. Each edit raises the base
 * setting-changed event. Parameters builds MotionBlurParameters from the dial and the track bar.
 * SaveState and LoadState store the numeric box and track bar values as text, keyed by control
 * name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering {
    /// <summary>
    /// Settings dialog for <see cref="MotionBlurFilter"/>.
    /// </summary>
    [ToolboxItem(false)]
    public sealed partial class MotionBlurSettings : PluginSettingsEditor {
        private IContainer components;
        private Label lblRadius;
        private Label lblAngle;
        private Label lblSize;
        private AngleSelector angleControl;
        private HorizontalTrackBar radiusTrackBar;
        private NumericUpDown numAngle;
        private bool eventsAllowed = true;

        public MotionBlurSettings() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region	Controls Implementation
        /// <summary>
        /// The defaults set here match ResetSettings: angle 45 and radius 3. The track bar allows a
        /// radius from 1 to 100, and the numeric box allows 0 to 359.
        /// </summary>
        private void InitializeComponent() {
            lblRadius = new Label();
            lblAngle = new Label();
            lblSize = new Label();
            angleControl = new AngleSelector();
            radiusTrackBar = new HorizontalTrackBar();
            numAngle = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(numAngle)).BeginInit();
            this.SuspendLayout();
            // 
            // lblRadius
            // 
            lblRadius.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblRadius.AutoSize = true;
            lblRadius.Location = new System.Drawing.Point(261, 27);
            lblRadius.Name = "lblAngle";
            lblRadius.Size = new System.Drawing.Size(24, 13);
            lblRadius.TabIndex = 9;
            lblRadius.Text = "{0}px";
            // 
            // lblAngle
            // 
            lblAngle.AutoSize = true;
            lblAngle.Location = new System.Drawing.Point(123, 5);
            lblAngle.Name = "label2";
            lblAngle.Size = new System.Drawing.Size(43, 13);
            lblAngle.TabIndex = 8;
            lblAngle.Text = "Radius:";
            // 
            // lblSize
            // 
            lblSize.AutoSize = true;
            lblSize.Location = new System.Drawing.Point(3, 5);
            lblSize.Name = "label1";
            lblSize.Size = new System.Drawing.Size(37, 13);
            lblSize.TabIndex = 8;
            lblSize.Text = "Angle:";
            // 
            // angleControl
            // 
            angleControl.Angle = ((short)(45));
            angleControl.Location = new System.Drawing.Point(52, 2);
            angleControl.Name = "angleControl";
            angleControl.Size = new System.Drawing.Size(58, 58);
            angleControl.TabIndex = 1;
            angleControl.Text = "angleSelector1";
            angleControl.AngleChanged += new EventHandler(angleControl_AngleChanged);
            // 
            // trackBar
            // 
            radiusTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            radiusTrackBar.BaseColor = System.Drawing.Color.Empty;
            radiusTrackBar.CustomValues = null;
            radiusTrackBar.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(0)));
            radiusTrackBar.ImageList = null;
            radiusTrackBar.LargeChange = 1;
            radiusTrackBar.LineRulerThickness = ((byte)(0));
            radiusTrackBar.Location = new System.Drawing.Point(123, 22);
            radiusTrackBar.Maximum = 100;
            radiusTrackBar.Minimum = 1;
            radiusTrackBar.Name = "radiusTrackBar";
            radiusTrackBar.Pushed = false;
            radiusTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))),((int)(((byte)(0)))),((int)(((byte)(0)))));
            radiusTrackBar.RulersType = TrackBarBase.RulerTypes.TopLeft;
            radiusTrackBar.ShadowEnabled = ExpandedBoolean.True;
            radiusTrackBar.Size = new System.Drawing.Size(138, 26);
            radiusTrackBar.TabIndex = 2;
            radiusTrackBar.Text = "HorizontalTrackBar1";
            radiusTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            radiusTrackBar.Value = 3;
            radiusTrackBar.ValuesFormat = "{0}";
            radiusTrackBar.ValueChanged += (sender, e) => {
                lblRadius.Text = String.Format("{0}px", radiusTrackBar.Value.ToString());
                InitiateSettingChangedEvent();
            };
            // 
            // numAngle
            // 
            numAngle.Location = new System.Drawing.Point(4, 22);
            numAngle.Maximum = new decimal(new Int32[] {359,0,0,0});
            numAngle.Name = "numAngle";
            numAngle.Size = new System.Drawing.Size(45, 20);
            numAngle.TabIndex = 0;
            numAngle.Value = new decimal(new Int32[] { 45, 0, 0, 0 });
            numAngle.ValueChanged += new EventHandler(numAngle_ValueChanged);
            // 
            // settingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F);
            this.Controls.Add(numAngle);
            this.Controls.Add(angleControl);
            this.Controls.Add(lblRadius);
            this.Controls.Add(lblSize);
            this.Controls.Add(lblAngle);
            this.Controls.Add(radiusTrackBar);
            this.Name = "settingsControl";
            this.Size = new System.Drawing.Size(300, 60);
            ((System.ComponentModel.ISupportInitialize)(numAngle)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region	Implementation
        /// <seealso cref="PluginSettingsEditor.CanResetSettings"/>
        public override bool CanResetSettings {
            get { return true; }
        }

        /// <seealso cref="PluginSettingsEditor.ResetSettings"/>
        public override void ResetSettings() {
            angleControl.Angle = 45;
            numAngle.Value = 45;
            radiusTrackBar.Value = 3;
        }

        /// <seealso cref="PluginSettingsEditor.Parameters"/>
        public override PluginParameters Parameters {
            get { return new MotionBlurParameters(radiusTrackBar.Value, angleControl.Angle); }
        }

        /// <summary>
        /// NumericUpDown raises ValueChanged only when its value actually changes. If the dial
        /// echoes the same angle back, setting the box again raises nothing, so the mutual update
        /// stops.
        /// </summary>
        private void angleControl_AngleChanged(object sender, EventArgs e) {
            numAngle.Value = angleControl.Angle;
            InitiateSettingChangedEvent();
        }

        private void numAngle_ValueChanged(object sender, EventArgs e) {
            // Keeps the dial, which Parameters reads, in step with the numeric box.
            angleControl.Angle = (int)numAngle.Value;
            InitiateSettingChangedEvent();
        }

        /// <seealso cref="PluginSettingsEditor.LoadState"/>
        public override void LoadState(DialogState state) {
            // Only the numeric box and the track bar are restored; the dial follows through
            // numAngle_ValueChanged. The current values are passed as fallbacks. Int32.Parse
            // throws on text that is not an integer.
            numAngle.Value = Int32.Parse(state.GetControlState(numAngle.Name, numAngle.Value.ToString()));
            radiusTrackBar.Value = Int32.Parse(state.GetControlState(radiusTrackBar.Name, radiusTrackBar.Value.ToString()));
        }

        /// <seealso cref="PluginSettingsEditor.SaveState"/>
        public override DialogState SaveState() {
            DialogState state = new DialogState();
            state.AddControlState(numAngle.Name, numAngle.Value.ToString());
            state.AddControlState(radiusTrackBar.Name, radiusTrackBar.Value.ToString());
            return state;
        }
        #endregion
    }
}
