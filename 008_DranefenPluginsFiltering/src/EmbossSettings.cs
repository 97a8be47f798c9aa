/*
 * A settings panel for the emboss filter with three inputs: an angle dial, a numeric box that
 * mirrors the dial, and a factor track bar with a percent label. Each edit raises the editor's
 * setting-changed event. Parameters packs the track bar value and the dial's angle into
 * EmbossParameters. SaveState and LoadState store only the box and the track bar as strings, and
 * the dial follows the box through the box's change handler.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.Imaging;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	[ToolboxItem( false )]
	public sealed partial class EmbossSettings : PluginSettingsEditor
	{
		private IContainer components;
		private Label mcLabel1;
		private Label mcLabel3;
		private HorizontalTrackBar mcFactorTrackBar;
		private AngleSelector mcAngleSelector;
		private Label mcLabel2;
		private NumericUpDown mcAngleNumericUpDown;
		private bool mcUserInit = true;

		public EmbossSettings()
		{
			this.InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( this.components != null )
				{
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.mcLabel1 = new Label();
			this.mcLabel3 = new Label();
			this.mcLabel2 = new Label();
			this.mcAngleSelector = new AngleSelector();
			this.mcFactorTrackBar = new HorizontalTrackBar();
			this.mcAngleNumericUpDown = new NumericUpDown();
			( (System.ComponentModel.ISupportInitialize)( this.mcAngleNumericUpDown ) ).BeginInit();
			this.SuspendLayout();
			// 
			// mcLabel1
			// 
			this.mcLabel1.Anchor = ( (AnchorStyles)( ( AnchorStyles.Top | AnchorStyles.Right ) ) );
			this.mcLabel1.Location = new Point( 0x105, 0x1a );
			this.mcLabel1.Name = "mcLabel1";
			this.mcLabel1.Size = new Size( 0x25, 0x16 );
			this.mcLabel1.TabIndex = 9;
			this.mcLabel1.Text = "100%";
			// 
			// mcLabel3
			// 
			this.mcLabel3.AutoSize = true;
			this.mcLabel3.Location = new Point( 120, 3 );
			this.mcLabel3.Name = "mcLabel3";
			this.mcLabel3.Size = new Size( 0x2b, 13 );
			this.mcLabel3.TabIndex = 8;
			this.mcLabel3.Text = "Factor";
			// 
			// mcLabel2
			// 
			this.mcLabel2.AutoSize = true;
			this.mcLabel2.Location = new Point( 3, 3 );
			this.mcLabel2.Name = "mcLabel2";
			this.mcLabel2.Size = new Size( 0x25, 13 );
			this.mcLabel2.TabIndex = 8;
			this.mcLabel2.Text = "Angle";
			// 
			// mcAngleSelector
			// 
			this.mcAngleSelector.Angle = 0x2d;
			this.mcAngleSelector.Location = new Point( 0x34, 2 );
			this.mcAngleSelector.Name = "mcAngleSelector";
			this.mcAngleSelector.Size = new Size( 0x3a, 0x3a );
			this.mcAngleSelector.TabIndex = 1;
			this.mcAngleSelector.Text = "Angle";
			this.mcAngleSelector.AngleChanged += new EventHandler( this.OnAngleChanged );
			// 
			// mcFactorTrackBar
			// 
			this.mcFactorTrackBar.Anchor = ( (AnchorStyles)( ( ( AnchorStyles.Top | AnchorStyles.Left ) | AnchorStyles.Right ) ) );
			this.mcFactorTrackBar.BaseColor = Color.Empty;
			this.mcFactorTrackBar.CustomValues = null;
			this.mcFactorTrackBar.Font = new Font( "Microsoft Sans Serif", 6.75f, FontStyle.Regular, GraphicsUnit.Point, 0 );
			this.mcFactorTrackBar.ImageList = null;
			this.mcFactorTrackBar.LargeChange = 1;
			this.mcFactorTrackBar.LineRulerThickness = 0;
			this.mcFactorTrackBar.Location = new Point( 0x7b, 0x16 );
			this.mcFactorTrackBar.Maximum = 0x19;
			this.mcFactorTrackBar.Minimum = 1;
			this.mcFactorTrackBar.Name = "mcFactorTrackBar";
			this.mcFactorTrackBar.Pushed = false;
			this.mcFactorTrackBar.RulersColor = Color.FromArgb( 0, 0, 0 );
			this.mcFactorTrackBar.RulersType = TrackBarBase.RulerTypes.Top;
			this.mcFactorTrackBar.ShadowEnabled = ExpandedBoolean.True;
			this.mcFactorTrackBar.Size = new Size( 0x8a, 0x1a );
			this.mcFactorTrackBar.TabIndex = 2;
			this.mcFactorTrackBar.Text = "3";
			this.mcFactorTrackBar.TextAlign = ContentAlignment.MiddleCenter;
			this.mcFactorTrackBar.Value = 3;
			this.mcFactorTrackBar.ValuesFormat = "100%";
			this.mcFactorTrackBar.ValueChanged += new TrackBarBase.ValueChangedHandler( this.OnFactorChanged );
			// 
			// mcAngleNumericUpDown
			// 
			this.mcAngleNumericUpDown.Location = new Point( 4, 0x16 );
			this.mcAngleNumericUpDown.Maximum = new decimal( new int[] { 0x167, 0, 0, 0 } );
			this.mcAngleNumericUpDown.Name = "mcAngleNumericUpDown";
			this.mcAngleNumericUpDown.Size = new Size( 0x2d, 20 );
			this.mcAngleNumericUpDown.TabIndex = 0;
			this.mcAngleNumericUpDown.Value = new decimal( new int[] { 0x2d, 0, 0, 0 } );
			this.mcAngleNumericUpDown.ValueChanged += new EventHandler( this.OnAngleNUDValueChanged );
			// 
			// EmbossSettings
			// 
			this.AutoScaleDimensions = new SizeF( 6f, 13f );
			this.Controls.Add( this.mcAngleNumericUpDown );
			this.Controls.Add( this.mcAngleSelector );
			this.Controls.Add( this.mcLabel1 );
			this.Controls.Add( this.mcLabel2 );
			this.Controls.Add( this.mcLabel3 );
			this.Controls.Add( this.mcFactorTrackBar );
			this.Name = "EmbossSettings";
			this.Size = new Size( 300, 60 );
			( (System.ComponentModel.ISupportInitialize)( this.mcAngleNumericUpDown ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		public override bool CanResetSettings
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Restores the defaults LoadState uses for missing entries, angle 45 and factor 3, so a
		/// reset and a fresh load agree.
		/// </summary>
		public override void ResetSettings()
		{
			this.mcAngleSelector.Angle = 0x2d;
			this.mcAngleNumericUpDown.Value = new decimal( 0x2d );
			this.mcFactorTrackBar.Value = 3;
		}


		public override PluginParameters Parameters
		{
			get
			{
				return new EmbossParameters( this.mcFactorTrackBar.Value, this.mcAngleSelector.Angle );
			}
		}

		private void OnFactorChanged( object sender, EventArgs e )
		{
			this.mcLabel1.Text = string.Format( "{0}%", this.mcFactorTrackBar.Value.ToString() );
			base.InitiateSettingChangedEvent();
		}

		private void OnAngleChanged( object sender, EventArgs e )
		{
			// Writing the box fires OnAngleNUDValueChanged when the value differs, which writes
			// the angle back to the dial and raises the setting-changed event a second time.
			this.mcAngleNumericUpDown.Value = this.mcAngleSelector.Angle;
			base.InitiateSettingChangedEvent();
		}

		private void OnAngleNUDValueChanged( object sender, EventArgs e )
		{
			// Keeps the selector, which Parameters reads, in step with the numeric box.
			this.mcAngleSelector.Angle = (int)this.mcAngleNumericUpDown.Value;
			base.InitiateSettingChangedEvent();
		}

		public override void LoadState( DialogState state )
		{
			// Only the box is loaded, and its ValueChanged handler carries the angle to the dial.
			// int.Parse throws on a non-numeric entry, and the box throws if the number lies
			// outside its Minimum–Maximum range.
			this.mcAngleNumericUpDown.Value = int.Parse( state.GetControlState( "mcAngleNumericUpDown", "45" ) );
			this.mcFactorTrackBar.Value = int.Parse( state.GetControlState( "mcFactorTrackBar", "3" ) );
		}

		public override DialogState SaveState()
		{
			DialogState retVal = new DialogState();
			retVal.AddControlState( "mcAngleNumericUpDown", this.mcAngleNumericUpDown.Value.ToString() );
			retVal.AddControlState( "mcFactorTrackBar", this.mcFactorTrackBar.Value.ToString() );
			return retVal;
		}
	}
}
