/*
 * Settings panel for a waves filter with two groups of period, amplitude and shift controls, each
 * switched on by its own checkbox. It also has a fill color taken from a palette, which a
 * transparency checkbox can override. Every control change calls InitiateSettingChangedEvent. Each
 * read of Parameters builds a new WavesParameters from the current control values. SaveState and
 * LoadState round-trip the controls through DialogState string entries keyed by control name, and
 * ResetSettings restores the same defaults that InitializeComponent sets and LoadState falls back
 * to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Dranefen.GUI;
using Dranefen.PluginsInterface;
using Dranefen.General.Controls;

namespace Dranefen.Plugins.Filtering
{
	[ToolboxItem(false)]
	public sealed class WavesSettings: PluginSettingsEditor
	{
		public WavesSettings()
		{
			InitializeComponent();
		}

	    #region Variables
	    
	    private IContainer components = null;

        private ColorPicker colorPicker;
        private System.Windows.Forms.Label label6;
        private Dranefen.GUI.Panel panel3;
        private Dranefen.GUI.CheckBox cbTransparentWavesColor;
        private Dranefen.GUI.CheckBox cbWaves0;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Period spinners accept 1–128 and amplitude spinners 1–512, as set in
        /// InitializeComponent; the defaults are 16 and 32.
        /// </summary>
        private System.Windows.Forms.NumericUpDown upWavesPeriod0;
        private System.Windows.Forms.NumericUpDown upWavesAmplitude0;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown upWavesAmplitude90;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown upWavesPeriod90;
        private Dranefen.GUI.CheckBox cbWaves90;
        private Dranefen.GUI.CheckBox cbShift0;
        private Dranefen.GUI.CheckBox cbShift90;
        #endregion

	    protected override void Dispose(bool disposing)
	    {
	        // Releases components only on explicit disposal (disposing true); the base call runs
	        // in both cases so the inherited control is torn down too.
	        if (disposing && components != null)
		        components.Dispose(); 
	        base.Dispose( disposing );
	    }

        #region Windows Controls Generated Code
        /// <summary>
        /// Each initial value is assigned before its event handler is attached, so building the
        /// control raises no settings-changed event. BeginInit/EndInit lets each NumericUpDown's
        /// Minimum, Maximum and Value be set in this order without range checks in between.
        /// SuspendLayout defers layout until every child is added.
        /// </summary>
        private void InitializeComponent()
        {
            label6 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            upWavesPeriod0 = new System.Windows.Forms.NumericUpDown();
            upWavesAmplitude0 = new System.Windows.Forms.NumericUpDown();
            panel1 = new System.Windows.Forms.Panel();
            cbShift0 = new Dranefen.GUI.CheckBox();
            panel2 = new System.Windows.Forms.Panel();
            cbShift90 = new Dranefen.GUI.CheckBox();
            label2 = new System.Windows.Forms.Label();
            upWavesAmplitude90 = new System.Windows.Forms.NumericUpDown();
            label4 = new System.Windows.Forms.Label();
            upWavesPeriod90 = new System.Windows.Forms.NumericUpDown();
            cbWaves90 = new Dranefen.GUI.CheckBox();
            panel3 = new Dranefen.GUI.Panel();
            colorPicker = new ColorPicker();
            cbTransparentWavesColor = new Dranefen.GUI.CheckBox();
            cbWaves0 = new Dranefen.GUI.CheckBox();
            ((ISupportInitialize)(upWavesPeriod0)).BeginInit();
            ((ISupportInitialize)(upWavesAmplitude0)).BeginInit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            ((ISupportInitialize)(upWavesAmplitude90)).BeginInit();
            ((ISupportInitialize)(upWavesPeriod90)).BeginInit();
            panel3.SuspendLayout();
            ((ISupportInitialize)colorPicker).BeginInit();
            SuspendLayout();
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(3, 111);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(95, 13);
            label6.TabIndex = 4;
            label6.Text = "Fill in areas between";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label1.Location = new System.Drawing.Point(3, 3);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(44, 16);
            label1.TabIndex = 0;
            label1.Text = "Period:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            label3.Location = new System.Drawing.Point(99, 5);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(56, 13);
            label3.TabIndex = 2;
            label3.Text = "Amplitude:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            upWavesPeriod0.Location = new System.Drawing.Point(47, 3);
            upWavesPeriod0.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            upWavesPeriod0.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            upWavesPeriod0.Name = "upWavesPeriod0";
            upWavesPeriod0.Size = new System.Drawing.Size(48, 20);
            upWavesPeriod0.TabIndex = 1;
            upWavesPeriod0.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            upWavesPeriod0.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            upWavesPeriod0.ValueChanged += OnUpWavesPeriod0ValueChanged;
            upWavesAmplitude0.Location = new System.Drawing.Point(155, 3);
            upWavesAmplitude0.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
            upWavesAmplitude0.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            upWavesAmplitude0.Name = "upWavesAmplitude0";
            upWavesAmplitude0.Size = new System.Drawing.Size(48, 20);
            upWavesAmplitude0.TabIndex = 3;
            upWavesAmplitude0.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            upWavesAmplitude0.Value = new decimal(new int[] {
            32,
            0,
            0,
            0});
            upWavesAmplitude0.ValueChanged += OnUpWavesAmplitude0ValueChanged;
            panel1.Controls.Add(cbShift0);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(upWavesAmplitude0);
            panel1.Controls.Add(label3);
            panel1.Controls.Add(upWavesPeriod0);
            panel1.Location = new System.Drawing.Point(21, 22);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(279, 29);
            panel1.TabIndex = 1;
            cbShift0.Checked = false;
            cbShift0.CheckState = System.Windows.Forms.CheckState.Unchecked;
            cbShift0.Location = new System.Drawing.Point(208, 4);
            cbShift0.Name = "cbShift0";
            cbShift0.Pushed = false;
            cbShift0.Size = new System.Drawing.Size(65, 17);
            cbShift0.SkinPath = "Interface\\CheckBoxes\\1";
            cbShift0.TabIndex = 4;
            cbShift0.Text = "90°";
            cbShift0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            cbShift0.ThreeState = false;
            cbShift0.CheckedChanged += OnShift0CheckedChanged;
            panel2.Controls.Add(cbShift90);
            panel2.Controls.Add(label2);
            panel2.Controls.Add(upWavesAmplitude90);
            panel2.Controls.Add(label4);
            panel2.Controls.Add(upWavesPeriod90);
            panel2.Location = new System.Drawing.Point(21, 73);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(279, 26);
            panel2.TabIndex = 3;
            cbShift90.Checked = false;
            cbShift90.CheckState = System.Windows.Forms.CheckState.Unchecked;
            cbShift90.Location = new System.Drawing.Point(208, 4);
            cbShift90.Name = "cbShift90";
            cbShift90.Pushed = false;
            cbShift90.Size = new System.Drawing.Size(65, 17);
            cbShift90.SkinPath = "Interface\\CheckBoxes\\1";
            cbShift90.TabIndex = 4;
            cbShift90.Text = "90°";
            cbShift90.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            cbShift90.ThreeState = false;
            cbShift90.CheckedChanged += OnShift90CheckedChanged;
            label2.Location = new System.Drawing.Point(3, 3);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(44, 16);
            label2.TabIndex = 0;
            label2.Text = "Period:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            upWavesAmplitude90.Location = new System.Drawing.Point(155, 3);
            upWavesAmplitude90.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
            upWavesAmplitude90.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            upWavesAmplitude90.Name = "upWavesAmplitude90";
            upWavesAmplitude90.Size = new System.Drawing.Size(48, 20);
            upWavesAmplitude90.TabIndex = 3;
            upWavesAmplitude90.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            upWavesAmplitude90.Value = new decimal(new int[] {
            32,
            0,
            0,
            0});
            upWavesAmplitude90.ValueChanged += OnUpWavesAmplitude90ValueChanged;
            label4.Location = new System.Drawing.Point(99, 5);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(56, 13);
            label4.TabIndex = 2;
            label4.Text = "Amplitude:";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            upWavesPeriod90.Location = new System.Drawing.Point(47, 3);
            upWavesPeriod90.Maximum = new decimal(new int[] {
            128,
            0,
            0,
            0});
            upWavesPeriod90.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            upWavesPeriod90.Name = "upWavesPeriod90";
            upWavesPeriod90.Size = new System.Drawing.Size(48, 20);
            upWavesPeriod90.TabIndex = 1;
            upWavesPeriod90.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            upWavesPeriod90.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            upWavesPeriod90.ValueChanged += OnUpWavesPeriod90ValueChanged;
            cbWaves90.Checked = true;
            cbWaves90.CheckState = System.Windows.Forms.CheckState.Checked;
            cbWaves90.Location = new System.Drawing.Point(6, 54);
            cbWaves90.Name = "cbWaves90";
            cbWaves90.Pushed = false;
            cbWaves90.Size = new System.Drawing.Size(63, 17);
            cbWaves90.SkinPath = "Interface\\CheckBoxes\\1";
            cbWaves90.TabIndex = 2;
            cbWaves90.Text = "90° Waves";
            cbWaves90.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            cbWaves90.ThreeState = false;
            cbWaves90.CheckedChanged += OnUseWaves90CheckedChanged;
            panel3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panel3.BaseColor = Color.Gainsboro;
            panel3.BaseColorType = SkinType.Container;
            panel3.Controls.Add(colorPicker);
            panel3.Location = new System.Drawing.Point(3, 126);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(294, 37);
            panel3.TabIndex = 5;
            panel3.TabStop = false;
            panel3.Text = "Color";
            panel3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            colorPicker.CustomPalette = null;
            colorPicker.Dock = DockStyle.Fill;
            colorPicker.Location = new System.Drawing.Point(0, 0);
            colorPicker.Name = "colorPicker";
            colorPicker.Palette = ColorPicker.PaletteTypes.Triangle;
            colorPicker.PickerRaduis = 5;
            colorPicker.Size = new System.Drawing.Size(284, 27);
            colorPicker.TabIndex = 0;
            colorPicker.Text = "colorPicker";
            colorPicker.PickedColorChanged += OnColorPickerPickedColorChanged;
            cbTransparentWavesColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cbTransparentWavesColor.Checked = false;
            cbTransparentWavesColor.CheckState = System.Windows.Forms.CheckState.Unchecked;
            cbTransparentWavesColor.Location = new System.Drawing.Point(215, 161);
            cbTransparentWavesColor.Name = "cbTransparentWavesColor";
            cbTransparentWavesColor.Pushed = false;
            cbTransparentWavesColor.Size = new System.Drawing.Size(82, 17);
            cbTransparentWavesColor.SkinPath = "Interface\\CheckBoxes\\1";
            cbTransparentWavesColor.TabIndex = 6;
            cbTransparentWavesColor.Text = "Transparent";
            cbTransparentWavesColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            cbTransparentWavesColor.ThreeState = false;
            cbTransparentWavesColor.CheckedChanged += OnCbTransparentWavesColorCheckedChanged;
            cbWaves0.Checked = true;
            cbWaves0.CheckState = System.Windows.Forms.CheckState.Checked;
            cbWaves0.Location = new System.Drawing.Point(6, 4);
            cbWaves0.Name = "cbWaves0";
            cbWaves0.Pushed = false;
            cbWaves0.Size = new System.Drawing.Size(75, 17);
            cbWaves0.SkinPath = "Interface\\CheckBoxes\\1";
            cbWaves0.TabIndex = 0;
            cbWaves0.Text = "0° Waves";
            cbWaves0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            cbWaves0.ThreeState = false;
            cbWaves0.CheckedChanged += OnUseWaves0CheckedChanged;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panel2);
            Controls.Add(cbWaves90);
            Controls.Add(panel1);
            Controls.Add(panel3);
            Controls.Add(cbTransparentWavesColor);
            Controls.Add(cbWaves0);
            Controls.Add(label6);
            Name = "WavesSettings";
            Size = new System.Drawing.Size(300, 183);
            ((ISupportInitialize)(upWavesPeriod0)).EndInit();
            ((ISupportInitialize)(upWavesAmplitude0)).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((ISupportInitialize)(upWavesAmplitude90)).EndInit();
            ((ISupportInitialize)(upWavesPeriod90)).EndInit();
            panel3.ResumeLayout(false);
            ((ISupportInitialize)colorPicker).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        public override bool CanResetSettings
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Each assignment that changes a control fires that control's handler, so one reset can
		/// raise several settings-changed events; re-checking cbWaves0 or cbWaves90 also re-enables
		/// panel1 or panel2 through those handlers.
		/// </summary>
		public override void ResetSettings()
		{
			upWavesPeriod0.Value = 16;
			upWavesAmplitude0.Value = 32;
			cbWaves0.Checked = true;
			cbShift0.Checked = false;
			
			upWavesPeriod90.Value = 16;
			upWavesAmplitude90.Value = 32;
			cbShift90.Checked = false;
			cbWaves90.Checked = true;
			
			// Picks the palette point at the top-left corner, the same point LoadState uses when
			// no stored color position exists.
			colorPicker.PickColor(new Point(0, 0));
			cbTransparentWavesColor.Checked = false;
		}

	    #region MyParams

        public override PluginParameters Parameters
        {
            get
            {
                Color color = colorPicker.PickedColor;
                // When the transparency checkbox is on, Color.Transparent replaces the picked
                // color.
                if (cbTransparentWavesColor.Checked)
                    color = Color.Transparent;
                // A disabled group still passes its period and shift but an amplitude of 0; e.g.
                // cbWaves0 unchecked with amplitude 32 yields amplitude 0.
                return new WavesParameters(
                    (int)upWavesPeriod0.Value,
                    cbWaves0.Checked ? (int) upWavesAmplitude0.Value : 0,
                    cbShift0.Checked,
                    (int) upWavesPeriod90.Value,
                    cbWaves90.Checked ? (int) upWavesAmplitude90.Value : 0,
                    cbShift90.Checked,
                    color);
            }
        }
        public override bool IsSettingsNeutral
        {
            // Neutral only when both groups are off, which is exactly when Parameters carries
            // amplitude 0 for both.
            get { return !cbWaves0.Checked && !cbWaves90.Checked; }
        }
        #endregion
	    #region Waves slider value changed events
        private void OnColorPickerPickedColorChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }
        private void OnCbTransparentWavesColorCheckedChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }
        private void OnUpWavesPeriod0ValueChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }
        private void OnUpWavesAmplitude0ValueChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }
        private void OnUpWavesPeriod90ValueChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }
        private void OnUpWavesAmplitude90ValueChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }
	    #endregion
        #region Use waves checkbox checked events
	    private void OnUseWaves0CheckedChanged(object sender, EventArgs e)
	    {
	        // Greys out the group's period, amplitude and shift controls while the group is off;
	        // their values are kept and return when it is re-checked.
	        panel1.Enabled = cbWaves0.Checked;
	        InitiateSettingChangedEvent();
	    }
        private void OnUseWaves90CheckedChanged(object sender, EventArgs e)
        {
            panel2.Enabled = cbWaves90.Checked;
            InitiateSettingChangedEvent();  
        }
        private void OnShift0CheckedChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }
        private void OnShift90CheckedChanged(object sender, EventArgs e)
        {
            InitiateSettingChangedEvent();
        }
        #endregion

        /// <summary>
        /// Each key falls back to the control default when absent. int.Parse and bool.Parse throw
        /// on malformed strings, and a NumericUpDown throws for a value outside its range, so the
        /// stored strings must match what SaveState writes.
        /// </summary>
        public override void LoadState(DialogState state)
		{
			upWavesPeriod0.Value = int.Parse(state.GetControlState("upWavesPeriod0",
				"16"));
			upWavesAmplitude0.Value = int.Parse(state.GetControlState("upWavesAmplitude0",
				"32"));
			cbWaves0.Checked = bool.Parse(state.GetControlState("cbWaves0",
				bool.TrueString));
			cbShift0.Checked = bool.Parse(state.GetControlState("cbShift0",
				bool.FalseString));
			upWavesPeriod90.Value = int.Parse(state.GetControlState("upWavesPeriod90",
				"16"));
			upWavesAmplitude90.Value = int.Parse(state.GetControlState("upWavesAmplitude90",
				"32"));
			cbShift90.Checked = bool.Parse(state.GetControlState("cbShift90",
				bool.FalseString));
			cbWaves90.Checked = bool.Parse(state.GetControlState("cbWaves90",
				bool.TrueString));
			
			// The color position is stored as a fraction of the picker size and scaled by the
			// current size; e.g. a stored 0.5 with a width of 300 gives X = 150.
			int clrPickX = (int)(float.Parse(state.GetControlState("nColorX",
				"0"))
			        * colorPicker.Width);
			int clrPickY = (int)(float.Parse(state.GetControlState("nColorY",
				"0"))
			        * colorPicker.Height);
			colorPicker.PickColor(new Point(clrPickX, clrPickY));
			cbTransparentWavesColor.Checked = bool.Parse(state.GetControlState("cbTransparentWavesColor",
				bool.FalseString));
		}

		public override DialogState SaveState()
		{
			DialogState state = new DialogState();
			state.AddControlState("cbWaves0", cbWaves0.Checked.ToString());
			state.AddControlState("cbWaves90", cbWaves90.Checked.ToString());
			state.AddControlState("upWavesPeriod0", upWavesPeriod0.Value.ToString());
			state.AddControlState("upWavesAmplitude0", upWavesAmplitude0.Value.ToString());
			state.AddControlState("cbShift0", cbShift0.Checked.ToString());
			state.AddControlState("upWavesPeriod90", upWavesPeriod90.Value.ToString());
			state.AddControlState("upWavesAmplitude90", upWavesAmplitude90.Value.ToString());
			state.AddControlState("cbShift90", cbShift90.Checked.ToString());
			// Stores the picked point relative to the picker size so it survives a resize of the
			// docked picker; e.g. X = 142 in a 284-wide picker is saved as 0.5.
			float px = colorPicker.PickedLocation.X / (float) colorPicker.Width;
			float py = colorPicker.PickedLocation.Y / (float) colorPicker.Height;
			state.AddControlState("nColorX", px.ToString());
			state.AddControlState("nColorY", py.ToString());
			state.AddControlState("cbTransparentWavesColor", cbTransparentWavesColor.Checked.ToString());
			return state;
		}
    }
}
