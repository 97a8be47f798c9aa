/*
 * Builds a relief artwork from four byte settings and supplies the panel that edits them.
 * GenerateArtworkSteps reads a ReliefPainting2Parameters value and adds, in this order, median,
 * sharpen, an emboss step inside a layer block blended by intensity subtraction, and auto
 * brightness. ReliefPainting2Settings holds three track bars, and its Parameters getter turns
 * their values into a new parameters object with pencil thickness fixed at 1. Each bar's change
 * handler updates a readout label and raises a settings change. SaveState and LoadState keep the
 * three values as strings under the controls' names.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;

using Dranefen.General.Controls;

using Dranefen.Plugins.Filtering;

using Dranefen.Imaging;
using System.Drawing;
#endregion

namespace Dranefen.Plugins.Artwork
{
  /// <summary>
  /// This implements an artwork filter that consecutively applies a median,
  /// sharpen and emboss filter to create an artwork effect. The parameters of the
  /// median, sharpen and emboss filters are controllable.
  /// </summary>
  [Guid ("87346340-9429-455d-8bbc-b403fc49c82f"), Key ("ReliefPainting2")]
  public class ReliefPainting2Artwork :
    CommonArtworkPlugin
  {
    /// <summary>
    /// Passes the display name used for the artwork configuration; Title returns the same text.
    /// </summary>
    public ReliefPainting2Artwork ()
      : base (new ArtworkConfiguration ("Relief Painting II"))
    {
    }

    #region Plugin Members

    static readonly Version version = new Version (1, 0, 0, 0);

    public override string Author
    {
      get { return "Alex Sample"; }
    }

    public override string Title
    {
      get { return "Relief Painting II"; }
    }

    public override string Description
    {
      get { return "High pass relief artwork from Cool Edit"; }
    }

    public override Version Version
    {
      get { return version; }
    }

    readonly DateTime releaseDate = new DateTime (2008, 5, 8);

    public override DateTime ReleaseDate
    {
      get { return releaseDate; }
    }

    readonly private string home = "http://www.example-site.example/forums/";
    public override string WebSite
    {
      get { return home; }
    }

    public override void GenerateArtworkSteps (
        ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters,
        GlobalArtworkParams globalParams)
    {
      // As in the other relief plugin, the host must pass a ReliefPainting2Parameters. The as cast
      // gives null for any other type, and the property reads would then throw.
      ReliefPainting2Parameters GW_param =
        artworkParameters as ReliefPainting2Parameters;
      // Median receives the brush size with a fixed 1.00f second argument. With the dialog's reset
      // values the brush size is 8.
      stepsContainer.AddStep (
        new KeyBasedArtworkStep ("Median", new MedianParameters
                                             (GW_param.BrushSize, 1.00f),
                                 "Smooth Textures"));
      // Sharpen takes the pencil thickness and strength. Values built by the dialog always have
      // thickness 1, while the strength follows the htbrDepth bar.
      stepsContainer.AddStep (
        new KeyBasedArtworkStep ("Sharpen", new SharpenParameters
                (GW_param.PencilThickness, GW_param.PencilStrength),
                "Pencil Details"));

      // Only the emboss step is inside this layer block, which EndLayerBlock below closes. Steps
      // added between the two calls form that layer.
      stepsContainer.BeginLayerBlock (InputSurface.IndependentSurface);

      stepsContainer.AddStep (
        new KeyBasedArtworkStep ("Emboss", new EmbossParameters(
          GW_param.Depth, 225, 0.0f), "Highlights & Forms"));

      // The layer is blended with Blenders.SubstractIntensity at factor 1.0, and auto brightness
      // is then added last in the step order.
      stepsContainer.EndLayerBlock (new BlendingParameters
        (Blenders.SubstractIntensity, 1.0));

      stepsContainer.AddStep (new KeyBasedArtworkStep ("AutoBrightness",
        new AutoBrightnessParameters (0.025f), "Auto brightness"));
    }

    public override string Category
    {
      get { return "Artwork"; }
    }
    #endregion

    public override string Type
    {
      get { return "Relief Painting"; }
    }
    public override PreviewImageTypes PreviewImageType
    {
      get { return PreviewImageTypes.MainImage; }
    }

    /// <summary>
    /// Arguments follow the constructor order brush size, depth, pencil thickness, pencil strength.
    /// The preview therefore uses Median 5, Sharpen thickness 5 with strength 1, and Emboss depth
    /// 1.
    /// </summary>
    public override PluginParameters PreviewParameters
    {
      get { return new ReliefPainting2Parameters (5,1,5,1); }
    }
    public override PluginParameters DefaultParameters
    {
      get
      {
        return null;
      }
    }

    public override PluginSettingsEditor
        CreateSettingsDialog ()
    {
      return new ReliefPainting2Settings ();
    }

  }

  public class ReliefPainting2Parameters : PluginParameters
  {
    /// <summary>
    /// The fields are assigned in a different order from the parameters. When adding a setting,
    /// keep each argument paired with its field by name rather than by position.
    /// </summary>
    public ReliefPainting2Parameters (byte brushSize, byte depth,
        byte pencilThickness, byte pencilStrength)
    {
      brushSize_ = brushSize;
      depth_ = depth;
      pencilStrength_ = pencilStrength;
      pencilThickness_ = pencilThickness;
    }

    byte brushSize_;
    public byte BrushSize
    {
      get { return brushSize_; }
    }

    byte depth_;
    public byte Depth
    {
      get { return depth_; }
    }

    byte pencilStrength_;
    public byte PencilStrength
    {
      get { return pencilStrength_; }
    }

    byte pencilThickness_;
    public byte PencilThickness
    {
      get { return pencilThickness_; }
    }
  }

  #region Dialog

  /// <summary>
  /// Editor panel with three track bars, each paired with a readout label on the right:
  /// hztrBrushSize drives brush size, hztralpha drives the emboss depth, and htbrDepth drives
  /// pencil strength.
  /// </summary>
  public class ReliefPainting2Settings : PluginSettingsEditor
  {
    public ReliefPainting2Settings ()
    {
      InitializeComponent ();
    }

    private IContainer components;
    private Dranefen.GUI.HorizontalTrackBar hztralpha;
    private Dranefen.GUI.HorizontalTrackBar hztrBrushSize;
    private Label lbNScenario;
    private Label label3;
    private Label lblContrast;
    private Label lblDepth;
    private Label label2;
    private Dranefen.GUI.HorizontalTrackBar htbrDepth;
    private Label lblBrushSize;

    public override bool CanResetSettings
    {
      get { return true; }
    }

    /// <summary>
    /// Reset values give parameters (8, 3, 1, 5), which means Median 8, Emboss depth 3 and Sharpen
    /// strength 5.
    /// </summary>
    public override void ResetSettings ()
    {
      hztrBrushSize.Value = 8;
      hztralpha.Value = 3;
      htbrDepth.Value = 5;
    }

    /// <summary>
    /// A new parameters object is built from the current bar values on each read; nothing is cached
    /// between reads.
    /// </summary>
    public override PluginParameters Parameters
    {
      get
      {
        byte brushSize = (byte)hztrBrushSize.Value;
        byte depth = (byte)hztralpha.Value;
        byte pencilThickness = 1;
        float scale = 2.0f;
        // Multiplying by 0.5 and then by 2.0 returns the bar value itself for whole numbers: 5
        // gives 2.5 then 5.0, and 3 gives 1.5 then 3.0. The byte cast then drops the fraction.
        byte pencilStrength = (byte)(scale * (htbrDepth.Value * 0.5f));

        return new ReliefPainting2Parameters
          (brushSize, depth, pencilThickness, pencilStrength);
      }
    }

    void hztrrefl_ValueChanged (object sender, EventArgs e)
    {
      // The hztralpha value, which becomes the emboss depth, is shown in lblDepth, so a value of 3
      // shows as 3.
      lblDepth.Text = String.Format ("{0}", hztralpha.Value);
      // Ask for a preview.
      InitiateSettingChangedEvent ();
    }

    void hztrBrushSize_ValueChanged (object sender, EventArgs e)
    {
      lbNScenario.Text = String.Format ("{0}", hztrBrushSize.Value);
      // Ask for a preview.
      InitiateSettingChangedEvent ();
    }

    void htbrDepth_ValueChanged (object sender, EventArgs e)
    {
      // The readout shows ten times the bar value, so 5 shows as 50, while the pencil strength
      // passed on is the plain value 5.
      label3.Text = String.Format ("{0}", htbrDepth.Value * 10);
      // Ask for a preview.
      InitiateSettingChangedEvent ();
    }

    /// <summary>
    /// When no saved entry exists, the given defaults are used: hztrBrushSize 3, hztralpha 8 and
    /// htbrDepth 5. Saved text is read with Int32.Parse, so a stored value that is not an integer
    /// throws FormatException.
    /// </summary>
    public override void LoadState (DialogState state)
    {
      hztrBrushSize.Value = Int32.Parse (state.GetControlState ("hztrBrushSize", "3"));
      hztralpha.Value = Int32.Parse (state.GetControlState ("hztralpha", "8"));
      htbrDepth.Value =
        Int32.Parse (state.GetControlState ("htbrDepth", "5"));
    }

    /// <summary>
    /// These keys must match those read in LoadState, since values are found again only by these
    /// control names. Each value is stored as the decimal string of the bar value.
    /// </summary>
    public override DialogState SaveState ()
    {
      DialogState state = new DialogState ();
      state.AddControlState ("hztrBrushSize", hztrBrushSize.Value.ToString ());
      state.AddControlState ("hztralpha", hztralpha.Value.ToString ());
      state.AddControlState ("htbrDepth", htbrDepth.Value.ToString ());

      return state;
    }

    /// <summary>
    /// The components container is disposed only on an explicit dispose and only when it exists.
    /// The base call then releases the rest of the panel.
    /// </summary>
    protected override void Dispose (bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose ();
      }
      base.Dispose (disposing);
    }

    /// <summary>
    /// Creates all controls, sets their ranges, positions and readouts, wires the three
    /// ValueChanged handlers and adds the controls to the panel, with layout suspended until the
    /// end.
    /// </summary>
    private void InitializeComponent ()
    {
      hztralpha = new Dranefen.GUI.HorizontalTrackBar ();
      hztrBrushSize = new Dranefen.GUI.HorizontalTrackBar ();
      lblBrushSize = new System.Windows.Forms.Label ();
      lblContrast = new System.Windows.Forms.Label ();
      lblDepth = new System.Windows.Forms.Label ();
      lbNScenario = new System.Windows.Forms.Label ();
      label3 = new System.Windows.Forms.Label ();
      htbrDepth = new Dranefen.GUI.HorizontalTrackBar ();
      label2 = new System.Windows.Forms.Label ();
      SuspendLayout ();
      // 
      // hztralpha
      // 
      this.hztralpha.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.hztralpha.BaseColor = System.Drawing.Color.Empty;
      this.hztralpha.CustomValues = null;
      this.hztralpha.ImageList = null;
      this.hztralpha.LineRulerThickness = ((byte)(1));
      this.hztralpha.Location = new System.Drawing.Point(86, 61);
      // hztralpha runs from 1 to 25 and starts at 3. As the emboss depth, it fits a byte without
      // loss.
      this.hztralpha.Maximum = 25;
      this.hztralpha.Minimum = 1;
      this.hztralpha.Name = "hztralpha";
      this.hztralpha.Pushed = false;
      this.hztralpha.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
      this.hztralpha.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Ticks;
      this.hztralpha.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
      this.hztralpha.Size = new System.Drawing.Size(178, 26);
      this.hztralpha.TabIndex = 2;
      this.hztralpha.Text = "8";
      this.hztralpha.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.hztralpha.Value = 3;
      this.hztralpha.ValuesFormat = "{0}";
      // Each bar is wired to its own handler; this one goes to hztrrefl_ValueChanged, which
      // updates lblDepth.
      this.hztralpha.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.hztrrefl_ValueChanged);
      // 
      // hztrBrushSize
      // 
      this.hztrBrushSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.hztrBrushSize.BaseColor = System.Drawing.Color.Empty;
      this.hztrBrushSize.CustomValues = null;
      this.hztrBrushSize.ImageList = null;
      this.hztrBrushSize.LineRulerThickness = ((byte)(1));
      this.hztrBrushSize.Location = new System.Drawing.Point(86, 3);
      // hztrBrushSize runs from 1 to 100 and starts at 8, so its byte cast in Parameters never
      // loses data.
      this.hztrBrushSize.Maximum = 100;
      this.hztrBrushSize.Minimum = 1;
      this.hztrBrushSize.Name = "hztrBrushSize";
      this.hztrBrushSize.Pushed = false;
      this.hztrBrushSize.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
      this.hztrBrushSize.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Ticks;
      this.hztrBrushSize.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
      this.hztrBrushSize.Size = new System.Drawing.Size(178, 26);
      this.hztrBrushSize.TabIndex = 0;
      this.hztrBrushSize.Text = "3";
      this.hztrBrushSize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.hztrBrushSize.Value = 8;
      this.hztrBrushSize.ValuesFormat = "{0}";
      this.hztrBrushSize.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.hztrBrushSize_ValueChanged);
      // 
      // lblBrushSize
      // 
      this.lblBrushSize.AutoSize = true;
      this.lblBrushSize.Location = new System.Drawing.Point(3, 7);
      this.lblBrushSize.Name = "lblBrushSize";
      this.lblBrushSize.Size = new System.Drawing.Size(60, 13);
      this.lblBrushSize.TabIndex = 1;
      this.lblBrushSize.Text = "Brush Size";
      this.lblBrushSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblContrast
      // 
      this.lblContrast.AutoSize = true;
      this.lblContrast.Location = new System.Drawing.Point(3, 64);
      this.lblContrast.Name = "lblContrast";
      this.lblContrast.Size = new System.Drawing.Size(40, 13);
      this.lblContrast.TabIndex = 1;
      this.lblContrast.Text = "Effect";
      this.lblContrast.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // lblDepth
      // 
      this.lblDepth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lblDepth.AutoSize = true;
      this.lblDepth.Location = new System.Drawing.Point(267, 64);
      this.lblDepth.Name = "lblDepth";
      this.lblDepth.Size = new System.Drawing.Size(25, 13);
      this.lblDepth.TabIndex = 2;
      this.lblDepth.Text = "20%";
      // 
      // lbNScenario
      // 
      this.lbNScenario.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.lbNScenario.AutoSize = true;
      this.lbNScenario.Location = new System.Drawing.Point(267, 7);
      this.lbNScenario.Name = "lbNScenario";
      this.lbNScenario.Size = new System.Drawing.Size(25, 13);
      this.lbNScenario.TabIndex = 2;
      this.lbNScenario.Text = "25%";
      // 
      // label3
      // 
      this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(267, 35);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(30, 13);
      this.label3.TabIndex = 5;
      this.label3.Text = "50%";
      // 
      // htbrDepth
      // 
      this.htbrDepth.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.htbrDepth.BaseColor = System.Drawing.Color.Empty;
      this.htbrDepth.CustomValues = null;
      this.htbrDepth.ImageList = null;
      this.htbrDepth.LineRulerThickness = ((byte)(1));
      this.htbrDepth.Location = new System.Drawing.Point(86, 32);
      // htbrDepth has a minimum of 1 and starts at 4; its value becomes the pencil strength.
      this.htbrDepth.Minimum = 1;
      this.htbrDepth.Name = "htbrDepth";
      this.htbrDepth.Pushed = false;
      this.htbrDepth.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
      this.htbrDepth.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Ticks;
      this.htbrDepth.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
      this.htbrDepth.Size = new System.Drawing.Size(181, 26);
      this.htbrDepth.TabIndex = 1;
      this.htbrDepth.Text = "Depth";
      this.htbrDepth.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.htbrDepth.Value = 4;
      this.htbrDepth.ValuesFormat = "{0}";
      this.htbrDepth.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.htbrDepth_ValueChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(3, 35);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(83, 13);
      this.label2.TabIndex = 4;
      this.label2.Text = "Engraving Depth";
      // 
      // ReliefPainting2Settings
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Controls.Add(label3);
      Controls.Add(htbrDepth);
      Controls.Add(label2);
      Controls.Add(lbNScenario);
      Controls.Add(lblDepth);
      Controls.Add(lblBrushSize);
      Controls.Add(lblContrast);
      Controls.Add(hztrBrushSize);
      Controls.Add(hztralpha);
      Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular,
          System.Drawing.GraphicsUnit.Point, ((byte)(177)));
      Name = "ReliefPainting2Settings";
      Size = new System.Drawing.Size(300, 90);
      // Layout is applied once here, after all controls are configured and added, rather than
      // after each property change.
      ResumeLayout (false);
      PerformLayout ();

    }
  }

  #endregion Dialog
}
