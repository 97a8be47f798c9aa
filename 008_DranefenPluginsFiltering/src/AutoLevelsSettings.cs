using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Its main goal is to collect any required parameters that matches the type
	/// of the plugin's Parameters property.
	/// </summary>
	/// <remarks>
	/// Keep the ToolboxItem attribute with the False value, in order to prevent
	/// the Visual Studio .NET IDE from adding this class to the toolbox.      
	/// </remarks>
	[ToolboxItem(false)]
	public sealed class AutoLevelsSettings : Dranefen.PluginsInterface.PluginSettingsEditor
	{
		public AutoLevelsSettings()
		{
			InitializeComponent();
		}

		#region Dispose and InitailizeComponent methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.strengthLabel = new Label();
			this.strengthBar = new Dranefen.GUI.HorizontalTrackBar();
			this.strengthValueLabel = new Label();
			this.radiusValueLabel = new Label();
			this.radiusBar = new Dranefen.GUI.HorizontalTrackBar();
			this.radiusLabel = new Label();
			this.SuspendLayout();
			// 
			// strengthLabel
			// 
			this.strengthLabel.AutoSize = true;
			this.strengthLabel.Location = new Point(3, 7);
			this.strengthLabel.Name = "strengthLabel";
			this.strengthLabel.Size = new Size(50, 13);
			this.strengthLabel.TabIndex = 14;
			this.strengthLabel.Text = "Strength:";
			this.strengthLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// strengthBar
			// 
			this.strengthBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.strengthBar.BaseColor = Color.Empty;
			this.strengthBar.CustomValues = null;
			this.strengthBar.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.strengthBar.ImageList = null;
			this.strengthBar.LineRulerThickness = 0;
			this.strengthBar.Location = new Point(60, 3);
			this.strengthBar.Maximum = 100;
			this.strengthBar.Minimum = 1;
			this.strengthBar.Name = "strengthBar";
			this.strengthBar.Pushed = false;
			this.strengthBar.RulersColor = Color.FromArgb(0, 0, 0);
			this.strengthBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.None | Dranefen.GUI.TrackBarBase.RulerTypes.Bottom;
			this.strengthBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.strengthBar.Size = new Size(204, 26);
			this.strengthBar.TabIndex = 0;
			this.strengthBar.Text = "horizontalTrackBar1";
			this.strengthBar.TextAlign = ContentAlignment.MiddleCenter;
			this.strengthBar.Value = 40;
			this.strengthBar.ValuesFormat = "{0:f1}";
			this.strengthBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler((o, ean) =>
			{
				this.strengthValueLabel.Text = string.Format("{0} %", this.strengthBar.Value.ToString());
				this.InitiateSettingChangedEvent();
			});
			// 
			// strengthValueLabel
			// 
			this.strengthValueLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.strengthValueLabel.AutoSize = true;
			this.strengthValueLabel.Location = new Point(264, 7);
			this.strengthValueLabel.Name = "strengthValueLabel";
			this.strengthValueLabel.Size = new Size(27, 13);
			this.strengthValueLabel.TabIndex = 15;
			this.strengthValueLabel.Text = "100%";
			// 
			// radiusValueLabel
			// 
			this.radiusValueLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.radiusValueLabel.AutoSize = true;
			this.radiusValueLabel.Location = new Point(264, 34);
			this.radiusValueLabel.Name = "radiusValueLabel";
			this.radiusValueLabel.Size = new Size(27, 13);
			this.radiusValueLabel.TabIndex = 15;
			this.radiusValueLabel.Text = "100%";
			// 
			// radiusBar
			// 
			this.radiusBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.radiusBar.BaseColor = Color.Empty;
			this.radiusBar.CustomValues = null;
			this.radiusBar.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.radiusBar.ImageList = null;
			this.radiusBar.LineRulerThickness = 0;
			this.radiusBar.Location = new Point(60, 31);
			this.radiusBar.Maximum = 100;
			this.radiusBar.Name = "radiusBar";
			this.radiusBar.Pushed = false;
			this.radiusBar.RulersColor = Color.FromArgb(0, 0, 0);
			this.radiusBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.None | Dranefen.GUI.TrackBarBase.RulerTypes.Bottom;
			this.radiusBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.radiusBar.Size = new Size(204, 26);
			this.radiusBar.TabIndex = 1;
			this.radiusBar.Text = "horizontalTrackBar1";
			this.radiusBar.TextAlign = ContentAlignment.MiddleCenter;
			this.radiusBar.Value = 20;
			this.radiusBar.ValuesFormat = "{0:f1}";
			this.radiusBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler((o, ean) =>
			{
				this.radiusValueLabel.Text = string.Format("{0} %", this.radiusBar.Value.ToString());
				this.InitiateSettingChangedEvent();
			});
			// 
			// radiusLabel
			// 
			this.radiusLabel.AutoSize = true;
			this.radiusLabel.Location = new Point(3, 34);
			this.radiusLabel.Name = "radiusLabel";
			this.radiusLabel.Size = new Size(55, 13);
			this.radiusLabel.TabIndex = 14;
			this.radiusLabel.Text = "Softening:";
			this.radiusLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// AutoLevelsSettings
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.radiusLabel);
			this.Controls.Add(this.strengthLabel);
			this.Controls.Add(this.radiusBar);
			this.Controls.Add(this.radiusValueLabel);
			this.Controls.Add(this.strengthBar);
			this.Controls.Add(this.strengthValueLabel);
			this.Name = "AutoLevelsSettings";
			this.Size = new Size(300, 60);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#region Private fields

		private IContainer components;
		private Label strengthLabel;
		private Dranefen.GUI.HorizontalTrackBar strengthBar;
		private Label strengthValueLabel;
		private Label radiusValueLabel;
		private Dranefen.GUI.HorizontalTrackBar radiusBar;
		private Label radiusLabel;
		#endregion

		#region Public members

        /// <summary>
		/// Tells if the settings panel can reset their settings to its initial state.
		/// </summary>
		/// <remarks>
		/// It there are not settings that can be reseted, return false and leave
		/// the ResetSettings method empty.
		/// </remarks>
		public override bool CanResetSettings
		{
			get {return true;}
		}

		/// <summary>
		/// Resets the settings to their initial state.
		/// </summary>
		/// <remarks>
		/// This method and the CanResetSettings are designed in order to provide a
		/// standard way of implementing a 'Restore Defatults' button.
		/// </remarks>
		public override void ResetSettings()
		{
			// These must match the initial values set in InitializeComponent.
			this.radiusBar.Value = 20;
			this.strengthBar.Value = 40;
		}

		/// <summary>
		/// Gets a collection of parameter used by the plugin, based on the settings.       
		/// </summary>
		public override PluginParameters Parameters
		{
			get
			{
				// This turns the percentage into a byte: 40 gives 102, and 100 gives about 255.
				// The cast truncates.
				byte strength = (byte) (this.strengthBar.Value * 2.55f);
				float si = 1.2f;
			    // The bar maps to softening 8 + 1.2 * value. The default of 20 gives 32, and the
			    // maximum of 100 gives 128, the upper clamp in PreProcess.
			    return new AutoLevelsParameters(strength, (byte)(si * this.radiusBar.Value + 8));
			}
		}

		/// <summary>
		/// Load a state that is previously saved.
		/// </summary>
		/// <remarks>
		/// This method is used for restoring the last used settings when the filter is 
		/// used through the filter gallery.
		/// </remarks>
		/// <param name="state">The state object that contain the information to be loaded to
		/// the state form.</param>
		public override void LoadState(Dranefen.General.Controls.DialogState state)
		{
			base.LoadState(state);
			
			// Control names must match those written by SaveState, and int.Parse throws if a
			// stored value is not a whole number.
			this.strengthBar.Value = int.Parse(state.GetControlState("strengthBar", "40"));
			this.radiusBar.Value = int.Parse(state.GetControlState("radiusBar", "20"));
		}
		
		public override Dranefen.General.Controls.DialogState SaveState()
		{
			Dranefen.General.Controls.DialogState state = new Dranefen.General.Controls.DialogState();
			// Values are stored as text and parsed back by LoadState.
			state.AddControlState("strengthBar", this.strengthBar.Value.ToString());
			state.AddControlState("radiusBar", this.radiusBar.Value.ToString());
			return state;
		}
		
		#endregion
	}
}
