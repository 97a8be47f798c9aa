/*
 * Builds a settings panel for hue, saturation and brightness, where each channel has a slider, a
 * check box and a signed value label. When a slider moves, its handler suspends events, rewrites
 * the label (for example "+25" or "-5"), checks the matching box and then calls
 * ResumeEvents(true). Toggling a box raises the setting-changed event directly. Parameters and
 * IsSettingsNeutral read the same controls with the same scaling. SaveState and LoadState store
 * the six control values as text under fixed keys.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Dranefen.PluginsInterface;
using Dranefen.GUI;

namespace Dranefen.Plugins.Filtering {
	/// <summary>
	/// Designer provider for editing <code>AdjustHSVFilter</code> plug-in settings.
	/// </summary>
	[ToolboxItem(false)]
	public sealed class AdjustHSVSettings : PluginSettingsEditor {
		public AdjustHSVSettings() {
			InitializeComponent();
		}

		private System.ComponentModel.IContainer components;
		private Dranefen.GUI.CheckBox checkBoxHue;
		private Dranefen.GUI.HorizontalTrackBar trackBarSaturation;
		private System.Windows.Forms.Label valueSaturationLabel;

		private Dranefen.GUI.HorizontalTrackBar trackBarHue;
		private System.Windows.Forms.Label valueHueLabel;
		private Dranefen.GUI.CheckBox checkBoxSaturation;

		private Dranefen.GUI.CheckBox checkBoxBrightness;
		private Dranefen.GUI.HorizontalTrackBar trackBarBrightness;
		private System.Windows.Forms.Label valueBrightnessLabel;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer

		/// <summary>
		/// Sets the slider ranges: hue runs from -180 to 180, while saturation and brightness run
		/// from -100 to 400.
		/// </summary>
		private void InitializeComponent() {
			this.checkBoxSaturation = new Dranefen.GUI.CheckBox();
			this.checkBoxHue = new Dranefen.GUI.CheckBox();
			this.trackBarSaturation = new Dranefen.GUI.HorizontalTrackBar();
			this.valueSaturationLabel = new System.Windows.Forms.Label();
			this.trackBarHue = new Dranefen.GUI.HorizontalTrackBar();
			this.valueHueLabel = new System.Windows.Forms.Label();
			this.checkBoxBrightness = new Dranefen.GUI.CheckBox();
			this.trackBarBrightness = new Dranefen.GUI.HorizontalTrackBar();
			this.valueBrightnessLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// checkBoxSaturation
			//
			this.checkBoxSaturation.Checked = true;
			this.checkBoxSaturation.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSaturation.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.checkBoxSaturation.Location = new System.Drawing.Point(3, 36);
			this.checkBoxSaturation.Name = "checkBoxSaturation";
			this.checkBoxSaturation.Pushed = false;
			this.checkBoxSaturation.Size = new System.Drawing.Size(75, 17);
			this.checkBoxSaturation.SkinPath = "CheckBoxes\\16pxGeneric";
			this.checkBoxSaturation.TabIndex = 2;
			this.checkBoxSaturation.Text = "Saturation:";
			this.checkBoxSaturation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.checkBoxSaturation.ThreeState = false;
			this.checkBoxSaturation.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.CheckedValueChanged);
			//
			// checkBoxHue
			//
			this.checkBoxHue.Checked = true;
			this.checkBoxHue.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxHue.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.checkBoxHue.Location = new System.Drawing.Point(3, 8);
			this.checkBoxHue.Name = "checkBoxHue";
			this.checkBoxHue.Pushed = false;
			this.checkBoxHue.Size = new System.Drawing.Size(44, 17);
			this.checkBoxHue.SkinPath = "CheckBoxes\\16pxGeneric";
			this.checkBoxHue.TabIndex = 0;
			this.checkBoxHue.Text = "Hue:";
			this.checkBoxHue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.checkBoxHue.ThreeState = false;
			this.checkBoxHue.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.CheckedHueChanged);
			//
			// trackBarSaturation
			//
			this.trackBarSaturation.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.trackBarSaturation.BaseColor = System.Drawing.Color.Empty;
			this.trackBarSaturation.CustomValues = null;
			this.trackBarSaturation.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.trackBarSaturation.ImageList = null;
			this.trackBarSaturation.LargeChange = 10;
			this.trackBarSaturation.LineRulerThickness = ((byte)(1));
			this.trackBarSaturation.Location = new System.Drawing.Point(79, 32);
			this.trackBarSaturation.Maximum = 400;
			this.trackBarSaturation.Minimum = -100;
			this.trackBarSaturation.Name = "trackBarSaturation";
			this.trackBarSaturation.Pushed = false;
			this.trackBarSaturation.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.trackBarSaturation.RulersType = (Dranefen.GUI.TrackBarBase.RulerTypes) ((Dranefen.GUI.TrackBarBase.RulerTypes.Left | Dranefen.GUI.TrackBarBase.RulerTypes.Right));
			this.trackBarSaturation.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.trackBarSaturation.Size = new System.Drawing.Size(177, 26);
			this.trackBarSaturation.TabIndex = 3;
			this.trackBarSaturation.Text = "0";
			this.trackBarSaturation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackBarSaturation.ValuesFormat = "D";
			this.trackBarSaturation.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(delegate(object sender, EventArgs e) {
				SuspendEvents();
				valueSaturationLabel.Text = (trackBarSaturation.Value > 0) ? "+" + string.Format("{0}", trackBarSaturation.Value) : string.Format("{0}", trackBarSaturation.Value);
				this.checkBoxSaturation.Checked = true;
				ResumeEvents(true);
			});
			//
			// valueSaturationLabel
			//
			this.valueSaturationLabel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.valueSaturationLabel.AutoSize = true;
			this.valueSaturationLabel.Location = new System.Drawing.Point(257, 36);
			this.valueSaturationLabel.Name = "valueSaturationLabel";
			this.valueSaturationLabel.Size = new System.Drawing.Size(21, 13);
			this.valueSaturationLabel.TabIndex = 23;
			this.valueSaturationLabel.Text = "100";
			this.valueSaturationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// trackBarHue
			//
			this.trackBarHue.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.trackBarHue.BaseColor = System.Drawing.Color.Empty;
			this.trackBarHue.CustomValues = null;
			this.trackBarHue.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.trackBarHue.ImageList = null;
			this.trackBarHue.LargeChange = 10;
			this.trackBarHue.LineRulerThickness = ((byte)(1));
			this.trackBarHue.Location = new System.Drawing.Point(79, 3);
			this.trackBarHue.Maximum = 180;
			this.trackBarHue.Minimum = -180;
			this.trackBarHue.Name = "trackBarHue";
			this.trackBarHue.Pushed = false;
			this.trackBarHue.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.trackBarHue.RulersType = (Dranefen.GUI.TrackBarBase.RulerTypes) ((Dranefen.GUI.TrackBarBase.RulerTypes.Left | Dranefen.GUI.TrackBarBase.RulerTypes.Right));
			this.trackBarHue.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.trackBarHue.Size = new System.Drawing.Size(177, 26);
			this.trackBarHue.TabIndex = 1;
			this.trackBarHue.Text = "0";
			this.trackBarHue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackBarHue.ValuesFormat = "D";
			this.trackBarHue.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(delegate(object sender, EventArgs e) {
				SuspendEvents();
				valueHueLabel.Text = (trackBarHue.Value > 0) ? "+" + string.Format("{0}", trackBarHue.Value) : string.Format("{0}", trackBarHue.Value);
				this.checkBoxHue.Checked = true;
				ResumeEvents(true);
			});
			//
			// valueHueLabel
			//
			this.valueHueLabel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.valueHueLabel.AutoSize = true;
			this.valueHueLabel.Location = new System.Drawing.Point(257, 8);
			this.valueHueLabel.Name = "valueHueLabel";
			this.valueHueLabel.Size = new System.Drawing.Size(17, 13);
			this.valueHueLabel.TabIndex = 21;
			this.valueHueLabel.Text = "-5";
			this.valueHueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// checkBoxBrightness
			//
			this.checkBoxBrightness.Checked = true;
			this.checkBoxBrightness.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxBrightness.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.checkBoxBrightness.Location = new System.Drawing.Point(3, 65);
			this.checkBoxBrightness.Name = "checkBoxBrightness";
			this.checkBoxBrightness.Pushed = false;
			this.checkBoxBrightness.Size = new System.Drawing.Size(70, 17);
			this.checkBoxBrightness.SkinPath = "CheckBoxes\\16pxGeneric";
			this.checkBoxBrightness.TabIndex = 4;
			this.checkBoxBrightness.Text = "Brightness:";
			this.checkBoxBrightness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.checkBoxBrightness.ThreeState = false;
			this.checkBoxBrightness.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.CheckBrightnessChanged);
			//
			// trackBarBrightness
			//
			this.trackBarBrightness.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.trackBarBrightness.BaseColor = System.Drawing.Color.Empty;
			this.trackBarBrightness.CustomValues = null;
			this.trackBarBrightness.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.trackBarBrightness.ImageList = null;
			this.trackBarBrightness.LargeChange = 10;
			this.trackBarBrightness.LineRulerThickness = ((byte)(1));
			this.trackBarBrightness.Location = new System.Drawing.Point(79, 61);
			this.trackBarBrightness.Maximum = 400;
			this.trackBarBrightness.Minimum = -100;
			this.trackBarBrightness.Name = "trackBarBrightness";
			this.trackBarBrightness.Pushed = false;
			this.trackBarBrightness.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.trackBarBrightness.RulersType = (Dranefen.GUI.TrackBarBase.RulerTypes) ((Dranefen.GUI.TrackBarBase.RulerTypes.Left | Dranefen.GUI.TrackBarBase.RulerTypes.Right));
			this.trackBarBrightness.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.trackBarBrightness.Size = new System.Drawing.Size(177, 26);
			this.trackBarBrightness.TabIndex = 5;
			this.trackBarBrightness.Text = "0";
			this.trackBarBrightness.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackBarBrightness.ValuesFormat = "D";
			this.trackBarBrightness.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(delegate(object sender, EventArgs e) {
				SuspendEvents();
				valueBrightnessLabel.Text = (trackBarBrightness.Value > 0) 
					? "+" + string.Format("{0}", trackBarBrightness.Value) : string.Format("{0}", trackBarBrightness.Value);
				this.checkBoxBrightness.Checked = true;
				ResumeEvents(true);
			});
			//
			// valueBrightnessLabel
			//
			this.valueBrightnessLabel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.valueBrightnessLabel.AutoSize = true;
			this.valueBrightnessLabel.Location = new System.Drawing.Point(257, 65);
			this.valueBrightnessLabel.Name = "valueBrightnessLabel";
			this.valueBrightnessLabel.Size = new System.Drawing.Size(21, 13);
			this.valueBrightnessLabel.TabIndex = 27;
			this.valueBrightnessLabel.Text = "100";
			this.valueBrightnessLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// AdjustHSVSettings
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.trackBarBrightness);
			this.Controls.Add(this.valueBrightnessLabel);
			this.Controls.Add(this.trackBarSaturation);
			this.Controls.Add(this.valueSaturationLabel);
			this.Controls.Add(this.trackBarHue);
			this.Controls.Add(this.valueHueLabel);
			this.Controls.Add(this.checkBoxSaturation);
			this.Controls.Add(this.checkBoxHue);
			this.Controls.Add(this.checkBoxBrightness);
			this.Name = "AdjustHSVSettings";
			this.Size = new System.Drawing.Size(300, 90);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		/// <summary>
		/// Returns always <c>TRUE</c>.
		/// </summary>
		public override bool CanResetSettings {
			get { return true; }
		}
		/// <summary>
		/// Reset settings.
		/// </summary>
		public override void ResetSettings() {
			// The boxes are checked before the sliders are zeroed, so the result is all channels
			// enabled with no change. Zeroing a slider that moves also checks its box through the
			// slider's handler.
			checkBoxHue.Checked = checkBoxSaturation.Checked = checkBoxBrightness.Checked = true;
			trackBarBrightness.Value = trackBarSaturation.Value = trackBarHue.Value = 0;
		}

		/// <summary>
		/// Read plug-in filter parameters.
		/// </summary>
		public override PluginParameters Parameters {
			get {
				// An unchecked box gives 0 no matter where its slider sits. Hue passes through as
				// the raw slider value, while saturation and brightness are divided by 100. For
				// example, a saturation slider at 250 gives 2.5f, and one at -100 gives -1.0f.
				float hueChange = (checkBoxHue.Checked) ? trackBarHue.Value : 0;
				float saturationChange = (checkBoxSaturation.Checked) ? (float) trackBarSaturation.Value / 100.0f : 0.0f;
				float brightnessChange = (checkBoxBrightness.Checked) ? (float) trackBarBrightness.Value / 100.0f : 0.0f;
				return new AdjustHSVParameters(hueChange, saturationChange, brightnessChange);
			}
		}
		/// <summary>
		/// Gets whether current HSV settings are neutral.
		/// </summary>
		public override bool IsSettingsNeutral {
			get {
				float hueChange = (checkBoxHue.Checked) ? trackBarHue.Value : 0;
				float saturationChange = (checkBoxSaturation.Checked) ? (float) trackBarSaturation.Value / 100.0f : 0.0f;
				float brightnessChange = (checkBoxBrightness.Checked) ? (float) trackBarBrightness.Value / 100.0f : 0.0f;
				// The exact float comparison works because 0 divided by 100 is exactly 0.0f. The
				// settings count as neutral only when every enabled slider is at 0.
				return hueChange == 0.0f && saturationChange == 0.0f && brightnessChange == 0.0f;
			}
		}

		/// <summary>
		/// All three box handlers share one body and only notify that a setting changed. They are
		/// wired to their boxes in InitializeComponent.
		/// </summary>
		private void CheckedHueChanged(object sender, EventArgs e) {
			InitiateSettingChangedEvent();
		}
		private void CheckedValueChanged(object sender, EventArgs e) {
			InitiateSettingChangedEvent();
		}
		private void CheckBrightnessChanged(object sender, EventArgs e) {
			InitiateSettingChangedEvent();
		}

		public override void LoadState(Dranefen.General.Controls.DialogState state) {
			// Missing keys fall back to checked and zero, while malformed text makes bool.Parse or
			// int.Parse throw. Keys must match those written by SaveState.
			// The sliders come first: moving one checks its box, so the boxes are set after them.
			this.trackBarHue.Value = int.Parse(state.GetControlState("trackBarHue", "0"));
			this.trackBarBrightness.Value = int.Parse(state.GetControlState("trackBarBrightness", "0"));
			this.trackBarSaturation.Value = int.Parse(state.GetControlState("trackBarSaturation", "0"));
			this.checkBoxHue.Checked = bool.Parse(state.GetControlState("checkBoxHue", bool.TrueString));
			this.checkBoxBrightness.Checked = bool.Parse(state.GetControlState("checkBoxBrightness", bool.TrueString));
			this.checkBoxSaturation.Checked = bool.Parse(state.GetControlState("checkBoxSaturation", bool.TrueString));
		}
		/// <summary>
		/// These key names must match the ones LoadState reads. The values are written as bool and
		/// int text so that bool.Parse and int.Parse can read them back.
		/// </summary>
		public override Dranefen.General.Controls.DialogState SaveState() {
			Dranefen.General.Controls.DialogState state = new Dranefen.General.Controls.DialogState();
			state.AddControlState("checkBoxHue", checkBoxHue.Checked.ToString());
			state.AddControlState("checkBoxBrightness", checkBoxBrightness.Checked.ToString());
			state.AddControlState("checkBoxSaturation", checkBoxSaturation.Checked.ToString());
			state.AddControlState("trackBarHue", trackBarHue.Value.ToString());
			state.AddControlState("trackBarBrightness", trackBarBrightness.Value.ToString());
			state.AddControlState("trackBarSaturation", trackBarSaturation.Value.ToString());
			return state;
		}
	}
}
