/*
 * Settings panel for the blur plugin with a single radius track bar from 1 to 100. Each change
 * rewrites the radius label and raises the settings-changed event, and Parameters builds a
 * BlurParameters from the current value. SaveState and LoadState store that value as a string
 * keyed by the track bar's Name, which the designer sets to "brightnessTrackBar".
 */
namespace Dranefen.Plugins.Filtering
{
	using System.ComponentModel;
	using Dranefen.GUI;
	using Dranefen.PluginsInterface;
	using Dranefen.General.Controls;
	using System.Windows.Forms;

	[ToolboxItem(false)]
	public sealed class BlurSettings : PluginSettingsEditor
	{
		public BlurSettings()
		{
			InitializeComponent();
		}

		private IContainer components;
		private Label label1;
		private Label labelRadius;
		private HorizontalTrackBar radiusTrackBar;

		public override bool CanResetSettings 
		{
			get { return true; }
		}

		public override void ResetSettings()
		{
			// This is the same value the designer starts with, so a reset and a fresh panel agree.
			this.radiusTrackBar.Value = 3;
		}

		public override PluginParameters Parameters
		{
			get {
				return new BlurParameters(this.radiusTrackBar.Value);
			}
		}

        private void radiusTrackBar_ValueChanged(object sender, System.EventArgs e)
        {
            this.labelRadius.Text = "Radius: " + this.radiusTrackBar.Value;
            this.InitiateSettingChangedEvent();
        }


        public override void LoadState(DialogState state)
		{
            // A missing key keeps the current value, while stored text that is not an integer
            // makes int.Parse throw.
            this.radiusTrackBar.Value = int.Parse(state.GetControlState(this.radiusTrackBar.Name, this.radiusTrackBar.Value.ToString()));
		}

		public override DialogState SaveState()
		{
			DialogState myState = new DialogState();
			myState.AddControlState(this.radiusTrackBar.Name, this.radiusTrackBar.Value.ToString());
			return myState;
		}
		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.labelRadius = new System.Windows.Forms.Label();
            this.radiusTrackBar = new Dranefen.GUI.HorizontalTrackBar();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 44;
            this.label1.Text = "Radius:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelRadius
            // 
            this.labelRadius.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRadius.AutoSize = true;
            this.labelRadius.Location = new System.Drawing.Point(263, 7);
            this.labelRadius.Name = "labelRadius";
            this.labelRadius.Size = new System.Drawing.Size(24, 13);
            this.labelRadius.TabIndex = 43;
            this.labelRadius.Text = "255";
            // 
            // radiusTrackBar
            // 
            this.radiusTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radiusTrackBar.BaseColor = System.Drawing.Color.Empty;
            this.radiusTrackBar.CustomValues = null;
            this.radiusTrackBar.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radiusTrackBar.ImageList = null;
            this.radiusTrackBar.LargeChange = 1;
            this.radiusTrackBar.LineRulerThickness = ((byte)(0));
            this.radiusTrackBar.Location = new System.Drawing.Point(49, 2);
            this.radiusTrackBar.Maximum = 100;
            this.radiusTrackBar.Minimum = 1;
            this.radiusTrackBar.Name = "brightnessTrackBar";
            this.radiusTrackBar.Pushed = false;
            this.radiusTrackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.radiusTrackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.None;
            this.radiusTrackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.radiusTrackBar.Size = new System.Drawing.Size(213, 26);
            this.radiusTrackBar.TabIndex = 42;
            this.radiusTrackBar.Text = "radiusTrackBar";
            this.radiusTrackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radiusTrackBar.Value = 3;
            this.radiusTrackBar.ValuesFormat = "{0}";
            this.radiusTrackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.radiusTrackBar_ValueChanged);
            // 
            // BlurSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.radiusTrackBar);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelRadius);
            this.Name = "Blur Settings";
            this.Size = new System.Drawing.Size(300, 30);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
