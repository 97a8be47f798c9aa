/*
 * Settings editor for the auto-brightness filter. A single track bar limited to 10–100 (default
 * 25) is converted into an AutoBrightnessParameters fraction on demand. Each slider move refreshes
 * the indicator label and raises the setting-changed event, and the slider value is saved to and
 * restored from a DialogState entry.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Dranefen.Plugins.Filtering
{	
	[ToolboxItem(false)]
	public sealed class AutoBrightnessSettings : Dranefen.PluginsInterface.PluginSettingsEditor
	{
		public AutoBrightnessSettings()
		{
			InitializeComponent();
		}

		private IContainer components;
		private Dranefen.GUI.HorizontalTrackBar trackBarLightness;
		private Label lblSettingIndicator;
		private Label lblLightness;

		#region IDisposable

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.lblSettingIndicator = new Label();
			this.trackBarLightness = new Dranefen.GUI.HorizontalTrackBar();
			this.lblLightness = new Label();
			this.SuspendLayout();
			// 
			// lblSettingIndicator
			// 
			this.lblSettingIndicator.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.lblSettingIndicator.Location = new Point(261, 7);
			this.lblSettingIndicator.Name = ap.cv(173319747);
			this.lblSettingIndicator.Size = new Size(37, 15);
			this.lblSettingIndicator.TabIndex = 9;
			this.lblSettingIndicator.Text = ap.cv(173319773);
			this.lblSettingIndicator.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// trackBarLightness
			// 
			this.trackBarLightness.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.trackBarLightness.BaseColor = Color.Empty;
			this.trackBarLightness.CustomValues = null;
			this.trackBarLightness.Font = new Font(ap.cv(173319248), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
			this.trackBarLightness.ImageList = null;
			this.trackBarLightness.LineRulerThickness = ((byte)(1));
			this.trackBarLightness.Location = new Point(61, 2);
			this.trackBarLightness.Maximum = 100;
			this.trackBarLightness.Minimum = 10;
			this.trackBarLightness.Name = ap.cv(173319843);
			this.trackBarLightness.Pushed = false;
			this.trackBarLightness.RulersColor = Color.FromArgb(72, 82, 92);
			this.trackBarLightness.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Line;
			this.trackBarLightness.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.trackBarLightness.Size = new Size(198, 26);
			this.trackBarLightness.TabIndex = 13;
			this.trackBarLightness.Text = ap.cv(173319868);
			this.trackBarLightness.TextAlign = ContentAlignment.MiddleCenter;
			this.trackBarLightness.Value = 25;
			this.trackBarLightness.ValuesFormat = ap.cv(173319378);
			this.trackBarLightness.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.HandleValueChanged);
			// 
			// lblLightness
			// 
			this.lblLightness.AutoSize = true;
			this.lblLightness.Location = new Point(3, 7);
			this.lblLightness.Name = ap.cv(173319813);
			this.lblLightness.Size = new Size(57, 13);
			this.lblLightness.TabIndex = 15;
			this.lblLightness.Text = ap.cv(173319832);
			// 
			// AutoBrightnessSettings
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.trackBarLightness);
			this.Controls.Add(this.lblSettingIndicator);
			this.Controls.Add(this.lblLightness);
			this.Name = ap.cv(173319927);
			this.Size = new Size(300, 30);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region ISimpleEditor

		public override bool CanResetSettings { get { return true; } }

		public override void ResetSettings()
		{
			trackBarLightness.Value = 25;
		}

		public override Dranefen.PluginsInterface.PluginParameters Parameters
		{
			get
			{
				// Maps the slider linearly onto 0.109–1.0: value 10 gives (9.9 + 1) / 100 = 0.109,
				// the default 25 gives 25.75 / 100 = 0.2575, and 100 gives exactly 1.0.
				return new
					AutoBrightnessParameters(((trackBarLightness.Value * 0.99f) + 1f) / 100f);
			}
		}

		#endregion ISimpleEditor

		#region Event handlers

		private void HandleValueChanged(object sender, System.EventArgs e)
		{
			lblSettingIndicator.Text = string.Format(ap.cv(173319572), trackBarLightness.Value.ToString());
			InitiateSettingChangedEvent();
		}

		#endregion

		#region Last state preservation

		public override void LoadState(Dranefen.General.Controls.DialogState state)
		{
			// The stored text goes through int.Parse, so a non-numeric entry throws
			// FormatException rather than leaving the slider as it was.
			trackBarLightness.Value = int.Parse(state.GetControlState(ap.cv(173319843), ap.cv(173319868)));
		}

		public override Dranefen.General.Controls.DialogState SaveState()
		{
			Dranefen.General.Controls.DialogState res = new
				Dranefen.General.Controls.DialogState();
			res.AddControlState(ap.cv(173319843), trackBarLightness.Value.ToString());
			return res;
		}

		#endregion
	}
}
