/*
 * A settings panel for the sharpen filter, with two sliders: radius (1 to 5) and attenuation (1 to
 * 15). Moving either slider updates the number label to its right and raises the settings-changed
 * notification. Parameters packs the current slider values into a SharpenParameters object.
 * SaveState and LoadState store each value as text, keyed by that slider's control name, so that
 * the dialog can restore it later.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Dranefen.General;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	[ToolboxItem(false)]
	public sealed class SharpenSettings : PluginSettingsEditor
	{
		public SharpenSettings()
		{
			InitializeComponent();
		}

		public override bool CanResetSettings
		{
			get { return true; }
		}

		public override void ResetSettings()
		{
			// One is the Minimum of both sliders, so a reset moves each slider to its lowest
			// setting.
			radiusSlider.Value = 1;
			attenuationSlider.Value = 1;
		}

		public override PluginParameters Parameters
		{
			get
			{
				// A new object is built on every read, so a caller holds a snapshot that later
				// slider moves do not change.
				return new SharpenParameters(radiusSlider.Value, attenuationSlider.Value);
			}
		}

		private void radiusSlider_ValueChanged(object sender, EventArgs e)
		{
			// The value label is refreshed before the notification is raised, so listeners see a
			// label that already matches the slider.
			radiusValue.Text = String.Format(L.cs8248e, radiusSlider.Value);
			InitiateSettingChangedEvent();
		}

		public override void LoadState(General.Controls.DialogState state)
		{
			// The keys are the same ones SaveState writes; a stored value that is not an integer
			// makes Int32.Parse throw a FormatException.
			radiusSlider.Value = Int32.Parse(state.GetControlState(L.cs8248e8, L.cs8248ec));
			attenuationSlider.Value = Int32.Parse(state.GetControlState(L.cs8248f2, L.cs8248ec));
		}

		public override General.Controls.DialogState SaveState()
		{
			General.Controls.DialogState state = new General.Controls.DialogState();

			int radiusValue = radiusSlider.Value,
				attenuationValue= attenuationSlider.Value;

			state.AddControlState(L.cs8248e8, radiusValue.ToString());
			state.AddControlState(L.cs8248f2, attenuationValue.ToString());

			return state;
		}

		private void attenuationSlider_ValueChanged(object sender, EventArgs e)
		{
			attenuationValue.Text = String.Format(L.cs8248e, attenuationSlider.Value);
			InitiateSettingChangedEvent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		///<summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.attenuationLabel = new System.Windows.Forms.Label();
			this.radiusValue = new System.Windows.Forms.Label();
			this.attenuationValue = new System.Windows.Forms.Label();
			this.attenuationSlider = new Dranefen.GUI.HorizontalTrackBar();
			this.radiusSlider = new Dranefen.GUI.HorizontalTrackBar();
			this.SuspendLayout();
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.AutoSize = true;
			this.descriptionLabel.Location = new System.Drawing.Point(3, 7);
			this.descriptionLabel.Name = L.cs8017d;
			this.descriptionLabel.Size = new System.Drawing.Size(43, 13);
			this.descriptionLabel.TabIndex = 3;
			this.descriptionLabel.Text = L.cs8249e;
			// 
			// attenuationLabel
			// 
			this.attenuationLabel.AutoSize = true;
			this.attenuationLabel.Location = new System.Drawing.Point(3, 34);
			this.attenuationLabel.Name = L.cs82495;
			this.attenuationLabel.Size = new System.Drawing.Size(46, 13);
			this.attenuationLabel.TabIndex = 3;
			this.attenuationLabel.Text = L.cs8250e;
			// 
			// radiusValue
			// 
			this.radiusValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.radiusValue.AutoSize = true;
			this.radiusValue.Location = new System.Drawing.Point(259, 7);
			this.radiusValue.Name = L.cs824936;
			this.radiusValue.Size = new System.Drawing.Size(24, 13);
			this.radiusValue.TabIndex = 10;
			this.radiusValue.Text = L.cs825014;
			// 
			// attenuationValue
			// 
			this.attenuationValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.attenuationValue.AutoSize = true;
			this.attenuationValue.Location = new System.Drawing.Point(259, 34);
			this.attenuationValue.Name = L.cs825020;
			this.attenuationValue.Size = new System.Drawing.Size(24, 13);
			this.attenuationValue.TabIndex = 10;
			this.attenuationValue.Text = L.cs825014;
			// 
			// attenuationSlider
			// 
			this.attenuationSlider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.attenuationSlider.BaseColor = System.Drawing.Color.Empty;
			this.attenuationSlider.CustomValues = new string[0];
			this.attenuationSlider.Font = new System.Drawing.Font(L.cs82506, 7.25F);
			this.attenuationSlider.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.attenuationSlider.ImageList = null;
			this.attenuationSlider.LineRulerThickness = ((byte)(1));
			this.attenuationSlider.Location = new System.Drawing.Point(51, 31);
			this.attenuationSlider.Maximum = ((int)(15));
			this.attenuationSlider.Minimum = 1;
			this.attenuationSlider.Name = L.cs8248f2;
			this.attenuationSlider.Pushed = false;
			this.attenuationSlider.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.attenuationSlider.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.LineRuler;
			this.attenuationSlider.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.attenuationSlider.Size = new System.Drawing.Size(207, 26);
			this.attenuationSlider.TabIndex = 1;
			this.attenuationSlider.Text = L.cs8248ec;
			this.attenuationSlider.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.attenuationSlider.Value = 1;
			this.attenuationSlider.ValuesFormat = L.cs82509d;
			this.attenuationSlider.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.attenuationSlider_ValueChanged);
			// 
			// radiusSlider
			// 
			this.radiusSlider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.radiusSlider.BaseColor = System.Drawing.Color.Empty;
			this.radiusSlider.CustomValues = new string[0];
			this.radiusSlider.Font = new System.Drawing.Font(L.cs82506, 7.25F);
			this.radiusSlider.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.radiusSlider.ImageList = null;
			this.radiusSlider.LineRulerThickness = ((byte)(1));
			this.radiusSlider.Location = new System.Drawing.Point(51, 3);
			this.radiusSlider.Maximum = ((int)(5));
			this.radiusSlider.Minimum = 1;
			this.radiusSlider.Name = L.cs8248e8;
			this.radiusSlider.Pushed = false;
			this.radiusSlider.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.radiusSlider.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.LineRuler;
			this.radiusSlider.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.radiusSlider.Size = new System.Drawing.Size(207, 26);
			this.radiusSlider.TabIndex = 0;
			this.radiusSlider.Text = L.cs8248ec;
			this.radiusSlider.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.radiusSlider.Value = 1;
			this.radiusSlider.ValuesFormat = L.cs82509d;
			this.radiusSlider.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.radiusSlider_ValueChanged);
			// 
			// SharpenSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.attenuationSlider);
			this.Controls.Add(this.radiusSlider);
			this.Controls.Add(this.attenuationValue);
			this.Controls.Add(this.radiusValue);
			this.Controls.Add(this.attenuationLabel);
			this.Controls.Add(this.descriptionLabel);
			this.Name = L.cs82515;
			this.Size = new System.Drawing.Size(300, 60);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private Label descriptionLabel;
		private Label attenuationLabel;
		private System.ComponentModel.IContainer components;
		private GUI.HorizontalTrackBar radiusSlider;
		private GUI.HorizontalTrackBar attenuationSlider;
		private Label radiusValue;
		private Label attenuationValue;
	}
}
