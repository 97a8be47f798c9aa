/*
 * Builds a copper-relief artwork as a list of steps for the host. A colorize step is added first.
 * A layer block follows, holding an emboss step sized by the user's thickness and one further
 * step, and the block is merged onto the current surface with SubstractIntensity.
 * CopperReliefParameters carries the single thickness byte. CopperReliefSettings is a track bar
 * editor, with a range of 1 to 25 and a default of 3, that builds those parameters and saves and
 * restores its position through DialogState.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Dranefen.General.Controls;
using Dranefen.Imaging;
using Dranefen.Plugins.Filtering;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.GUI;

namespace Dranefen.Plugins.Artwork
{
	[Key("CopperRelief")]
	[Guid("a2b07870-d2e8-46da-b6c2-278074b60b1c")]
	public class CopperReliefArtwork : CommonArtworkPlugin
	{
		private static readonly Version vrsn = new Version(1, 0, 0, 0);
		public override string Author { get { return ""; } }
		public override string Title { get { return ""; } }
		public override string Description { get { return ""; } }
		public override Version Version { get { return vrsn; } }
		
		private readonly DateTime releaseDate = new DateTime(2008, 5, 8);
		public override DateTime ReleaseDate { get { return releaseDate; } }
		
		private readonly string webSite = "";
		public override string WebSite { get { return webSite; } }

		public override string Category { get { return ""; } }
		public override string Type { get { return ""; } }

		public CopperReliefArtwork() : base(new ArtworkConfiguration("")) {}
		
		public override void GenerateArtworkSteps(ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams)
		{
			// The as cast gives null for any other parameter type, so the Thickness read below
			// expects a CopperReliefParameters, as built by the settings editor or
			// PreviewParameters.
			CopperReliefParameters parameters = artworkParameters as CopperReliefParameters;
			
			// Colorize is added before the layer block opens, so it sits outside the block in the
			// step order.
			stepsContainer.AddStep(new KeyBasedArtworkStep("", new ColorizeParameters(25.0f, 0.35f, 1.0f), ""));			
			stepsContainer.BeginLayerBlock();
			stepsContainer.AddStep(new KeyBasedArtworkStep("", new EmbossParameters(parameters.Thickness, 45), ""));
			stepsContainer.AddStep(new KeyBasedArtworkStep("", null, ""));
			// The block's output is combined with the current surface by subtracting intensity
			// rather than replacing it.
			stepsContainer.EndLayerBlock(new BlendingParameters(Blenders.SubstractIntensity), BelndingTargets.Current);
		}
		
		public override PluginParameters DefaultParameters { get { return null; } }
		public override PluginSettingsEditor CreateSettingsDialog() { return new CopperReliefSettings(); }
		public override PreviewImageTypes PreviewImageType { get { return PreviewImageTypes.Image; } }
		/// <summary>
		/// Previews always use the smallest thickness, 1, whatever the track bar shows.
		/// </summary>
		public override PluginParameters PreviewParameters { get { return new CopperReliefParameters(1); } }
	}
	
	public class CopperReliefParameters : PluginParameters
	{
		private byte thickness;
		public CopperReliefParameters(byte thickness) { this.thickness = thickness; }
		public byte Thickness { get { return thickness; } }
	}
	
	public class CopperReliefSettings : PluginSettingsEditor
	{
		public CopperReliefSettings()
		{
			InitializeComponent();
		}

		private IContainer components;
		private Label label_1;
		private HorizontalTrackBar trackBar;
		private Label label_2;
		
		public override bool CanResetSettings { get { return true; } }
		/// <summary>
		/// Matches the initial Value set in InitializeComponent, so a reset returns the editor to
		/// its starting state.
		/// </summary>
		public override void ResetSettings() { trackBar.Value = 3; }
		/// <summary>
		/// The byte cast cannot lose data because the track bar is limited to 1 to 25.
		/// </summary>
		public override PluginParameters Parameters { get { return new CopperReliefParameters((byte)trackBar.Value); } }

		private void trackBar_ValueChanged(object sender, EventArgs e) {
			label_1.Text = string.Format("", trackBar.Value);
			// Tells the host the settings changed after the label shows the new value.
			InitiateSettingChangedEvent();
		}
		
		public override void LoadState(DialogState state) {
			// int.Parse throws if the stored text is null or not a number.
			trackBar.Value = int.Parse(state.GetControlState("", ""));
		}
		
		public override DialogState SaveState() {
			DialogState result = new DialogState();
			// Saved as decimal text so that LoadState can parse it back with int.Parse.
			result.AddControlState("", trackBar.Value.ToString());
			return result;
		}
		
		protected override void Dispose(bool disposing) {
			if (disposing) { if (components != null) { components.Dispose(); } }
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.label_1 = new System.Windows.Forms.Label();
			this.trackBar = new HorizontalTrackBar();
			this.label_2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label_1
			// 
			this.label_1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label_1.AutoSize = true;
			this.label_1.Location = new System.Drawing.Point(268, 7);
			this.label_1.Name = "";
			this.label_1.Size = new System.Drawing.Size(25, 13);
			this.label_1.TabIndex = 2;
			this.label_1.Text = "";
			// 
			// trackBar
			// 
			this.trackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.trackBar.BaseColor = System.Drawing.Color.Empty;
			this.trackBar.CustomValues = null;
			this.trackBar.ImageList = null;
			this.trackBar.LineRulerThickness = ((byte)(1));
			this.trackBar.Location = new System.Drawing.Point(60, 3);
			this.trackBar.Maximum = ((byte)(25));
			this.trackBar.Minimum = ((byte)(1));
			this.trackBar.Name = "";
			this.trackBar.Pushed = false;
			this.trackBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this.trackBar.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.BottomDashes | Dranefen.GUI.TrackBarBase.RulerTypes.LabelledUppertDashes;
			this.trackBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.trackBar.Size = new System.Drawing.Size(206, 26);
			this.trackBar.TabIndex = 0;
			this.trackBar.Text = "";
			this.trackBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackBar.Value = 3;
			this.trackBar.ValuesFormat = "";
			this.trackBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.trackBar_ValueChanged);
			// 
			// label_2
			// 
			this.label_2.AutoSize = true;
			this.label_2.Location = new System.Drawing.Point(3, 7);
			this.label_2.Name = "";
			this.label_2.Size = new System.Drawing.Size(57, 13);
			this.label_2.TabIndex = 1;
			this.label_2.Text = "";
			// 
			// CopperReliefSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label_1);
			this.Controls.Add(this.label_2);
			this.Controls.Add(this.trackBar);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.Name = "";
			this.Size = new System.Drawing.Size(300, 31);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
