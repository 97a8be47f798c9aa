/*
 * Editor control for the posterize filter: three sliders, each limited to 2 through 128, and a
 * Stick check box. Each slider's handler updates its label and, when Stick is checked, shifts the
 * other two sliders by the same step. A shared flag stops those shifts from cascading or raising
 * extra change events. Parameters packs the three values as bytes in blue, green, red order, and
 * SaveState and LoadState store them, plus the check box, under each control's Name.
 */
using System;
using System.Windows.Forms;

using Dranefen.PluginsInterface;
using Dranefen.General.Controls;

namespace Dranefen.Plugins.Filtering {
	/// <summary>
	/// Settings editor for the posterize filter.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public sealed class PosterizeSettings : PluginSettingsEditor {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Used for the value labels; each value is already converted to a string before it is
		/// formatted.
		/// </summary>
		private const string NUMBER_FORMAT = "{0}";

		// The sliders' starting values, set before their handlers are attached.
		int prevRVal = 8, prevGVal = 8, prevBVal = 8;
		/// <summary>
		/// Set while one handler is moving the other sliders, so their handlers only refresh their
		/// label and previous value.
		/// </summary>
		bool procChangeRising = false;
		private System.Windows.Forms.Label labelR;
		private System.Windows.Forms.Label labelG;
		private System.Windows.Forms.Label labelB;
		private Dranefen.GUI.CheckBox checkStick;
		private Dranefen.GUI.HorizontalTrackBar trackR;
		private Dranefen.GUI.HorizontalTrackBar trackG;
		private Dranefen.GUI.HorizontalTrackBar trackB;
		private Dranefen.GUI.Panel panelR;
		private System.Windows.Forms.Panel panelRColor;
		private Dranefen.GUI.Panel panelG;
		private System.Windows.Forms.Panel panelGColor;
		private Dranefen.GUI.Panel panelB;
		private System.Windows.Forms.Panel panelBColor;

		/// <summary>
		/// Initializes a new instance of the <see cref="PosterizeSettings"/> class.
		/// </summary>
		public PosterizeSettings() {
			this.InitializeComponent();
		}

		/// <summary>
		/// Gets a value indicating whether the settings editor includes the reset functionality.
		/// </summary>
		/// <remarks>The <see cref="ResetSettings"/> method will be invoked only if this property returns a value of <b>true</b>.</remarks>
		public override bool CanResetSettings {
			get { return true; }
		}

		/// <summary>
		/// Resets the settings for this plugin.
		/// </summary>
		public override void ResetSettings() {
			// Unchecked first so that setting the sliders below does not shift the others by each
			// slider's step.
			this.checkStick.Checked = false;
			this.trackR.Value = this.trackG.Value = this.trackB.Value = 8;
		}

		public override PluginParameters Parameters {
			// The slider range of 2 to 128 keeps each value within a byte; the arguments go blue,
			// green, red.
			get { return new PosterizeParameters( (byte) this.trackB.Value, (byte) this.trackG.Value, (byte) this.trackR.Value ); }
		}

		public override bool IsSettingsNeutral {
			get {
				// True only when all three sliders sit at exactly 100.
				return ( this.trackR.Value == 100 &&
					this.trackG.Value == 100 &&
					this.trackB.Value == 100
				);
			}
		}

		private void ValueChanged( object sender, EventArgs e ) {
			this.labelR.Text = String.Format( NUMBER_FORMAT, this.trackR.Value.ToString() );

			// Example with Stick on: red moves from 8 to 12, so the delta is 4 and blue and green
			// go from 8 to 12. Their handlers see the flag set and skip this block, so only one
			// settings-changed event is raised.
			if ( !this.procChangeRising ) {
				this.procChangeRising = true;
				if ( this.checkStick.Checked ) {
					int progressDelta = this.trackR.Value - this.prevRVal;
					this.trackB.Value += progressDelta;
					this.trackG.Value += progressDelta;
				}
				this.procChangeRising = false;
				this.InitiateSettingChangedEvent();
			}
			// Updated on every call, even when another slider's handler moved this one, so the
			// next delta is measured from its current value.
			this.prevRVal = this.trackR.Value;
		}

		private void ValueChangedG( object sender, EventArgs e ) {
			this.labelG.Text = String.Format( NUMBER_FORMAT, this.trackG.Value.ToString() );

			if ( !this.procChangeRising ) {
				this.procChangeRising = true;
				if ( this.checkStick.Checked ) {
					int progressDelta = this.trackG.Value - this.prevGVal;
					this.trackB.Value += progressDelta;
					this.trackR.Value += progressDelta;
				}
				this.procChangeRising = false;
				this.InitiateSettingChangedEvent();
			}
			this.prevGVal = this.trackG.Value;
		}

		private void ValueChangedB( object sender, EventArgs e ) {
			this.labelB.Text = String.Format( NUMBER_FORMAT, this.trackB.Value.ToString() );

			if ( !this.procChangeRising ) {
				this.procChangeRising = true;
				if ( this.checkStick.Checked ) {
					int progressDelta = this.trackB.Value - this.prevBVal;
					this.trackG.Value += progressDelta;
					this.trackR.Value += progressDelta;
				}
				this.procChangeRising = false;
				this.InitiateSettingChangedEvent();
			}
			this.prevBVal = this.trackB.Value;
		}

		public override void LoadState( DialogState state ) {
			int percentR = 100, 
				percentG = 100, 
				percentB = 100;

			// Keys match the control names written by SaveState.
			int.TryParse( state.GetControlState( trackB.Name, String.Empty ), out percentB );
			int.TryParse( state.GetControlState( trackG.Name, String.Empty ), out percentG );
			int.TryParse( state.GetControlState( trackR.Name, String.Empty ), out percentR );

			this.trackB.Value = percentB;
			this.trackG.Value = percentG;
			this.trackR.Value = percentR;
			// bool.Parse throws FormatException on a stored value other than True or False. A
			// missing entry reads as False. Set after the sliders, so a stored lock does not move
			// them while they are restored.
			checkStick.Checked = bool.Parse( state.GetControlState( checkStick.Name, bool.FalseString ) );
		}

		public override DialogState SaveState() {
			DialogState result = new DialogState( );
			result.AddControlState( this.trackB.Name, this.trackB.Value.ToString() );
			result.AddControlState( this.trackG.Name, this.trackG.Value.ToString() );
			result.AddControlState( this.trackR.Name, this.trackR.Value.ToString() );
			// bool.ToString gives True or False, which bool.Parse in LoadState reads back.
			result.AddControlState( this.checkStick.Name, this.checkStick.Checked.ToString() );
			return result;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing && components != null ) {
				components.Dispose( );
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
			this.labelR = new System.Windows.Forms.Label();
			this.labelG = new System.Windows.Forms.Label();
			this.labelB = new System.Windows.Forms.Label();
			this.checkStick = new Dranefen.GUI.CheckBox();
			this.trackR = new Dranefen.GUI.HorizontalTrackBar();
			this.trackG = new Dranefen.GUI.HorizontalTrackBar();
			this.trackB = new Dranefen.GUI.HorizontalTrackBar();
			this.panelR = new Dranefen.GUI.Panel();
			this.panelRColor = new System.Windows.Forms.Panel();
			this.panelG = new Dranefen.GUI.Panel();
			this.panelGColor = new System.Windows.Forms.Panel();
			this.panelB = new Dranefen.GUI.Panel();
			this.panelBColor = new System.Windows.Forms.Panel();
			this.panelR.SuspendLayout();
			this.panelG.SuspendLayout();
			this.panelB.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelR
			// 
			this.labelR.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.labelR.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ) );
			this.labelR.Location = new System.Drawing.Point( 218, 59 );
			this.labelR.Name = "labelR";
			this.labelR.Size = new System.Drawing.Size( 29, 27 );
			this.labelR.TabIndex = 29;
			this.labelR.Text = "";
			this.labelR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelG
			// 
			this.labelG.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.labelG.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ) );
			this.labelG.Location = new System.Drawing.Point( 218, 30 );
			this.labelG.Name = "labelG";
			this.labelG.Size = new System.Drawing.Size( 29, 27 );
			this.labelG.TabIndex = 30;
			this.labelG.Text = "";
			this.labelG.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelB
			// 
			this.labelB.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.labelB.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ) );
			this.labelB.Location = new System.Drawing.Point( 218, 1 );
			this.labelB.Name = "labelB";
			this.labelB.Size = new System.Drawing.Size( 29, 27 );
			this.labelB.TabIndex = 31;
			this.labelB.Text = "";
			this.labelB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkStick
			// 
			this.checkStick.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.checkStick.Checked = false;
			this.checkStick.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.checkStick.Location = new System.Drawing.Point( 248, 33 );
			this.checkStick.Name = "checkStick";
			this.checkStick.Pushed = false;
			this.checkStick.Size = new System.Drawing.Size( 49, 17 );
			this.checkStick.SkinPath = "Checkbox";
			this.checkStick.TabIndex = 6;
			this.checkStick.Text = "Stick";
			this.checkStick.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.checkStick.ThreeState = false;
			// 
			// trackR
			// 
			this.trackR.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
				| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.trackR.BaseColor = System.Drawing.Color.Empty;
			this.trackR.CustomValues = null;
			this.trackR.Font = new System.Drawing.Font( "Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ) );
			this.trackR.ImageList = null;
			this.trackR.LargeChange = 10;
			this.trackR.LineRulerThickness = ( (byte) ( 1 ) );
			this.trackR.Location = new System.Drawing.Point( 34, 61 );
			this.trackR.Maximum = 128;
			this.trackR.Minimum = 2;
			this.trackR.Name = "trackR";
			this.trackR.Pushed = false;
			this.trackR.RulersColor = System.Drawing.Color.FromArgb( ( (byte) ( 72 ) ), ( (byte) ( 82 ) ), ( (byte) ( 92 ) ) );
			this.trackR.RulersType = ( (Dranefen.GUI.TrackBarBase.RulerTypes) ( 4 ) );
			this.trackR.ShadowEnabled = ( (Dranefen.GUI.ExpandedBoolean) ( 1 ) );
			this.trackR.Size = new System.Drawing.Size( 184, 26 );
			this.trackR.TabIndex = 5;
			this.trackR.Text = "";
			this.trackR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackR.Value = 8;
			this.trackR.ValuesFormat = "{0}";
			this.trackR.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler( ValueChanged );
			// 
			// trackG
			// 
			this.trackG.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
				| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.trackG.BaseColor = System.Drawing.Color.Empty;
			this.trackG.CustomValues = null;
			this.trackG.Font = new System.Drawing.Font( "Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ) );
			this.trackG.ImageList = null;
			this.trackG.LargeChange = 10;
			this.trackG.LineRulerThickness = ( (byte) ( 1 ) );
			this.trackG.Location = new System.Drawing.Point( 34, 31 );
			this.trackG.Maximum = 128;
			this.trackG.Minimum = 2;
			this.trackG.Name = "trackG";
			this.trackG.Pushed = false;
			this.trackG.RulersColor = System.Drawing.Color.FromArgb( ( (byte) ( 72 ) ), ( (byte) ( 82 ) ), ( (byte) ( 92 ) ) );
			this.trackG.RulersType = ( (Dranefen.GUI.TrackBarBase.RulerTypes) ( 4 ) );
			this.trackG.ShadowEnabled = ( (Dranefen.GUI.ExpandedBoolean) ( 1 ) );
			this.trackG.Size = new System.Drawing.Size( 184, 26 );
			this.trackG.TabIndex = 3;
			this.trackG.Text = "";
			this.trackG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackG.Value = 8;
			this.trackG.ValuesFormat = "{0}";
			this.trackG.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler( ValueChangedG );
			// 
			// trackB
			// 
			this.trackB.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
				| System.Windows.Forms.AnchorStyles.Right ) ) );
			this.trackB.BaseColor = System.Drawing.Color.Empty;
			this.trackB.CustomValues = null;
			this.trackB.Font = new System.Drawing.Font( "Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ) );
			this.trackB.ImageList = null;
			this.trackB.LargeChange = 10;
			this.trackB.LineRulerThickness = ( (byte) ( 1 ) );
			this.trackB.Location = new System.Drawing.Point( 34, 1 );
			this.trackB.Maximum = 128;
			this.trackB.Minimum = 2;
			this.trackB.Name = "trackB";
			this.trackB.Pushed = false;
			this.trackB.RulersColor = System.Drawing.Color.FromArgb( ( (byte) ( 72 ) ), ( (byte) ( 82 ) ), ( (byte) ( 92 ) ) );
			this.trackB.RulersType = ( (Dranefen.GUI.TrackBarBase.RulerTypes) ( 4 ) );
			this.trackB.ShadowEnabled = ( (Dranefen.GUI.ExpandedBoolean) ( 1 ) );
			this.trackB.Size = new System.Drawing.Size( 184, 26 );
			this.trackB.TabIndex = 1;
			this.trackB.Text = "";
			this.trackB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackB.Value = 8;
			this.trackB.ValuesFormat = "{0}";
			this.trackB.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler( ValueChangedB );
			// 
			// panelR
			// 
			this.panelR.BaseColor = System.Drawing.Color.White;
			this.panelR.BaseColorType = Dranefen.GUI.SkinType.White;
			this.panelR.Controls.Add( this.panelRColor );
			this.panelR.Location = new System.Drawing.Point( 4, 3 );
			this.panelR.Name = "panelR";
			this.panelR.Size = new System.Drawing.Size( 24, 24 );
			this.panelR.TabIndex = 0;
			this.panelR.TabStop = false;
			this.panelR.Text = "";
			this.panelR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelRColor
			// 
			this.panelRColor.BackColor = System.Drawing.Color.Red;
			this.panelRColor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelRColor.Location = new System.Drawing.Point( 0, 0 );
			this.panelRColor.Name = "panelRColor";
			this.panelRColor.Size = new System.Drawing.Size( 14, 14 );
			this.panelRColor.TabIndex = 0;
			// 
			// panelG
			// 
			this.panelG.BaseColor = System.Drawing.Color.White;
			this.panelG.BaseColorType = Dranefen.GUI.SkinType.White;
			this.panelG.Controls.Add( this.panelGColor );
			this.panelG.Location = new System.Drawing.Point( 4, 32 );
			this.panelG.Name = "panelG";
			this.panelG.Size = new System.Drawing.Size( 24, 24 );
			this.panelG.TabIndex = 2;
			this.panelG.TabStop = false;
			this.panelG.Text = "";
			this.panelG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelGColor
			// 
			this.panelGColor.BackColor = System.Drawing.Color.Lime;
			this.panelGColor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelGColor.Location = new System.Drawing.Point( 0, 0 );
			this.panelGColor.Name = "panelGColor";
			this.panelGColor.Size = new System.Drawing.Size( 14, 14 );
			this.panelGColor.TabIndex = 0;
			// 
			// panelB
			// 
			this.panelB.BaseColor = System.Drawing.Color.White;
			this.panelB.BaseColorType = Dranefen.GUI.SkinType.White;
			this.panelB.Controls.Add( this.panelBColor );
			this.panelB.Location = new System.Drawing.Point( 4, 62 );
			this.panelB.Name = "panelB";
			this.panelB.Size = new System.Drawing.Size( 24, 24 );
			this.panelB.TabIndex = 4;
			this.panelB.TabStop = false;
			this.panelB.Text = "";
			this.panelB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelBColor
			// 
			this.panelBColor.BackColor = System.Drawing.Color.Blue;
			this.panelBColor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBColor.Location = new System.Drawing.Point( 0, 0 );
			this.panelBColor.Name = "panelBColor";
			this.panelBColor.Size = new System.Drawing.Size( 14, 14 );
			this.panelBColor.TabIndex = 0;
			// 
			// PosterizeSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add( this.labelR );
			this.Controls.Add( this.labelG );
			this.Controls.Add( this.labelB );
			this.Controls.Add( this.panelB );
			this.Controls.Add( this.panelG );
			this.Controls.Add( this.panelR );
			this.Controls.Add( this.checkStick );
			this.Controls.Add( this.trackR );
			this.Controls.Add( this.trackG );
			this.Controls.Add( this.trackB );
			this.Name = "PosterizeSettings";
			this.Size = new System.Drawing.Size( 300, 90 );
			this.panelR.ResumeLayout( false );
			this.panelG.ResumeLayout( false );
			this.panelB.ResumeLayout( false );
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion
	}
}
