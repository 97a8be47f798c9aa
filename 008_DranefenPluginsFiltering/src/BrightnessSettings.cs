/*
 * Provides the settings editor for brightness: one track bar from -128 to 128 whose value becomes
 * the plugin parameters, counts as neutral at zero and is saved and restored as an integer string.
 * Moving the bar updates the value label and raises the setting-changed notification.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	[ToolboxItem(false)]
	public sealed class BrightnessSettings : PluginSettingsEditor
	{
		public BrightnessSettings()
		{
			InitializeComponent();
		}

		private IContainer components;

		private HorizontalTrackBar trackBar_BrightnessValue;

		private Dranefen.GUI.Panel panel2;

		private System.Windows.Forms.Panel panel_BrightnessColorSample;

		private Dranefen.GUI.Panel panel1;

		private System.Windows.Forms.Panel panel_ColorSample;

		private System.Windows.Forms.Label label_Value;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The track bar's ValueChanged handler rewrites the label, putting a resource-string
		/// prefix only before positive values, and then raises the setting-changed event.
		/// </summary>
		private void InitializeComponent()
		{
			panel2 = new Dranefen.GUI.Panel();
			panel_ColorSample = new System.Windows.Forms.Panel();
			panel1 = new Dranefen.GUI.Panel();
			panel_BrightnessColorSample = new System.Windows.Forms.Panel();
			trackBar_BrightnessValue = new HorizontalTrackBar();
			label_Value = new System.Windows.Forms.Label();
			panel2.SuspendLayout();
			panel1.SuspendLayout();
			SuspendLayout();
			panel2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			panel2.BaseColor = Color.White;
			panel2.BaseColorType = SkinType.Text;
			panel2.Controls.Add(panel_ColorSample);
			panel2.Location = new Point(241, 3);
			panel2.Name = StringResources.Get(173318513);
			panel2.Size = new Size(24, 24);
			panel2.TabIndex = 16;
			panel2.TabStop = false;
			panel2.Text = StringResources.Get(173318474);
			panel2.TextAlign = ContentAlignment.MiddleCenter;
			panel_ColorSample.BackColor = Color.White;
			panel_ColorSample.Dock = DockStyle.Fill;
			panel_ColorSample.Location = new Point(0, 0);
			panel_ColorSample.Name = StringResources.Get(173321457);
			panel_ColorSample.Size = new Size(14, 14);
			panel_ColorSample.TabIndex = 0;
			panel1.BaseColor = Color.White;
			panel1.BaseColorType = SkinType.Text;
			panel1.Controls.Add(panel_BrightnessColorSample);
			panel1.Enabled = false;
			panel1.Location = new Point(4, 3);
			panel1.Name = StringResources.Get(173321408);
			panel1.Size = new Size(24, 24);
			panel1.TabIndex = 15;
			panel1.TabStop = false;
			panel1.Text = StringResources.Get(173318474);
			panel1.TextAlign = ContentAlignment.MiddleCenter;
			panel_BrightnessColorSample.BackColor = Color.Black;
			panel_BrightnessColorSample.Dock = DockStyle.Fill;
			panel_BrightnessColorSample.Location = new Point(0, 0);
			panel_BrightnessColorSample.Name = StringResources.Get(173321437);
			panel_BrightnessColorSample.Size = new Size(14, 14);
			panel_BrightnessColorSample.TabIndex = 0;
			trackBar_BrightnessValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			trackBar_BrightnessValue.BaseColor = Color.Black;
			trackBar_BrightnessValue.CustomValues = null;
			trackBar_BrightnessValue.Font = new Font(StringResources.Get(173319248), 6.75f, FontStyle.Regular, GraphicsUnit.Point, 177);
			trackBar_BrightnessValue.ImageList = null;
			trackBar_BrightnessValue.LargeChange = 10;
			trackBar_BrightnessValue.LineRulerThickness = 1;
			trackBar_BrightnessValue.Location = new Point(34, 2);
			trackBar_BrightnessValue.Maximum = 128;
			trackBar_BrightnessValue.Minimum = -128;
			trackBar_BrightnessValue.Name = StringResources.Get(173321516);
			trackBar_BrightnessValue.Pushed = false;
			trackBar_BrightnessValue.RulersColor = Color.FromArgb(72, 82, 92);
			trackBar_BrightnessValue.RulersType = TrackBarBase.RulerTypes.Line;
			trackBar_BrightnessValue.ShadowEnabled = ExpandedBoolean.True;
			trackBar_BrightnessValue.Size = new Size(201, 26);
			trackBar_BrightnessValue.TabIndex = 7;
			trackBar_BrightnessValue.Text = StringResources.Get(173319370);
			trackBar_BrightnessValue.TextAlign = ContentAlignment.MiddleCenter;
			trackBar_BrightnessValue.ValuesFormat = StringResources.Get(173319378);
			trackBar_BrightnessValue.ValueChanged += delegate
			{
				string text = trackBar_BrightnessValue.Value.ToString();
				if (trackBar_BrightnessValue.Value > 0)
				{
					text = StringResources.Get(173319564) + text;
				}
				label_Value.Text = text;
				InitiateSettingChangedEvent();
			};
			label_Value.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			label_Value.Location = new Point(265, 3);
			label_Value.Name = StringResources.Get(173321528);
			label_Value.Size = new Size(33, 22);
			label_Value.TabIndex = 29;
			label_Value.Text = StringResources.Get(173319370);
			label_Value.TextAlign = ContentAlignment.MiddleLeft;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(label_Value);
			Controls.Add(panel2);
			Controls.Add(panel1);
			Controls.Add(trackBar_BrightnessValue);
			Name = StringResources.Get(173321492);
			Size = new Size(300, 30);
			panel2.ResumeLayout(false);
			panel1.ResumeLayout(false);
			ResumeLayout(false);
		}

		public override bool CanResetSettings
		{
			get
			{
				return true;
			}
		}

		public override void ResetSettings()
		{
			trackBar_BrightnessValue.Value = 0;
		}

		public override PluginParameters Parameters
		{
			get
			{
				return new BrightnessParameters(trackBar_BrightnessValue.Value);
			}
		}

		public override bool IsSettingsNeutral
		{
			get
			{
				return trackBar_BrightnessValue.Value == 0;
			}
		}

		public override void LoadState(DialogState state)
		{
			// The text is parsed back as an integer, matching the ToString in SaveState; text that
			// is not an integer makes int.Parse throw.
			trackBar_BrightnessValue.Value = int.Parse(state.GetControlState(StringResources.Get(173321516), StringResources.Get(173319370)));
		}

		public override DialogState SaveState()
		{
			DialogState dialogState = new DialogState();
			dialogState.AddControlState(StringResources.Get(173321516), trackBar_BrightnessValue.Value.ToString());
			return dialogState;
		}
	}
}
