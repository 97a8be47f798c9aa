/*
 * Settings panel for a black-and-white plugin, with a power-level track bar, a strength track bar
 * and a Use default check box. Every change to any of them raises the settings-changed event
 * through InitiateSettingChangedEvent. Parameters turns the control values into a
 * BlackAndWhiteParameters. SaveState and LoadState round-trip the three controls as strings keyed
 * by each control's Name, and ResetSettings restores the values the designer code starts with.
 */
namespace Dranefen.Plugins.Filtering
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using Dranefen.GUI;
	using Dranefen.PluginsInterface;
	using Dranefen.General.Controls;

	[ToolboxItem(false)]
	public sealed class BlackAndWhiteSettings : PluginSettingsEditor
	{
		public BlackAndWhiteSettings()
		{
			InitializeComponent();
		}

		private IContainer components;
        private HorizontalTrackBar trackbarPowerLevel;
		private Label label20;
		private Label labelPowerLevel1;
		private Label label5;
		private Label labelPowerIterations;
		private HorizontalTrackBar trackbarPowerIterations;
		private Dranefen.GUI.CheckBox checkBoxUseDefault;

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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.trackbarPowerLevel = new HorizontalTrackBar();
            this.label20 = new System.Windows.Forms.Label();
            this.labelPowerLevel1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelPowerIterations = new System.Windows.Forms.Label();
            this.trackbarPowerIterations = new HorizontalTrackBar();
            this.checkBoxUseDefault = new Dranefen.GUI.CheckBox();
            this.SuspendLayout();
            // 
            // trackbarPowerLevel
            // 
            this.trackbarPowerLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackbarPowerLevel.BaseColor = System.Drawing.Color.Empty;
            this.trackbarPowerLevel.CustomValues = null;
            this.trackbarPowerLevel.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackbarPowerLevel.ImageList = null;
            this.trackbarPowerLevel.LargeChange = 1;
            this.trackbarPowerLevel.LineRulerThickness = ((byte)(0));
            this.trackbarPowerLevel.Location = new System.Drawing.Point(63, 4);
            this.trackbarPowerLevel.Maximum = 99;
            this.trackbarPowerLevel.Minimum = 1;
            this.trackbarPowerLevel.Name = "trackBar2";
            this.trackbarPowerLevel.Pushed = false;
            this.trackbarPowerLevel.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.trackbarPowerLevel.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.None;
            this.trackbarPowerLevel.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.trackbarPowerLevel.Size = new System.Drawing.Size(195, 26);
            this.trackbarPowerLevel.TabIndex = 0;
            this.trackbarPowerLevel.Text = "trackBar2";
            this.trackbarPowerLevel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.trackbarPowerLevel.Value = 50;
            this.trackbarPowerLevel.ValuesFormat = "{0}";
            this.trackbarPowerLevel.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.powerLevelTrackBar_ValueChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(3, 7);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(57, 26);
            this.label20.TabIndex = 26;
            this.label20.Text = "Power\r\nlevel:";
            // 
            // labelPowerLevel1
            // 
            this.labelPowerLevel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPowerLevel1.AutoSize = true;
            this.labelPowerLevel1.Location = new System.Drawing.Point(261, 8);
            this.labelPowerLevel1.Name = "labelPowerLevel1";
            this.labelPowerLevel1.Size = new System.Drawing.Size(27, 13);
            this.labelPowerLevel1.TabIndex = 27;
            this.labelPowerLevel1.Text = "127";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 57);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(49, 13);
            this.label5.TabIndex = 26;
            this.label5.Text = "Strength:";
            // 
            // labelPowerIterations
            // 
            this.labelPowerIterations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPowerIterations.AutoSize = true;
            this.labelPowerIterations.Location = new System.Drawing.Point(261, 57);
            this.labelPowerIterations.Name = "labelPowerIterations";
            this.labelPowerIterations.Size = new System.Drawing.Size(27, 13);
            this.labelPowerIterations.TabIndex = 27;
            this.labelPowerIterations.Text = "127";
            // 
            // trackbarPowerIterations
            // 
            this.trackbarPowerIterations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trackbarPowerIterations.BaseColor = System.Drawing.Color.Empty;
            this.trackbarPowerIterations.CustomValues = null;
            this.trackbarPowerIterations.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackbarPowerIterations.ImageList = null;
            this.trackbarPowerIterations.LargeChange = 1;
            this.trackbarPowerIterations.LineRulerThickness = ((byte)(0));
            this.trackbarPowerIterations.Location = new System.Drawing.Point(63, 53);
            this.trackbarPowerIterations.Maximum = 100;
            this.trackbarPowerIterations.Minimum = 1;
            this.trackbarPowerIterations.Name = "trackBar1";
            this.trackbarPowerIterations.Pushed = false;
            this.trackbarPowerIterations.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.trackbarPowerIterations.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.None;
            this.trackbarPowerIterations.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.trackbarPowerIterations.Size = new System.Drawing.Size(195, 26);
            this.trackbarPowerIterations.TabIndex = 2;
            this.trackbarPowerIterations.Text = "trackBar1";
            this.trackbarPowerIterations.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.trackbarPowerIterations.Value = 10;
            this.trackbarPowerIterations.ValuesFormat = "{0}";
            this.trackbarPowerIterations.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler((sender, e) => 
				{
					int iterations = this.trackbarPowerIterations.Value;
					this.labelPowerIterations.Text = string.Format("{0}", iterations.ToString());
					this.InitiateSettingChangedEvent();
				});
			// 
			// checkBoxUseDefault
			// 
			this.checkBoxUseDefault.Checked = true;
			this.checkBoxUseDefault.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxUseDefault.Location = new System.Drawing.Point(64, 32);
			this.checkBoxUseDefault.Name = "checkBoxUseDefault";
			this.checkBoxUseDefault.Pushed = false;
			this.checkBoxUseDefault.Size = new System.Drawing.Size(82, 17);
			this.checkBoxUseDefault.SkinPath = "";
			this.checkBoxUseDefault.TabIndex = 1;
			this.checkBoxUseDefault.Text = "Use default";
			this.checkBoxUseDefault.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.checkBoxUseDefault.ThreeState = false;
			this.checkBoxUseDefault.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.checkBoxUseDefault_CheckedChanged);
			// 
			// BlackAndWhiteSettings
			// 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.checkBoxUseDefault);
            this.Controls.Add(this.trackbarPowerIterations);
            this.Controls.Add(this.labelPowerIterations);
            this.Controls.Add(this.trackbarPowerLevel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.labelPowerLevel1);
            this.Controls.Add(this.label20);
            this.Name = "BlackAndWhiteSettings";
            this.Size = new System.Drawing.Size(300, 83);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

		public override bool CanResetSettings 
		{
			get { return true; }
		}

		public override void ResetSettings()
		{
            this.trackbarPowerLevel.Value = 50;
            this.trackbarPowerIterations.Value = 10;
			this.checkBoxUseDefault.Checked = true;
		}

		public override PluginParameters Parameters
		{
			get 
			{ 
				PluginParameters parameters;

                int level;
				// A checked Use default sends -1 as the level. Otherwise the 1..99 track value is
				// scaled toward 0..255 and truncated: 50 / 100 * 255 = 127.5 becomes 127, 1
				// becomes 2 and 99 becomes 252. Strength 1..100 is passed on as 0.01..1.0.
				if(this.checkBoxUseDefault.Checked == true)
					level = -1;
				else
                    level = (int)(this.trackbarPowerLevel.Value / 100.0F * 255);

                parameters = new BlackAndWhiteParameters(level, this.trackbarPowerIterations.Value / 100.0F);
				
				return parameters; 
			}
		}

		private void powerLevelTrackBar_ValueChanged(object sender, EventArgs e)
		{
			int level = this.trackbarPowerLevel.Value;
			this.labelPowerLevel1.Text = string.Format("{0}", level.ToString());
			this.InitiateSettingChangedEvent();
		}

        #region Dialog saving

		public override void LoadState(DialogState state)
		{
            // The keys are the Name values "trackBar2" and "trackBar1", so renaming a control
            // changes where its state is stored. A missing key falls back to the current value, or
            // True for the check box, while stored text that is not a number or boolean makes
            // Parse throw.
            this.trackbarPowerLevel.Value = int.Parse(state.GetControlState(this.trackbarPowerLevel.Name, trackbarPowerLevel.Value.ToString()));
            this.trackbarPowerIterations.Value = int.Parse(state.GetControlState(this.trackbarPowerIterations.Name, trackbarPowerIterations.Value.ToString()));
			this.checkBoxUseDefault.Checked = bool.Parse(state.GetControlState(this.checkBoxUseDefault.Name, bool.TrueString));
		}

		public override DialogState SaveState()
		{
			DialogState myState = new DialogState();

			myState.AddControlState(this.trackbarPowerLevel.Name, this.trackbarPowerLevel.Value.ToString());
			myState.AddControlState(this.trackbarPowerIterations.Name, this.trackbarPowerIterations.Value.ToString());
			myState.AddControlState(this.checkBoxUseDefault.Name, this.checkBoxUseDefault.Checked.ToString());

			return myState;
		}
		#endregion

		/// <summary>
		/// The power-level track bar can only be edited while Use default is unchecked, because
		/// Parameters ignores its value otherwise.
		/// </summary>
		private void checkBoxUseDefault_CheckedChanged(object sender, EventArgs e)
		{
			this.InitiateSettingChangedEvent();
			this.trackbarPowerLevel.Enabled = !this.checkBoxUseDefault.Checked;

		}
	}
}
