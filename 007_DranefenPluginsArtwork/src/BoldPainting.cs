/*
 * Builds a three-step painting effect and the user control that configures it. The settings editor
 * turns its two track bars into a BoldPaintingParameters object, which is the type
 * GenerateArtworkSteps expects. That method reads the three byte values and queues an oil-paint
 * step, a sharpen step and an automatic brightness step, in that order. The editor also saves and
 * restores both bar positions through DialogState under fixed string keys. It raises the
 * settings-changed event whenever either bar moves.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.GUI;
using Dranefen.General.Controls;
using Dranefen.Plugins.Filtering;


namespace Dranefen.Plugins.Artwork
{
    [Key("BoldPainting")]
	[Guid("43d1145e-897a-4f62-acbd-411eecf96715")]
    public class BoldPaintingArtwork : CommonArtworkPlugin
	{
	    public BoldPaintingArtwork()
            : base(new ArtworkConfiguration("static"))
		{
		}

        #region Properties

        public override string Author
        {
            get { return "Dranefen Team"; }
        }

        public override string Title
        {
            get { return "Bold Painting"; }
        }

        public override string Description
        {
            get { return "Draws the image with bold lines."; }
        }

        private readonly static Version version = new Version(1, 0, 0, 0);
        public override Version Version
        {
            get { return version; }
        }

        private readonly DateTime releaseDate = new DateTime(2008, 5, 8);
        public override DateTime ReleaseDate
        {
            get { return releaseDate; }
        }

        private readonly string webSite = "www.dranefen.example";
        public override string WebSite
        {
            get { return webSite; }
        }

        public override string Category
        {
            get { return "Artistic Draw"; }
        }

        public override string Type
        {
            get { return "Artistic Draw"; }
        }
        #endregion

        public override void GenerateArtworkSteps(ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams)
        {
            // The as cast gives null for any other PluginParameters type, including the null
            // DefaultParameters, and the property reads below would then throw, so callers must
            // pass a BoldPaintingParameters.
            BoldPaintingParameters parameters = artworkParameters as BoldPaintingParameters;
            
            //paint
            stepsContainer.AddStep(new KeyBasedArtworkStep("OilPaint", new OilPaintParameters(parameters.BrushSize, 51), "static_forwardWallpaperSteps.xml"));
            // Sharpen receives PencilThickness and then PencilStrength; the oil-paint step above
            // uses BrushSize with a fixed second value of 51.
            stepsContainer.AddStep(new KeyBasedArtworkStep("Sharpen", new SharpenParameters(parameters.PencilThickness, parameters.PencilStrength), "static_backwardWallpaperSteps.xml"));
            //amplify contrast
            stepsContainer.AddStep(new KeyBasedArtworkStep("AutoBrightness", new AutoBrightnessParameters(0.025f), "entire_CommonWallpaperSteps.xml"));
        }

        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.SavedImage; }
        }

        public override PluginParameters PreviewParameters
        {
            // Following the constructor's argument order, the preview uses BrushSize 5,
            // PencilThickness 1 and PencilStrength 3.
            get { return new BoldPaintingParameters(5, 1, 3); }
        }

        public override PluginParameters DefaultParameters
        {
            get { return null; }
        }

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new BoldPaintingSettings();
        }
    }
    /// <summary>
    /// Represents plugin's parameters.
    /// </summary>
    public class BoldPaintingParameters : PluginParameters
    {
        /// <summary>
        /// Creates an instance of <see cref="BoldPaintingParameters"/> class.
        /// </summary>
        public BoldPaintingParameters(byte brushSize, byte pencilThickness, byte pencilStrength)
        {
            pencilStrength_ = pencilStrength;
            brushSize_ = brushSize;
            pencilThickness_ = pencilThickness;
        }


        /// <summary>
        /// These are set once in the constructor and exposed read-only, so an instance does not
        /// change after the editor builds it.
        /// </summary>
        private byte brushSize_;
        private byte pencilStrength_;
        private byte pencilThickness_;

        public byte BrushSize
        {
            get { return brushSize_; }
        }

        public byte PencilStrength
        {
            get { return pencilStrength_; }
        }

        public byte PencilThickness
        {
            get { return pencilThickness_; }
        }
    }
    /// <summary>
    /// CreateSettingsDialog returns this editor; its Parameters getter builds a new
    /// BoldPaintingParameters from the bars on every read instead of caching one.
    /// </summary>
    public class BoldPaintingSettings : PluginSettingsEditor
    {
        public BoldPaintingSettings()
        {
            InitializeComponent();
        }

        public override bool CanResetSettings
        {
            get
            {
                return true;
            }
        }

        public override void ResetSettings()
        {
            // Reset puts the pencil bar at 8, its designer start value, and the brush bar at 5.
            pencilThicknessBar.Value = 8;
            brushSizeBar.Value = 5;
        }


        #region Properties

        public override PluginParameters Parameters
        {
            get
            {
                // Arguments fill the constructor by position. The pencil bar becomes BrushSize and
                // PencilThickness is fixed at 1. The expression 2F * (brush * 0.5F) gives back the
                // brush bar value, which becomes PencilStrength. For example, pencil bar 8 and
                // brush bar 5 yield BrushSize 8, PencilThickness 1 and PencilStrength 5. The
                // pencil bar's 1 to 100 range fits in a byte unchanged.
                return new BoldPaintingParameters((byte)pencilThicknessBar.Value, (byte)1, (byte)(2F * (brushSizeBar.Value * 0.5F)));
            }
        }

        #endregion


        #region Event Handlers

        private void barOilBrush_ValueChanged(object sender, EventArgs e)
        {
            // The label shows the brush bar times ten as a percentage, so a value of 5 reads
            // "50%"; the label is updated before the event is raised.
            labelOilBrushValue.Text = string.Format("{0}%", brushSizeBar.Value * 10);

            InitiateSettingChangedEvent();
        }

        private void barPencilBrush_ValueChanged(object sender, EventArgs e)
        {
            labelPencilBrushValue.Text = pencilThicknessBar.Value.ToString();

            InitiateSettingChangedEvent();
        }

        #endregion

        public override void LoadState(DialogState state)
        {
            // These keys match the ones SaveState writes and the controls' Name values. A missing
            // key falls back to "0", and int.Parse throws on text that is not an integer.
            pencilThicknessBar.Value = int.Parse(state.GetControlState("barPencilBrush", "0"));
            brushSizeBar.Value = int.Parse(state.GetControlState("barOilBrush", "0"));
        }

        public override DialogState SaveState()
        {
            DialogState state = new DialogState();
            // Values are stored as decimal strings so that LoadState can read them back with
            // int.Parse.
            state.AddControlState("barPencilBrush", pencilThicknessBar.Value.ToString());
            state.AddControlState("barOilBrush", brushSizeBar.Value.ToString());

            return state;
        }

        #region Deisgn Code


        /// <summary>
        /// Disposes the designer component container only on explicit disposal, then lets the base
        /// control release itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the two track bars with their captions and value labels. The pencil bar sits on
        /// top with TabIndex 0 and a 1 to 100 range. The brush bar below sets only a minimum of 1.
        /// Each bar's ValueChanged is wired to its handler here.
        /// </summary>
        private void InitializeComponent()
        {
            this.brushSizeBar = new GUI.HorizontalTrackBar();
            this.pencilThicknessBar = new GUI.HorizontalTrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelOilBrushValue = new System.Windows.Forms.Label();
            this.labelPencilBrushValue = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // barOilBrush
            // 
            this.brushSizeBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.brushSizeBar.BaseColor = System.Drawing.Color.Empty;
            this.brushSizeBar.CustomValues = null;
            this.brushSizeBar.ImageList = null;
            this.brushSizeBar.LineRulerThickness = ((byte)(1));
            this.brushSizeBar.Location = new System.Drawing.Point(86, 31);
            this.brushSizeBar.Minimum = 1;
            this.brushSizeBar.Name = "barOilBrush";
            this.brushSizeBar.Pushed = false;
            this.brushSizeBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.brushSizeBar.RulersType = GUI.TrackBarBase.RulerTypes.BottomRight;
            this.brushSizeBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.brushSizeBar.Size = new System.Drawing.Size(181, 26);
            this.brushSizeBar.TabIndex = 1;
            this.brushSizeBar.Text = "OilBrushSize";
            this.brushSizeBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.brushSizeBar.Value = 4;
            this.brushSizeBar.ValuesFormat = "{0:F2}";
            this.brushSizeBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.barOilBrush_ValueChanged);
            // 
            // barPencilBrush
            // 
            this.pencilThicknessBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pencilThicknessBar.BaseColor = System.Drawing.Color.Empty;
            this.pencilThicknessBar.CustomValues = null;
            this.pencilThicknessBar.ImageList = null;
            this.pencilThicknessBar.LineRulerThickness = ((byte)(1));
            this.pencilThicknessBar.Location = new System.Drawing.Point(86, 2);
            this.pencilThicknessBar.Maximum = 100;
            this.pencilThicknessBar.Minimum = 1;
            this.pencilThicknessBar.Name = "barPencilBrush";
            this.pencilThicknessBar.Pushed = false;
            this.pencilThicknessBar.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.pencilThicknessBar.RulersType = GUI.TrackBarBase.RulerTypes.BottomRight;
            this.pencilThicknessBar.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
            this.pencilThicknessBar.Size = new System.Drawing.Size(181, 26);
            this.pencilThicknessBar.TabIndex = 0;
            this.pencilThicknessBar.Text = "PencilStrenght";
            this.pencilThicknessBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pencilThicknessBar.Value = 8;
            this.pencilThicknessBar.ValuesFormat = "{0:F2}";
            this.pencilThicknessBar.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.barPencilBrush_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Pencil size";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Brush Strength";
            // 
            // labelOilBrushValue
            // 
            this.labelOilBrushValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelOilBrushValue.AutoSize = true;
            this.labelOilBrushValue.Location = new System.Drawing.Point(267, 34);
            this.labelOilBrushValue.Name = "labelOilBrushValue";
            this.labelOilBrushValue.Size = new System.Drawing.Size(27, 13);
            this.labelOilBrushValue.TabIndex = 2;
            this.labelOilBrushValue.Text = "0,00";
            // 
            // labelPencilBrushValue
            // 
            this.labelPencilBrushValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPencilBrushValue.AutoSize = true;
            this.labelPencilBrushValue.Location = new System.Drawing.Point(267, 7);
            this.labelPencilBrushValue.Name = "labelPencilBrushValue";
            this.labelPencilBrushValue.Size = new System.Drawing.Size(24, 13);
            this.labelPencilBrushValue.TabIndex = 2;
            this.labelPencilBrushValue.Text = "0,0";
            // 
            // BrushArtworkSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelPencilBrushValue);
            this.Controls.Add(this.labelOilBrushValue);
            this.Controls.Add(this.pencilThicknessBar);
            this.Controls.Add(this.brushSizeBar);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Name = "BrushArtworkSettings";
            this.Size = new System.Drawing.Size(300, 60);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        

        /// <summary>
        /// Field names differ from the control Name values "barOilBrush" and "barPencilBrush"; the
        /// DialogState keys follow the Name values.
        /// </summary>
        private HorizontalTrackBar brushSizeBar;
        private HorizontalTrackBar pencilThicknessBar;
        private Label label1;
        private Label label2;
        private Label labelOilBrushValue;
        private Label labelPencilBrushValue;
        private IContainer components;

        #endregion
    }
}
