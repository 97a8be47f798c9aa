/*
 * Settings editor for the rotate filter. The angle is picked with either a numeric box or a dial,
 * and the colour comes from a colour picker, replaced by Color.Transparent when the Transparent
 * box is checked. The two angle controls mirror each other through their change handlers, and
 * every control change ends in InitiateSettingChangedEvent so the host can re-read Parameters.
 * Parameters and IsSettingsNeutral work from the dial's angle, while SaveState and LoadState
 * persist the numeric box, the picker position and the checkbox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using Dranefen.General;
using Dranefen.GUI;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using System.ComponentModel.Design;

namespace Dranefen.Plugins.Filtering
{
    /// <summary>
    /// Settings dialog of Rotate filter
    /// </summary>
    [ToolboxItem(false)]
    public sealed partial class RotateSettings : PluginSettingsEditor
    {
        private System.ComponentModel.IContainer components;
        private ColorPicker palette;
        private Label label1;
        private Dranefen.GUI.Panel paletteArrowsGroup;
        private Dranefen.GUI.CheckBox transparent;
        private NumericUpDown valueNumeric;
        private AngleSelector angleSelector;
        private Label label2;
        private bool throwEvents = true;
        
        /// <summary>
        /// Creates new RotateSettings dialog
        /// </summary>
        public RotateSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases all resources used by dialog
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }
        
        #region Designer generated code

        // Initialize Component
        private void InitializeComponent()
        {
            this.palette = new Dranefen.GUI.ColorPicker();
            this.label1 = new System.Windows.Forms.Label();
            this.paletteArrowsGroup = new Dranefen.GUI.Panel();
            this.transparent = new Dranefen.GUI.CheckBox();
            this.valueNumeric = new System.Windows.Forms.NumericUpDown();
            this.angleSelector = new Dranefen.GUI.AngleSelector();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.palette)).BeginInit();
            this.paletteArrowsGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.valueNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // palette
            // 
            this.palette.CustomPalette = null;
            this.palette.Dock = System.Windows.Forms.DockStyle.Fill;
            this.palette.Location = new System.Drawing.Point(0, 0);
            this.palette.Name = "palette";
            this.palette.Palette = Dranefen.GUI.ColorPicker.PaletteTypes.Rgb;
            this.palette.PickerRaduis = 5;
            this.palette.Size = new System.Drawing.Size(284, 60);
            this.palette.TabIndex = 0;
            this.palette.Text = "colorPicker1";
            this.palette.PickedColorChanged += new Dranefen.GUI.ColorPicker.EventHandler(this.PaletteColorChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 69);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 33;
            this.label1.Text = "Transparent color";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // paletteArrowsGroup
            // 
            this.paletteArrowsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.paletteArrowsGroup.BaseColor = System.Drawing.Color.Gainsboro;
            this.paletteArrowsGroup.BaseColorType = Dranefen.GUI.SkinType.Shadow;
            this.paletteArrowsGroup.Controls.Add(this.palette);
            this.paletteArrowsGroup.Location = new System.Drawing.Point(2, 84);
            this.paletteArrowsGroup.Name = "paletteArrowsGroup";
            this.paletteArrowsGroup.Size = new System.Drawing.Size(294, 70);
            this.paletteArrowsGroup.TabIndex = 2;
            this.paletteArrowsGroup.TabStop = false;
            this.paletteArrowsGroup.Text = "Transparent color";
            this.paletteArrowsGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // transparent
            // 
            this.transparent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.transparent.Checked = false;
            this.transparent.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.transparent.Location = new System.Drawing.Point(206, 155);
            this.transparent.Name = "transparent";
            this.transparent.Pushed = false;
            this.transparent.Size = new System.Drawing.Size(82, 17);
            this.transparent.SkinPath = "BuiltIn.CheckBox";
            this.transparent.TabIndex = 3;
            this.transparent.Text = "Transparent";
            this.transparent.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.transparent.ThreeState = false;
            this.transparent.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.TransparentChecked);
            // 
            // valueNumeric
            // 
            this.valueNumeric.Location = new System.Drawing.Point(5, 23);
            this.valueNumeric.Maximum = new decimal(new int[] {
            359,
            0,
            0,
            0});
            this.valueNumeric.Name = "valueNumeric";
            this.valueNumeric.Size = new System.Drawing.Size(45, 20);
            this.valueNumeric.TabIndex = 0;
            this.valueNumeric.Value = new decimal(new int[] {
            45,
            0,
            0,
            0});
            this.valueNumeric.ValueChanged += new System.EventHandler(this.valueNumeric_ValueChanged);
            // 
            // angleSelector
            // 
            this.angleSelector.Angle = 45;
            this.angleSelector.Location = new System.Drawing.Point(53, 4);
            this.angleSelector.Name = "angleSelector";
            this.angleSelector.Size = new System.Drawing.Size(58, 58);
            this.angleSelector.TabIndex = 1;
            this.angleSelector.Text = "angleSelector";
            this.angleSelector.AngleChanged += new System.EventHandler(this.angleSelector_AngleChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(4, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 36;
            this.label2.Text = "Angle:";
            // 
            // RotateSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.valueNumeric);
            this.Controls.Add(this.angleSelector);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.transparent);
            this.Controls.Add(this.paletteArrowsGroup);
            this.Controls.Add(this.label1);
            this.Name = "RotateSettings";
            this.Size = new System.Drawing.Size(300, 182);
            ((System.ComponentModel.ISupportInitialize)(this.palette)).EndInit();
            this.paletteArrowsGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.valueNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region PluginSettingsEditor Members

        public override bool CanResetSettings
        {
            get { return true; }
        }
        
        /// <summary>
        /// Restores the designer defaults: 45 degrees on both angle controls, the picker's top-left
        /// point and an unchecked Transparent box.
        /// </summary>
        public override void ResetSettings()
        {
            angleSelector.Angle = 45;
            valueNumeric.Value = 45;
            palette.PickColor(new Point(0, 0));
            transparent.Checked = false;
        }

        public override PluginParameters Parameters
        {
            get 
            {
                // This local shadows the checkbox field, which is why the check below has to go
                // through this.transparent.
                Color transparent = palette.PickedColor;

                if (this.transparent.Checked)
                    transparent = Color.Transparent;
                
                // The dial's angle is passed negated, so a dial set to 45 gives RotateParameters
                // an angle of -45.
                return new RotateParameters(-angleSelector.Angle, transparent, Point.Empty, true); 
            }
        }

        /// <summary>
        /// Only an angle of exactly 0 counts as neutral; the colour and Transparent settings play
        /// no part here.
        /// </summary>
        public override bool IsSettingsNeutral
        {
            get { return angleSelector.Angle == 0; }
        }
        
        #endregion

        private void PaletteColorChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }

        private void TransparentChecked(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }

        private void angleSelector_AngleChanged(object sender, EventArgs e)
        {
            // Mirrors the dial into the numeric box, which only accepts values from 0 to 359.
            valueNumeric.Value = angleSelector.Angle;
            InitiateSettingChangedEvent();
        }

        private void valueNumeric_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the selector, which Parameters reads, in step with the numeric box.
            angleSelector.Angle = (int)valueNumeric.Value;
            InitiateSettingChangedEvent();
        }

        public override void LoadState(Dranefen.General.Controls.DialogState state)
        {
            // Each entry is read with the current value (or 0 and False) passed alongside as the
            // fallback. Setting valueNumeric here also moves the dial through
            // valueNumeric_ValueChanged, and the dial is where Parameters reads the angle.
            valueNumeric.Value = int.Parse(state.GetControlState(valueNumeric.Name, valueNumeric.Value.ToString()));
            // The picker position is stored as a fraction of the picker's size and scaled back by
            // its current size, so with a width of 284 a stored 0.5 picks x = 142, whatever the
            // width was when saved.
            int paletteX = (int)(float.Parse(state.GetControlState(palette.Name + ".PickedLocation.X", 0.0f.ToString())) * palette.Width);
            int paletteY = (int)(float.Parse(state.GetControlState(palette.Name + ".PickedLocation.Y", 0.0f.ToString())) * palette.Height);
            palette.PickColor(new Point(paletteX, paletteY));
            transparent.Checked = Boolean.Parse(state.GetControlState(transparent.Name, bool.FalseString));
        }

        public override Dranefen.General.Controls.DialogState SaveState()
        {
            Dranefen.General.Controls.DialogState state = new Dranefen.General.Controls.DialogState();
            state.AddControlState(valueNumeric.Name, valueNumeric.Value.ToString());
            // Dividing by the width turns the pixel position into a fraction: at width 284, a
            // picked X of 71 is saved as 0.25.
            state.AddControlState(palette.Name + ".PickedLocation.X", ((float)palette.PickedLocation.X / (float)palette.Width).ToString());
            state.AddControlState(palette.Name + ".PickedLocation.Y", ((float)palette.PickedLocation.Y / (float)palette.Height).ToString());
            state.AddControlState(transparent.Name, transparent.Checked.ToString());
            return state;
        }
    }
}
