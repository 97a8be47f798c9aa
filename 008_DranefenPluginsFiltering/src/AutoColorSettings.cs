/*
 * Settings editor for the auto-colour filter. The combo box picks a preset light, and index 19
 * switches to a custom colour. The swatch panel's BackColor always holds the effective colour, and
 * Parameters wraps it. Only in custom mode is the swatch enabled and opens a ColorDialog, whose
 * choice customColorValue keeps for reselecting custom. The index and swatch colour round-trip
 * through DialogState.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Dranefen.Plugins.Filtering
{
	[ToolboxItem(false)]
	public sealed class AutoColorSettings : Dranefen.PluginsInterface.PluginSettingsEditor
	{
		private IContainer components;
		private Label lblSourceLight;
		private System.Windows.Forms.Panel panelCustomColorOpenner;
		private ComboBox comboSourceLight;
		private Dranefen.GUI.Panel panelColorFrame;

		/// <summary>
		/// Starts as red, so choosing custom before ever opening the dialog yields pure red.
		/// </summary>
		Color customColorValue = Color.Red;

		public AutoColorSettings()
		{
			InitializeComponent();
			// Setting the index here fires comboSourceLight_SelectedIndexChanged, which colours
			// the swatch from the preset and raises a setting-changed event.
			comboSourceLight.SelectedIndex = 6;
		}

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
			this.lblSourceLight = new Label();
			this.panelCustomColorOpenner = new System.Windows.Forms.Panel();
			this.comboSourceLight = new ComboBox();
			this.panelColorFrame = new Dranefen.GUI.Panel();
			this.panelColorFrame.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblSourceLight
			// 
			this.lblSourceLight.AutoSize = true;
			this.lblSourceLight.Location = new Point(3, 7);
			this.lblSourceLight.Name = ap.cv(173320047);
			this.lblSourceLight.Size = new Size(70, 13);
			this.lblSourceLight.TabIndex = 5;
			this.lblSourceLight.Text = ap.cv(173320003);
			// 
			// panelCustomColorOpenner
			// 
			this.panelCustomColorOpenner.BackColor = Color.FromArgb(255, 255, 255);
			this.panelCustomColorOpenner.Dock = DockStyle.Fill;
			this.panelCustomColorOpenner.Enabled = false;
			this.panelCustomColorOpenner.Location = new Point(0, 0);
			this.panelCustomColorOpenner.Name = ap.cv(173320031);
			this.panelCustomColorOpenner.Size = new Size(14, 14);
			this.panelCustomColorOpenner.TabIndex = 0;
			this.panelCustomColorOpenner.Click += new System.EventHandler(this.panelCustomColorOpenner_Click);
			// 
			// comboSourceLight
			// 
			this.comboSourceLight.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.comboSourceLight.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboSourceLight.Font = new Font(ap.cv(173319248), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.comboSourceLight.FormattingEnabled = true;
			this.comboSourceLight.Items.AddRange(new object[] {
				ap.cv(173320107),
				ap.cv(173320124),
				ap.cv(173320075),
				ap.cv(173320167),
				ap.cv(173320169),
				ap.cv(173320134),
				ap.cv(173320146),
				ap.cv(173318188),
				ap.cv(173318203),
				ap.cv(173318164),
				ap.cv(173318255),
				ap.cv(173318210),
				ap.cv(173318311),
				ap.cv(173318279),
				ap.cv(173318296),
				ap.cv(173318394),
				ap.cv(173318358),
				ap.cv(173318437),
				ap.cv(173318448),
				ap.cv(173318423)});
			this.comboSourceLight.Location = new Point(75, 4);
			this.comboSourceLight.Name = ap.cv(173318503);
			this.comboSourceLight.Size = new Size(188, 21);
			this.comboSourceLight.TabIndex = 0;
			this.comboSourceLight.SelectedIndexChanged += new System.EventHandler(this.comboSourceLight_SelectedIndexChanged);
			// 
			// panelColorFrame
			// 
			this.panelColorFrame.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.panelColorFrame.BaseColor = Color.White;
			this.panelColorFrame.BaseColorType = Dranefen.GUI.SkinType.Custom;
			this.panelColorFrame.Controls.Add(this.panelCustomColorOpenner);
			this.panelColorFrame.Location = new Point(269, 2);
			this.panelColorFrame.Name = ap.cv(173318513);
			this.panelColorFrame.Size = new Size(24, 24);
			this.panelColorFrame.TabIndex = 1;
			this.panelColorFrame.TabStop = false;
			this.panelColorFrame.Text = ap.cv(173318474);
			this.panelColorFrame.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// AutoColorSettings
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.panelColorFrame);
			this.Controls.Add(this.lblSourceLight);
			this.Controls.Add(this.comboSourceLight);
			this.Name = ap.cv(173318495);
			this.Size = new Size(300, 30);
			this.panelColorFrame.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region ISimpleEditor

		public override bool CanResetSettings { get { return true; } }

		public override void ResetSettings()
		{
			comboSourceLight.SelectedIndex = 6;
			panelCustomColorOpenner.Enabled = false;
		}

		public override Dranefen.PluginsInterface.PluginParameters Parameters
		{
			get
			{
				return new
					AutoColorParameters(panelCustomColorOpenner.BackColor);
			}
		}

		#endregion ISimpleEditor

		#region Event Handlers

		private void comboSourceLight_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (comboSourceLight.SelectedIndex == 19)
			{
				panelCustomColorOpenner.BackColor = customColorValue;
				panelCustomColorOpenner.Enabled = true;
			}
			else
			{
				panelCustomColorOpenner.BackColor = AutoColorParameters.SourceLightToRGB((SourceLights) comboSourceLight.SelectedIndex);
				panelCustomColorOpenner.Enabled = false;
			}

			InitiateSettingChangedEvent();
		}

		private void panelCustomColorOpenner_Click(object sender, System.EventArgs e)
		{
			using (var cd = new ColorDialog())
			{
				if (cd.ShowDialog() == DialogResult.OK)
				{
					panelCustomColorOpenner.BackColor = cd.Color;
					customColorValue = cd.Color;
					InitiateSettingChangedEvent();
				}
			}
		}
		#endregion

		#region Last state preservation

		public override void LoadState(Dranefen.General.Controls.DialogState state)
		{
			// The index is restored first because its change handler recolours the swatch; the
			// next line then overwrites that with the saved ARGB value, falling back to black, so
			// a saved custom colour survives.
			comboSourceLight.SelectedIndex = int.Parse(state.GetControlState(ap.cv(173318503), ap.cv(173318583)));
			panelCustomColorOpenner.BackColor = Color.FromArgb(int.Parse(state.GetControlState(ap.cv(173320031), Color.Black.ToArgb().ToString())));
		}

		public override Dranefen.General.Controls.DialogState SaveState()
		{
			Dranefen.General.Controls.DialogState res = new
				Dranefen.General.Controls.DialogState();
			res.AddControlState(ap.cv(173318503), comboSourceLight.SelectedIndex.ToString());
			res.AddControlState(ap.cv(173320031), panelCustomColorOpenner.BackColor.ToArgb().ToString());
			return res;
		}
		#endregion #region
	}
}
