/*
 * Provides the settings panel for the contrast filter: a track bar from -255 to 255, a label
 * showing its signed value, and two colour swatches. Moving the bar updates the label and raises
 * the setting-changed event, and the host then reads Parameters, which turns the bar value into
 * the multiplier used by ContrastColorFilter. The bar value is also saved and restored through
 * DialogState.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	[ToolboxItem(false)]
	public sealed class ContrastSettings : PluginSettingsEditor
	{
		public ContrastSettings()
		{
			InitializeComponent();
		}

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Component Initialization Code

		private System.ComponentModel.IContainer components;
		private Dranefen.GUI.HorizontalTrackBar barContrast;
		private Dranefen.GUI.Panel cntrBK;
		private System.Windows.Forms.Panel pnlContrastBK;
		private Dranefen.GUI.Panel cntrFR;
		private System.Windows.Forms.Panel pnlContrastFR;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label lblContrast;

		private void InitializeComponent()
		{
			this.barContrast = new Dranefen.GUI.HorizontalTrackBar();
			this.cntrBK = new Dranefen.GUI.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pnlContrastBK = new System.Windows.Forms.Panel();
			this.cntrFR = new Dranefen.GUI.Panel();
			this.pnlContrastFR = new System.Windows.Forms.Panel();
			this.lblContrast = new System.Windows.Forms.Label();
			this.cntrBK.SuspendLayout();
			this.cntrFR.SuspendLayout();
			this.SuspendLayout();
			// 
			// barContrast
			// 
			this.barContrast.Anchor = (AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right;
			this.barContrast.BaseColor = Color.Black;
			this.barContrast.CustomValues = null;
			this.barContrast.Font = new Font("Arial", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
			this.barContrast.ImageList = null;
			this.barContrast.LargeChange = 10;
			this.barContrast.LineRulerThickness = ((byte)(1));
			this.barContrast.Location = new Point(34, 2);
			this.barContrast.Maximum = 255;
			this.barContrast.Minimum = -255;
			this.barContrast.Name = "barContrast";
			this.barContrast.Pushed = false;
			this.barContrast.RulersColor = Color.FromArgb(((byte)(72)), ((byte)(82)), ((byte)(92)));
			this.barContrast.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Composite;
			this.barContrast.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.barContrast.Size = new Size(201, 26);
			this.barContrast.TabIndex = 10;
			this.barContrast.Text = "0";
			this.barContrast.TextAlign = ContentAlignment.MiddleCenter;
			this.barContrast.ValuesFormat = "POINT n0";
			this.barContrast.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.OnSettingChanged);
			// 
			// cntrBK
			// 
			this.cntrBK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cntrBK.BaseColor = Color.White;
			this.cntrBK.BaseColorType = Dranefen.GUI.SkinType.DefaultMenuColor;
			this.cntrBK.Controls.Add(this.panel2);
			this.cntrBK.Controls.Add(this.pnlContrastBK);
			this.cntrBK.Location = new Point(241, 3);
			this.cntrBK.Name = "cntrBK";
			this.cntrBK.Size = new Size(24, 24);
			this.cntrBK.TabIndex = 16;
			this.cntrBK.TabStop = false;
			this.cntrBK.Text = null;
			this.cntrBK.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// panel2
			// 
			this.panel2.BackColor = Color.Black;
			this.panel2.Dock = DockStyle.Right;
			this.panel2.Location = new Point(7, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(7, 14);
			this.panel2.TabIndex = 17;
			// 
			// pnlContrastBK
			// 
			this.pnlContrastBK.BackColor = Color.FromArgb(((byte)(255)), ((byte)(255)), ((byte)(255)));
			this.pnlContrastBK.Dock = DockStyle.Fill;
			this.pnlContrastBK.Location = new Point(0, 0);
			this.pnlContrastBK.Name = "pnlContrastBK";
			this.pnlContrastBK.Size = new Size(14, 14);
			this.pnlContrastBK.TabIndex = 0;
			// 
			// cntrFR
			// 
			this.cntrFR.BaseColor = Color.White;
			this.cntrFR.BaseColorType = Dranefen.GUI.SkinType.DefaultMenuColor;
			this.cntrFR.Controls.Add(this.pnlContrastFR);
			this.cntrFR.Location = new Point(4, 3);
			this.cntrFR.Name = "cntrFR";
			this.cntrFR.Size = new Size(24, 24);
			this.cntrFR.TabIndex = 15;
			this.cntrFR.TabStop = false;
			this.cntrFR.Text = null;
			this.cntrFR.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// pnlContrastFR
			// 
			this.pnlContrastFR.BackColor = Color.DarkGray;
			this.pnlContrastFR.Dock = DockStyle.Fill;
			this.pnlContrastFR.Location = new Point(0, 0);
			this.pnlContrastFR.Name = "pnlContrastFR";
			this.pnlContrastFR.Size = new Size(14, 14);
			this.pnlContrastFR.TabIndex = 0;
			// 
			// lblContrast
			// 
			this.lblContrast.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.lblContrast.Location = new Point(265, 3);
			this.lblContrast.Name = "lblContrast";
			this.lblContrast.Size = new Size(33, 22);
			this.lblContrast.TabIndex = 28;
			this.lblContrast.Text = "0";
			this.lblContrast.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// ContrastSettings
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.lblContrast);
			this.Controls.Add(this.cntrBK);
			this.Controls.Add(this.cntrFR);
			this.Controls.Add(this.barContrast);
			this.Name = "ContrastSettings";
			this.Size = new Size(300, 30);
			this.cntrBK.ResumeLayout(false);
			this.cntrFR.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region Reset settings

		public override bool CanResetSettings
		{
			get { return true; }
		}

		public override void ResetSettings()
		{
			this.barContrast.Value = 0;
		}

		#endregion

		#region IPluginSettingsEditor Members

		public override PluginParameters Parameters
		{
			get
			{
				// Maps the bar value to a multiplier: -255 gives 1/256 ≈ 0.004 (almost flat grey),
				// 0 gives exactly 1.0 and 255 gives 511/256 ≈ 1.996.
				return new ContrastParameters((barContrast.Value + 256.0f) / 256.0f);
			}
		}

		public override bool IsSettingsNeutral
		{
			get
			{
				// Zero is the value that maps to a factor of 1.0, which leaves pixels as they are.
				return barContrast.Value == 0;
			}
		}

		private void OnSettingChanged(object sender, EventArgs e)
		{
			string lbText = barContrast.Value.ToString();
			// Only positive values get an explicit "+", because negative numbers already carry
			// their sign and zero shows as "0".
			if (barContrast.Value > 0)
				lbText = "+" + lbText;
			lblContrast.Text = lbText;

			this.InitiateSettingChangedEvent();
		}

		#endregion

		#region State

		public override void LoadState(DialogState state)
		{
			// The key must match the one written by SaveState. A stored value that is not an
			// integer makes int.Parse throw, while a missing key falls back to "0".
			barContrast.Value = int.Parse(state.GetControlState("barContrast", "0"));
		}

		public override DialogState SaveState()
		{
			DialogState ds = new DialogState();
			ds.AddControlState("barContrast", barContrast.Value.ToString());

			return ds;
		}

		#endregion
	}
}
