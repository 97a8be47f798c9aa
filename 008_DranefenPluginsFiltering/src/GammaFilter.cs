/*
 * Provides a gamma filtering plugin and its settings editor, which has one slider each for the
 * blue, green and red channels. The editor keeps each slider as an integer in hundredths, so 100
 * means gamma 1.0, and its Parameters property divides by 100 to build a GammaParameters object in
 * blue, green, red order. Process casts the parameters it receives to BaseGammaParameters and
 * calls GetGammaValue on the target pixel bytes of each bound's part, counting finished pixels as
 * it goes. When the lock box is checked, moving one slider moves the other two by the same step,
 * and a shared changing flag stops those moves from echoing back. SaveState and LoadState store
 * the three sliders and the lock under the controls' names.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

using Dranefen.GUI;
using Dranefen.General;
using Dranefen.General.Controls;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Gamma filtering plugin.
	/// </summary>
	[Key("Gamma")]
	[Guid("e8466bee-1839-46dd-855d-6337a7f28312")]
	public sealed class GammaFilter : CommonFilteringPlugin
	{
		#region Vars

		/// <summary>
		/// Plugin release date.
		/// </summary>
		private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

		#endregion

		/// <summary>
		/// Plugin version.
		/// </summary>
		private static readonly Version version = new Version(1, 0, 0, 0);
		/// <summary>
		/// Initializes a new instance of the <c>GammaFilter</c> class.
		/// </summary>
		public GammaFilter() : base(new NoBackgroundOptions())
		{
		}

		#region Methods

		/// <summary>
		/// Gets the kind of image used for preview.
		/// </summary>
		public override PreviewImageTypes PreviewImageType
		{
			get { return PreviewImageTypes.EmbeddedImage; }
		}
		/// <summary>
		/// Gets parameters to show instant preview.
		/// </summary>
		public override PluginParameters PreviewParameters
		{
			// A fixed sample for the instant preview. Parameters uses the same argument order,
			// which makes this blue 1.5, green 0.5 and red 0.75.
			get { return new GammaParameters(1.5f, 0.5f, 0.75f); }
		}
		/// <summary>
		/// Gets plugin type name.
		/// </summary>
		public override string Type
		{
			get { return "Gamma"; }
		}
		/// <summary>
		/// Gets plugin category.
		/// </summary>
		public override string Category
		{
			get { return "Filtering"; }
		}
		/// <summary>
		/// Gets plugin settings editor object.
		/// </summary>
		public override PluginSettingsEditor CreateSettingsDialog()
		{
			return new GammaSettings();
		}

		/// <summary>
		/// Processes part of image.
		/// </summary>
		/// <param name="source">Source surface to read pixels from.</param>
		/// <param name="target">Target surface to write data to.</param>
		/// <param name="parameters">Plugin parameters dictionary.</param>
		/// <param name="processArgs">Additional processing arguments.</param>
		/// <param name="partData">Processing part details object.</param>
		public override unsafe void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData)
		{
			int x, y;
			// The cast throws InvalidCastException if the parameters are not a
			// BaseGammaParameters.
			BaseGammaParameters gammaParams = (BaseGammaParameters) parameters;

			// A running pixel count across all bounds, not reset per bound.
			int pc = 0;
			// Columns are the outer loop and rows the inner one. PartTop and PartBottom are
			// indexed by boundIndex, so they need at least as many entries as Bounds. For example,
			// two bounds 10 columns wide with rows 0 to 5 give 10 × 5 × 2 = 100 pixels.
			for (int boundIndex = 0; boundIndex < processArgs.Bounds.Length; boundIndex++)
				for (x = processArgs.Bounds[boundIndex].Left; x < processArgs.Bounds[boundIndex].Right; x++)
					for (y = partData.PartTop[boundIndex]; y < partData.PartBottom[boundIndex]; y++)
					{
						// Each pixel's bytes are reached through a raw pointer into the target
						// surface, which is why the method is unsafe.
						gammaParams.GetGammaValue(target.GetPixelPointerAsByte(x, y));
						// Progress is published after every pixel, so readers see the total
						// completed so far across the bounds.
						partData.CompletedPixels = ++pc;
					}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Author information.
		/// </summary>
		public override string Author
		{
			get { return "Example Studio"; }
		}
		/// <summary>
		/// Gets plugin title.
		/// </summary>
		public override string Title
		{
			get { return "Dranefen Gamma plugin"; }
		}
		/// <summary>
		/// Gets plugin description text.
		/// </summary>
		public override string Description
		{
			get { return "This plugin corrects image gamma with RGB channels power correction separately."; }
		}
		/// <summary>
		/// Version of this plugin.
		/// </summary>
		public override Version Version
		{
			get { return version; }
		}
		/// <summary>
		/// Gets plugin release date.
		/// </summary>
		public override DateTime ReleaseDate
		{
			get { return this.releaseDate; }
		}
		/// <summary>
		/// Optional web site URL for that plugin.
		/// </summary>
		public override string WebSite
		{
			get { return "http://www.plugins.example/"; }
		}

		#endregion
	}

	#region Class: GammaSettings

	/// <summary>
	/// Provides UI to edit gamma filter parameters.
	/// </summary>
	[ToolboxItem(false)]
	public sealed class GammaSettings : PluginSettingsEditor
	{
		#region Vars

		/// <summary>
		/// Previous red channel values.
		/// </summary>
		private int oldRedValue;
		/// <summary>
		/// Previous green channel values.
		/// </summary>
		private int oldGreenValue;
		/// <summary>
		/// Previous blue channel values.
		/// </summary>
		private int oldBlueValue;
		/// <summary>
		/// Channel lock.
		/// </summary>
		private bool changing;
		/// <summary>
		/// Format of the value labels beside the sliders.
		/// </summary>
		private const string IntegerFormatString = "{0}";

		#endregion

		/// <summary>
		/// Initializes a new instance of the <c>GammaSettings</c> class.
		/// </summary>
		public GammaSettings()
		{
			InitializeComponent();
		}

		#region Properties and indexers

		/// <summary>
		/// Gets if this editor can reset default settings.
		/// </summary>
		public override bool CanResetSettings
		{
			get { return true; }
		}
		/// <summary>
		/// Resets default settings.
		/// </summary>
		public override void ResetSettings()
		{
			// The lock is cleared first. If it stayed on, setting the blue slider to 100 would
			// shift green and red by the same difference before they are set.
			this.checkLock.Checked = false;
			TrackBarBase redBar = this.trackBarRed;
			TrackBarBase greenBar = this.trackBarGreen;
			TrackBarBase blueBar = this.trackBarBlue;
			// 100 hundredths is gamma 1.0, the neutral value that IsSettingsNeutral checks for.
			int integerGamma = 100;
			blueBar.Value = integerGamma;
			greenBar.Value = integerGamma;
			redBar.Value = integerGamma;
		}
		/// <summary>
		/// Gets parameters dictionary.
		/// </summary>
		public override PluginParameters Parameters
		{
			get
			{
				int iBlue = this.trackBarBlue.Value;
				int iGreen = this.trackBarGreen.Value;
				int iRed = this.trackBarRed.Value;
				// Each slider is divided by 100. A slider at 150 gives 1.5f, and the designer
				// range of 20 to 500 maps to gamma 0.2 to 5.0.
				return new GammaParameters((float) iBlue / 100f, (float) iGreen / 100f, (float) iRed / 100f);
			}
		}
		/// <summary>
		/// Gets if settings are in their naturals state.
		/// </summary>
		public override bool IsSettingsNeutral
		{
			get
			{
				// Neutral means every channel is at 100, which is gamma 1.0.
				if (this.trackBarBlue.Value != 100)
					return false;
				if (this.trackBarGreen.Value != 100)
					return false;
				return this.trackBarRed.Value == 100;
			}
		}
		#endregion

		#region Methods

		#region Dispose

		/// <summary>
		/// Releases allocated resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region Misc

		/// <summary>
		/// Loads editor state.
		/// </summary>
		/// <param name="state">Dialog state object with previously stored data.</param>
		public override void LoadState(DialogState state)
		{
			// The values are hundredths of gamma, read under the same keys that SaveState writes.
			int blue = 100, green = 100, red = 100;
			int.TryParse(state.GetControlState("trackBarBlue", "100"), out blue);
			int.TryParse(state.GetControlState("trackBarGreen", "100"), out green);
			int.TryParse(state.GetControlState("trackBarRed", "100"), out red);
			this.trackBarBlue.Value = blue;
			this.trackBarGreen.Value = green;
			this.trackBarRed.Value = red;
			// bool.Parse throws FormatException if the stored text is not True or False. Set after
			// the sliders, so a stored lock does not move them while they are restored.
			this.checkLock.Checked = bool.Parse(state.GetControlState("checkLock", bool.FalseString));
		}
		/// <summary>
		/// Stores editor state values to state object.
		/// </summary>
		/// <returns>Function restores state and returns state object.</returns>
		public override DialogState SaveState()
		{
			DialogState state = new DialogState();
			state.AddControlState("trackBarBlue", this.trackBarBlue.Value.ToString());
			state.AddControlState("trackBarGreen", this.trackBarGreen.Value.ToString());
			state.AddControlState("trackBarRed", this.trackBarRed.Value.ToString());
			// bool.ToString gives "True" or "False", which bool.Parse in LoadState reads back.
			state.AddControlState("checkLock", this.checkLock.Checked.ToString());
			return state;
		}
		#endregion

		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		#region Controls

		/// <summary>
		/// When checked, a change on any slider adds the same difference to the other two sliders.
		/// </summary>
		private Dranefen.GUI.CheckBox checkLock;
		/// <summary>
		/// Slider values are hundredths of gamma, limited to 20 through 500 in InitializeComponent.
		/// </summary>
		private Dranefen.GUI.HorizontalTrackBar trackBarRed;
		private Dranefen.GUI.HorizontalTrackBar trackBarGreen;
		private Dranefen.GUI.HorizontalTrackBar trackBarBlue;
		/// <summary>
		/// Each numbered panel has a white base and holds one filled color swatch as a channel
		/// marker.
		/// </summary>
		private Dranefen.GUI.Panel panel1;
		private System.Windows.Forms.Panel panelTranslucidRed;
		private Dranefen.GUI.Panel panel2;
		private System.Windows.Forms.Panel panelTranslucidGreen;
		private Dranefen.GUI.Panel panel3;
		private System.Windows.Forms.Panel panelTranslucidBlue;

		#endregion

		/// <summary>
		/// Each label shows its slider's raw integer value, and it is rewritten by that slider's
		/// ValueChanged handler.
		/// </summary>
		private System.Windows.Forms.Label labelRed;
		private System.Windows.Forms.Label labelGreen;
		private System.Windows.Forms.Label labelBlue;

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelRed = new System.Windows.Forms.Label();
			this.labelGreen = new System.Windows.Forms.Label();
			this.labelBlue = new System.Windows.Forms.Label();
			this.checkLock = new Dranefen.GUI.CheckBox();
			this.trackBarRed = new Dranefen.GUI.HorizontalTrackBar();
			this.trackBarGreen = new Dranefen.GUI.HorizontalTrackBar();
			this.trackBarBlue = new Dranefen.GUI.HorizontalTrackBar();
			this.panel1 = new Dranefen.GUI.Panel();
			this.panelTranslucidRed = new System.Windows.Forms.Panel();
			this.panel2 = new Dranefen.GUI.Panel();
			this.panelTranslucidGreen = new System.Windows.Forms.Panel();
			this.panel3 = new Dranefen.GUI.Panel();
			this.panelTranslucidBlue = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelRed
			// 
			this.labelRed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelRed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelRed.Location = new System.Drawing.Point(207, 59);
			this.labelRed.Name = "labelRed";
			this.labelRed.Size = new System.Drawing.Size(40, 22);
			this.labelRed.TabIndex = 29;
			this.labelRed.Text = "1.0";
			this.labelRed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelGreen
			// 
			this.labelGreen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelGreen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelGreen.Location = new System.Drawing.Point(207, 30);
			this.labelGreen.Name = "labelGreen";
			this.labelGreen.Size = new System.Drawing.Size(40, 22);
			this.labelGreen.TabIndex = 30;
			this.labelGreen.Text = "1.0";
			this.labelGreen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelBlue
			// 
			this.labelBlue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelBlue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelBlue.Location = new System.Drawing.Point(207, 1);
			this.labelBlue.Name = "labelBlue";
			this.labelBlue.Size = new System.Drawing.Size(40, 22);
			this.labelBlue.TabIndex = 31;
			this.labelBlue.Text = "1.0";
			this.labelBlue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// checkLock
			// 
			this.checkLock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.checkLock.Checked = false;
			this.checkLock.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.checkLock.Location = new System.Drawing.Point(248, 33);
			this.checkLock.Name = "checkLock";
			this.checkLock.Pushed = false;
			this.checkLock.Size = new System.Drawing.Size(49, 17);
			this.checkLock.SkinPath = "Buttons\\plug-in-checkbox.xml";
			this.checkLock.TabIndex = 3;
			this.checkLock.Text = "Lock";
			this.checkLock.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.checkLock.ThreeState = false;
			// 
			// trackBarRed
			// 
			this.trackBarRed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.trackBarRed.BaseColor = System.Drawing.Color.Empty;
			this.trackBarRed.CustomValues = null;
			this.trackBarRed.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.trackBarRed.ImageList = null;
			this.trackBarRed.LargeChange = 10;
			this.trackBarRed.LineRulerThickness = ((byte)(1));
			this.trackBarRed.Location = new System.Drawing.Point(34, 61);
			this.trackBarRed.Maximum = 500;
			this.trackBarRed.Minimum = 20;
			this.trackBarRed.Name = "trackBarRed";
			this.trackBarRed.Pushed = false;
			this.trackBarRed.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(82)))), ((int)(((byte)(92)))));
			this.trackBarRed.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Top | Dranefen.GUI.TrackBarBase.RulerTypes.Bottom;
			this.trackBarRed.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.trackBarRed.Size = new System.Drawing.Size(174, 26);
			this.trackBarRed.TabIndex = 2;
			this.trackBarRed.Text = "trackBarRed";
			this.trackBarRed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackBarRed.Value = 100;
			this.trackBarRed.ValuesFormat = "0.00";
			this.trackBarRed.ValueChanged += delegate (object sender, EventArgs e)
			{
				this.labelRed.Text = string.Format(IntegerFormatString, ((TrackBarBase) sender).Value.ToString());
				
				if (!this.changing)
				{
					this.changing = true;
					if(checkLock.Checked)
					{
						int iDiff = trackBarRed.Value - this.oldRedValue;
						this.trackBarBlue.Value += iDiff;
						this.trackBarGreen.Value += iDiff;
					}
					this.changing = false;
					
					this.InitiateSettingChangedEvent();
				}
				this.oldRedValue = trackBarRed.Value;
			};
			// 
			// trackBarGreen
			// 
			this.trackBarGreen.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.trackBarGreen.BaseColor = System.Drawing.Color.Empty;
			this.trackBarGreen.CustomValues = null;
			this.trackBarGreen.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.trackBarGreen.ImageList = null;
			this.trackBarGreen.LargeChange = 10;
			this.trackBarGreen.LineRulerThickness = ((byte)(1));
			this.trackBarGreen.Location = new System.Drawing.Point(34, 31);
			this.trackBarGreen.Maximum = 500;
			this.trackBarGreen.Minimum = 20;
			this.trackBarGreen.Name = "trackBarGreen";
			this.trackBarGreen.Pushed = false;
			this.trackBarGreen.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(82)))), ((int)(((byte)(92)))));
			this.trackBarGreen.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Top | Dranefen.GUI.TrackBarBase.RulerTypes.Bottom;
			this.trackBarGreen.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.trackBarGreen.Size = new System.Drawing.Size(174, 26);
			this.trackBarGreen.TabIndex = 1;
			this.trackBarGreen.Text = "trackBarRed";
			this.trackBarGreen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackBarGreen.Value = 100;
			this.trackBarGreen.ValuesFormat = "0.00";
			this.trackBarGreen.ValueChanged += delegate (object sender, EventArgs e)
			{
				this.labelGreen.Text = string.Format(IntegerFormatString, ((TrackBarBase) sender).Value.ToString());
				
				if (!this.changing)
				{
					this.changing = true;
					if(checkLock.Checked)
					{
						int iDiff = trackBarGreen.Value - this.oldGreenValue;
						this.trackBarBlue.Value += iDiff;
						this.trackBarRed.Value += iDiff;
					}
					this.changing = false;
					
					this.InitiateSettingChangedEvent();
				}
				this.oldGreenValue = trackBarGreen.Value;
			};
			// 
			// trackBarBlue
			// 
			this.trackBarBlue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.trackBarBlue.BaseColor = System.Drawing.Color.Empty;
			this.trackBarBlue.CustomValues = null;
			this.trackBarBlue.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.trackBarBlue.ImageList = null;
			this.trackBarBlue.LargeChange = 10;
			this.trackBarBlue.LineRulerThickness = ((byte)(1));
			this.trackBarBlue.Location = new System.Drawing.Point(34, 1);
			this.trackBarBlue.Maximum = 500;
			this.trackBarBlue.Minimum = 20;
			this.trackBarBlue.Name = "trackBarBlue";
			this.trackBarBlue.Pushed = false;
			this.trackBarBlue.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(82)))), ((int)(((byte)(92)))));
			this.trackBarBlue.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Top | Dranefen.GUI.TrackBarBase.RulerTypes.Bottom;
			this.trackBarBlue.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.trackBarBlue.Size = new System.Drawing.Size(174, 26);
			this.trackBarBlue.TabIndex = 0;
			this.trackBarBlue.Text = "trackBarRed";
			this.trackBarBlue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackBarBlue.Value = 100;
			this.trackBarBlue.ValuesFormat = "0.00";
			this.trackBarBlue.ValueChanged += delegate (object sender, EventArgs e)
			{
				this.labelBlue.Text = string.Format(IntegerFormatString, ((TrackBarBase) sender).Value.ToString());
				
				if (!this.changing)
				{
					this.changing = true;
					if(checkLock.Checked)
					{
						int iDiff = trackBarBlue.Value - this.oldBlueValue;
						this.trackBarGreen.Value += iDiff;
						this.trackBarRed.Value += iDiff;
					}
					this.changing = false;
					
					this.InitiateSettingChangedEvent();
				}
				this.oldBlueValue = trackBarBlue.Value;
			};
			// 
			// panel1
			// 
			this.panel1.BaseColor = System.Drawing.Color.White;
			this.panel1.BaseColorType = Dranefen.GUI.SkinType.NotSkinned;
			this.panel1.Controls.Add(this.panelTranslucidRed);
			this.panel1.Location = new System.Drawing.Point(4, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(24, 24);
			this.panel1.TabIndex = 32;
			this.panel1.TabStop = false;
			this.panel1.Text = "panel1";
			this.panel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelTranslucidRed
			// 
			this.panelTranslucidRed.BackColor = System.Drawing.Color.Red;
			this.panelTranslucidRed.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTranslucidRed.Location = new System.Drawing.Point(0, 0);
			this.panelTranslucidRed.Name = "panelTranslucidRed";
			this.panelTranslucidRed.Size = new System.Drawing.Size(14, 14);
			this.panelTranslucidRed.TabIndex = 0;
			// 
			// panel2
			// 
			this.panel2.BaseColor = System.Drawing.Color.White;
			this.panel2.BaseColorType = Dranefen.GUI.SkinType.NotSkinned;
			this.panel2.Controls.Add(this.panelTranslucidGreen);
			this.panel2.Location = new System.Drawing.Point(4, 32);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(24, 24);
			this.panel2.TabIndex = 32;
			this.panel2.TabStop = false;
			this.panel2.Text = "panel1";
			this.panel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelTranslucidGreen
			// 
			this.panelTranslucidGreen.BackColor = System.Drawing.Color.Lime;
			this.panelTranslucidGreen.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTranslucidGreen.Location = new System.Drawing.Point(0, 0);
			this.panelTranslucidGreen.Name = "panelTranslucidGreen";
			this.panelTranslucidGreen.Size = new System.Drawing.Size(14, 14);
			this.panelTranslucidGreen.TabIndex = 0;
			// 
			// panel3
			// 
			this.panel3.BaseColor = System.Drawing.Color.White;
			this.panel3.BaseColorType = Dranefen.GUI.SkinType.NotSkinned;
			this.panel3.Controls.Add(this.panelTranslucidBlue);
			this.panel3.Location = new System.Drawing.Point(4, 62);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(24, 24);
			this.panel3.TabIndex = 32;
			this.panel3.TabStop = false;
			this.panel3.Text = "panel1";
			this.panel3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelTranslucidBlue
			// 
			this.panelTranslucidBlue.BackColor = System.Drawing.Color.Blue;
			this.panelTranslucidBlue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTranslucidBlue.Location = new System.Drawing.Point(0, 0);
			this.panelTranslucidBlue.Name = "panelTranslucidBlue";
			this.panelTranslucidBlue.Size = new System.Drawing.Size(14, 14);
			this.panelTranslucidBlue.TabIndex = 0;
			// 
			// GammaSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.labelRed);
			this.Controls.Add(this.labelGreen);
			this.Controls.Add(this.labelBlue);
			this.Controls.Add(this.checkLock);
			this.Controls.Add(this.trackBarRed);
			this.Controls.Add(this.trackBarGreen);
			this.Controls.Add(this.trackBarBlue);
			this.Name = "GammaSettings";
			this.Size = new System.Drawing.Size(300, 90);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
	#endregion
}
