/*
 * Turns a brush size and a depth into a fixed artwork pipeline: an oil paint step, then an emboss
 * step inside a layer block that is blended by intensity subtraction, then a final auto-brightness
 * step. The plugin class reports its descriptive metadata and builds these steps in
 * GenerateArtworkSteps from a ReliefPaintingParameters value. That value carries the two byte
 * settings, which can only be read through its properties.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;

using Dranefen.Imaging;

using Dranefen.General.Controls;

using Dranefen.Plugins.Filtering;
#endregion

namespace Dranefen.Plugins.Artwork
{
  /// <summary>
  /// This implements an artwork filter that consecutively applies an OilPaint and a 
  /// two-layer emboss filter to create a relief artwork effect. The parameters of the 
  /// filters are controllable.
  /// </summary>
  [Guid ("24bfd795-3aea-4cec-b00d-de056c7c0950"), Key ("ReliefPainting")]
  public class ReliefPaintingArtwork :
    CommonArtworkPlugin
  {
    public ReliefPaintingArtwork () :
      base (new ArtworkConfiguration ("Relief Painting"))
    { }
    #region Plugin Members

    static readonly Version version = new Version (1, 0, 0, 0);

    public override string Author
    {
      get { return "Alex Sample"; }
    }

    public override string Title
    {
      get { return "Relief Painting"; }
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

    readonly string home = "http://www.example-site.example/forums/";
    public override string WebSite
    {
      get { return home; }
    }

    public override void GenerateArtworkSteps (ArtworkStepsContainer
                                               stepsContainer, PluginParameters artworkParameters,
                                               GlobalArtworkParams globalParams)
    {
      // The host must pass a ReliefPaintingParameters here. The as cast yields null for any other
      // type, and the property reads below would then throw.
      ReliefPaintingParameters GW_param =
        artworkParameters as ReliefPaintingParameters;

      // The oil paint step: the brush size drives
      // the first argument and the second is fixed at 51.
      stepsContainer.AddStep
        (new KeyBasedArtworkStep ("OilPaint", new OilPaintParameters
                                 (GW_param.BrushSize, 51), "Textured Layer"));

      // The emboss step goes into a layer block opened here and closed by EndLayerBlock below.
      // Steps added between the two calls form that layer.
      stepsContainer.BeginLayerBlock (InputSurface.IndependentSurface);

      stepsContainer.AddStep (new KeyBasedArtworkStep ("Emboss",
        new EmbossParameters (GW_param.Depth, 225, 0.0f),
          "Highlights & Forms"));

      // Closing the block blends the layer with Blenders.SubstractIntensity at factor 1.0. The
      // auto-brightness step is added after it, so it comes after the block in the step order.
      stepsContainer.EndLayerBlock (new BlendingParameters
                                      (Blenders.SubstractIntensity, 1.0));

      stepsContainer.AddStep (new KeyBasedArtworkStep ("AutoBrightness",
                                                       new AutoBrightnessParameters (0.025f), "Auto brightness"));

      return;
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

    public override PluginParameters PreviewParameters
    {
      // Fixed preview settings: brush size 5 reaches OilPaint and depth 1 reaches Emboss.
      get { return new ReliefPaintingParameters (5, 1); }
    }
    public override PluginParameters DefaultParameters
    {
      get { return null; }
    }

    public override PluginSettingsEditor
        CreateSettingsDialog ()
    {
      return new ReliefPaintingSettings ();
    }
  }

  public class ReliefPaintingParameters : PluginParameters
  {
    /// <summary>
    /// Both settings are stored unchanged. As bytes they lie in 0 to 255, and with no setters an
    /// instance does not change after construction.
    /// </summary>
    public ReliefPaintingParameters (byte brushSize, byte depth)
    {
      brushSize_ = brushSize;
      depth_ = depth;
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
  }
}
