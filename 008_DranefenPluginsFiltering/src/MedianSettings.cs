/*
 * Provides the settings editor for the median filter as a WinForms control with two track bars:
 * radius (1 to 50) and strength (1 to 100 percent). Each slider change rewrites its value label
 * and raises the settings-changed notification. Parameters builds a MedianParameters from the
 * current slider values, and state is saved and restored as strings keyed by control name.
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
	/// <summary>
	/// Settings editor of the median filter.
	/// </summary>
	[ToolboxItem( false )]
	public sealed class MedianSettings : PluginSettingsEditor
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private Dranefen.GUI.HorizontalTrackBar htrR;
		private Dranefen.GUI.HorizontalTrackBar htrS;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;

		public MedianSettings( )
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent( );
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose( );
				}
			}
			base.Dispose(disposing);
		}

		#region Windows.Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent( )
		{
			this.label2 = new System.Windows.Forms.Label( );
			this.label1 = new System.Windows.Forms.Label( );
			this.htrR = new Dranefen.GUI.HorizontalTrackBar( );
			this.htrS = new Dranefen.GUI.HorizontalTrackBar( );
			this.label3 = new System.Windows.Forms.Label( );
			this.label4 = new System.Windows.Forms.Label( );
			this.SuspendLayout( );
			// 
			// label2
			// 
			this.label2.Anchor = ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point( 256, 7 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 30, 13 );
			this.label2.TabIndex = 27;
			this.label2.Text = "Size: 1";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point( 3, 7 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 43, 13 );
			this.label1.TabIndex = 26;
			this.label1.Text = "Radius:";
			// 
			// htrR
			// 
			this.htrR.Anchor = ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right );
			this.htrR.BaseColor = Color.Empty;
			this.htrR.CustomValues = null;
			this.htrR.Font = new System.Drawing.Font( "Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.htrR.ImageList = null;
			this.htrR.LargeChange = 1;
			this.htrR.LineRulerThickness = (byte) 0;
			this.htrR.Location = new System.Drawing.Point( 54, 2 );
			this.htrR.Maximum = 50;
			this.htrR.Minimum = 1;
			this.htrR.Name = "htrR";
			this.htrR.Pushed = false;
			this.htrR.RulersColor = System.Drawing.Color.FromArgb( ( (System.Byte) ( 0 ) ), ( (System.Byte) ( 0 ) ), ( (System.Byte) ( 0 ) ) );
			this.htrR.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Inside | Dranefen.GUI.TrackBarBase.RulerTypes.BottomRight;
			this.htrR.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.htrR.Size = new System.Drawing.Size( 200, 26 );
			this.htrR.TabIndex = 0;
			this.htrR.Text = "htr";
			this.htrR.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.htrR.Value = 10;
			this.htrR.ValuesFormat = "N0";
			this.htrR.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler( ( object sender, EventArgs e ) =>
			{
				label2.Text = String.Format( "Size: {0}", htrR.Value.ToString( ) );
				InitiateSettingChangedEvent( );
			} );
			// 
			// htrS
			// 
			this.htrS.Anchor = ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right );
			this.htrS.BaseColor = Color.Empty;
			this.htrS.CustomValues = null;
			this.htrS.Font = new System.Drawing.Font( "Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte) ( 0 ) ) );
			this.htrS.ImageList = null;
			this.htrS.LargeChange = 1;
			this.htrS.LineRulerThickness = (byte) 0;
			this.htrS.Location = new System.Drawing.Point( 54, 30 );
			this.htrS.Maximum = 100;
			this.htrS.Minimum = 1;
			this.htrS.Name = "htrS";
			this.htrS.Pushed = false;
			this.htrS.RulersColor = System.Drawing.Color.FromArgb( ( (System.Byte) ( 0 ) ), ( (System.Byte) ( 0 ) ), ( (System.Byte) ( 0 ) ) );
			this.htrS.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Inside | Dranefen.GUI.TrackBarBase.RulerTypes.BottomRight;
			this.htrS.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.htrS.Size = new System.Drawing.Size( 200, 26 );
			this.htrS.TabIndex = 1;
			this.htrS.Text = "htr";
			this.htrS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.htrS.Value = 100;
			this.htrS.ValuesFormat = "N0";
			this.htrS.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler( ( object sender, EventArgs e ) =>
			{
				label4.Text = String.Format( "{0}%", htrS.Value.ToString( ) );
				InitiateSettingChangedEvent( );
			} );
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point( 3, 34 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 50, 13 );
			this.label3.TabIndex = 26;
			this.label3.Text = "Strength:";
			// 
			// label4
			// 
			this.label4.Anchor = ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point( 256, 34 );
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size( 33, 13 );
			this.label4.TabIndex = 27;
			this.label4.Text = "100%";
			// 
			// MedianSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.Controls.Add( this.htrS );
			this.Controls.Add( this.htrR );
			this.Controls.Add( this.label4 );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.label3 );
			this.Controls.Add( this.label1 );
			this.Name = "MedianSettings";
			this.Size = new System.Drawing.Size( 300, 60 );
			this.ResumeLayout( false );
			this.PerformLayout( );

		}
		#endregion

		/// <summary>
		/// Indicates if control can reset settings to defaults
		/// </summary>
		public override bool CanResetSettings
		{
			get { return true; }
		}

		/// <summary>
		/// Reset settings to default
		/// </summary>
		public override void ResetSettings( )
		{
			htrR.Value = 3;
			htrS.Value = 100;
		}

		// Configuration settings
		public override PluginParameters Parameters
		{
			get
			{
				int R = htrR.Value;
				// The strength slider is a percentage, so dividing by 100f gives 0.01 to 1; for
				// example, 75 becomes 0.75, the weight given to the median against the original
				// pixel.
				float S = htrS.Value / 100f;

				return new MedianParameters( R, S );
			}
		}

		/// <summary>
		/// Load state
		/// </summary>
		public override void LoadState( DialogState state )
		{
			// The current value is passed as the default, so a missing entry leaves the slider
			// unchanged; Int32.Parse throws on a non-numeric stored string.
			htrR.Value = Int32.Parse( state.GetControlState( htrR.Name, htrR.Value.ToString( ) ) );
			htrS.Value = Int32.Parse( state.GetControlState( htrS.Name, htrS.Value.ToString( ) ) );
		}

		/// <summary>
		/// Save state
		/// </summary>
		public override DialogState SaveState( )
		{
			DialogState state = new DialogState( );
			int R = htrR.Value, S = htrS.Value;

			// The keys are the controls' Name values, the same keys LoadState reads back.
			state.AddControlState( htrR.Name, R.ToString( ) );
			state.AddControlState( htrS.Name, S.ToString( ) );

			return state;
		}
	}
}
