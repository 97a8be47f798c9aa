/*
 * Draws a skinned progress bar for a value from 0 to 100, with an optional marker image at the
 * fill's edge and formatted text on top. Setting Value either repaints at once or starts a timer
 * that moves displayedValue toward the new value over EffectTime milliseconds along a Tween curve.
 * OnPaint always fills from displayedValue or progressValue, so the two fields must be kept in
 * step by the Value setter and the timer handler. The images and the wrap mode come from the skin
 * XML read in ReadTypeData, which then forces the base color onto the base layers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Timers;
using System.Windows.Forms;
using System.Xml;
using Dranefen.General;

namespace Dranefen.GUI
{
  [ToolboxItem(true), DefaultEvent("ValueChanged")]
  public sealed class ProgressBar : BaseControl
  {
    #region Constructor, Dispose

    public ProgressBar()
    {
      ShowText = false;
      TabStop = false;
      // Each tick finds the elapsed share of EffectTime and maps it through the tween curve onto
      // the span from the starting value to the target. The timer stops once the truncated result
      // reaches progressValue.
      tweenTimer.Elapsed += new System.Timers.ElapsedEventHandler(delegate(object sender, ElapsedEventArgs e)
      {
        // Progress value
        int currentTick = Environment.TickCount;
        // The tick counts are in milliseconds, so 250 ms into a 500 ms effect gives progress 0.5.
        float progress = (float)(currentTick - effectStartTick) / (float)effectTime;

        // Make sure that it doesn't go over 100%
        if (progress > 1f) progress = 1f;

        // Set new value
        displayedValue = (int)(Tween.Ease(TweenType, progress, TweenForce) * (progressValue - effectStartValue) + effectStartValue);
        // With start 20, target 70 and an eased result of 0.5, the value becomes (int)(0.5 * 50 +
        // 20) = 45.
        if (displayedValue == progressValue) tweenTimer.Stop();

        // Repaint

        this.Invalidate();
      });
    }

    protected override void Dispose(bool disposing)
    {
      if (progressImage != null) progressImage.Dispose();
      if (markerImage != null) markerImage.Dispose();
      base.Dispose(disposing);
    }

    #endregion

    #region General

    #region Public

    #region SkinPath

    /// <summary>
    /// Uses the progress bar path from the parent SkinnedForm's design when the skin is inherited
    /// and that path is set. Otherwise it falls back to the built-in skin name.
    /// </summary>
    protected override string DefaultSkinPath
    {
      get
      {
        if (SkinType == SkinType.Inherit && FindForm() is SkinnedForm)
        {
          SkinnedForm form = (SkinnedForm)FindForm();
          if (!string.IsNullOrEmpty(form.SkinDesign.ProgressBar.Path)) return form.SkinDesign.ProgressBar.Path;
        }
        return DefaultSkin;
      }
    }

    [DefaultValue(DefaultSkin)]
    public override string SkinPath
    {
      get { return base.SkinPath; }
      set { base.SkinPath = value; }
    }

    #endregion

    #region BaseColor

    protected override Color DefaultBaseColor
    {
      get
      {
        // Inherits the base color from the form's Button design rather than a ProgressBar entry,
        // and only when that color is not Color.Empty.
        if (BaseColorType == SkinType.Inherit && FindForm() is SkinnedForm)
        {
          SkinnedForm form = (SkinnedForm)FindForm();
          if (form.SkinDesign.Button.BaseColor != Color.Empty)
            return form.SkinDesign.Button.BaseColor;
        }
        return base.DefaultBaseColor;
      }
    }

    #endregion

    #region ProgressWrap

    public TextureWrapMode ProgressWrap
    {
      get { return progressWrap; }
      set { progressWrap = value; }
    }

    #endregion

    #region Value

    public int Value
    {
      get { return progressValue; }
      set
      {
        // Values outside 0 to 100 and repeats of the current value are ignored silently, and no
        // event is raised for them.
        if (value != progressValue && value >= 0 && value <= 100)
        {
          // Only a rising value is animated, so a drop is drawn at once.
          bool useEffect = (EffectsEnabled == ExpandedBoolean.True && value > Value);

          // The effect starts from what is currently drawn, so a new value set mid-animation
          // continues from the visible position without jumping.
          effectStartValue = displayedValue;
          progressValue = value;
          effectStartTick = Environment.TickCount;

          if (useEffect) tweenTimer.Start();
          else
          {
            displayedValue = value;
            this.Invalidate();
          }

          this.OnValueChanged(this, EventArgs.Empty);
        }
      }
    }

    #endregion

    #region ValueFormat

    string valueFormat = "{0}";

    public string ValueFormat
    {
      get { return valueFormat; }
      set
      {
        valueFormat = value;
        this.Invalidate();
      }
    }

    #endregion

    #region Text

    public override string Text
    {
      get
      {
        try
        {
          // {0} receives Value as a string and {1} the rounded displayed value, so "{1}%" shows
          // "45%" while the bar is animating.
          string text = string.Format(ValueFormat, Value.ToString(), Math.Round((double)displayedValue));
          lastValidValueFormat = ValueFormat;
          return text;
        }
        catch
        {
          // If the format throws, ValueFormat is reset to the last format that worked, and the
          // text is built again from that format.
          ValueFormat = lastValidValueFormat;
          return string.Format(ValueFormat, Value.ToString(), Math.Round((double)displayedValue));
        }
      }
    }

    #endregion

    #region TweenForce

    [DefaultValue(4)]
    public int TweenForce
    {
      get { return tweenForce; }
      // Values below 1 are ignored.
      set { if (value >= 1) tweenForce = value; }
    }

    #endregion

    #region EffectTime

    [DefaultValue(500)]
    public int EffectTime
    {
      get { return effectTime; }
      // Non-positive durations are ignored, which keeps the tick handler from dividing by zero.
      set { if (value > 0) effectTime = value; }
    }

    #endregion

    #region TweenType

    public Tween.TweenType TweenType
    {
      get { return tweenType; }
      set { tweenType = value; }
    }

    #endregion

    #region UseMarkerBaseColor

    bool useMarkerBaseColor;

    [Browsable(false)]
    public bool UseMarkerBaseColor
    {
      get { return useMarkerBaseColor; }
    }

    #endregion

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // The height is locked to the skin's height, while the width stays free. Setting Size here
      // raises a second resize, but that one finds the size unchanged and stops.
      Size size = TakeSizeFromSkin();
      Size newSize = new Size(Width, size.Height);
      if (Size != newSize) Size = newSize;
    }

    protected override void OnPaint(PaintEventArgs pevent)
    {
      base.OnPaint(pevent);
      pevent.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

      Rectangle value = ClientRectangle;

      // Get length in pixels of value to draw
      if (EffectsEnabled == ExpandedBoolean.True)
      {
        // While disabled, the bar shows the target value and not the animated one. With a 200 px
        // client width and a value of 30, the fill is 60 px wide.
        if (Enabled) value.Width = (int)(value.Width * ((float)displayedValue / (float)100));
        else value.Width = (int)(value.Width * ((float)progressValue / (float)100));
      }
      else
        value.Width = (int)(value.Width * ((float)progressValue / (float)100));

      // Get textures
      ImageAttributes tile = new ImageAttributes();
      tile.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);

      Bitmap progress;
      Bitmap marker;
      if (Enabled)
      {
        progress = progressImage.Normal;
        marker = markerImage.Normal;
      }
      else
      {
        progress = progressImage.Disabled;
        marker = markerImage.Disabled;
      }

      // Draw
      if (marker != null) value.Width -= marker.Width;
      if (progressWrap == TextureWrapMode.Stretch)
      {
        // Stretch mode scales each image into the fill rectangle. The base layer is drawn first so
        // the tinted colour lies beneath the normal image.
        if (UseMarkerBaseColor) pevent.Graphics.DrawImage(progressImage.Base, value, 0, 0, progressImage.Base.Width, progressImage.Base.Height, GraphicsUnit.Pixel, tile);
        pevent.Graphics.DrawImage(progress, value, 0, 0, progress.Width, progress.Height, GraphicsUnit.Pixel, tile);
      }
      else
      {
        // Any other wrap mode tiles the image with a TextureBrush instead of scaling it.
        if (UseMarkerBaseColor) using (TextureBrush progressBrush = new TextureBrush(progressImage.Base)) pevent.Graphics.FillRectangle(progressBrush, value);

        using (TextureBrush progressBrush = new TextureBrush(progress)) pevent.Graphics.FillRectangle(progressBrush, value);
      }

      // Draw marker
      if (marker != null)
      {
        int at;

        // When the marker is wider than the fill, the width goes negative, so the marker is
        // clamped to x = 0.
        if (value.Width > 0) at = value.Width;
        else at = 0;

        if (UseMarkerBaseColor) pevent.Graphics.DrawImage(markerImage.Base, new Rectangle(new Point(at, value.Y), new Size(markerImage.Base.Width, value.Height)), 0, 0, markerImage.Base.Width, markerImage.Base.Height, GraphicsUnit.Pixel, tile);
        pevent.Graphics.DrawImage(marker, new Rectangle(new Point(at, value.Y), new Size(marker.Width, value.Height)), 0, 0, marker.Width, marker.Height, GraphicsUnit.Pixel, tile);
      }

      // Dispose objects
      tile.Dispose();

      this.DrawText(pevent);
    }

    /// <summary>
    /// These empty overrides keep the base class's focus and hover handling from running for this
    /// control.
    /// </summary>
    protected override void OnGotFocus(EventArgs e)
    {
    }

    protected override void OnLostFocus(EventArgs e)
    {
    }

    protected override void OnMouseEnter(EventArgs e)
    {
    }

    protected override void OnMouseLeave(EventArgs e)
    {
    }

    #endregion

    #region Protected

    protected override void ReadTypeData(XmlNode typeData)
    {
      for (XmlNode i = typeData.FirstChild; i != null; i = i.NextSibling)
      {
        switch (i.Name)
        {
          case "data":
            // Base-color layers are used only when the data element's text is exactly
            // "userbasecolor".
            useMarkerBaseColor = i.InnerText == "userbasecolor";
            break;

          case "image":
            // Only a "wrapmode" attribute on the image element is read, and it sets how the fill
            // is drawn.
            foreach (XmlAttribute j in i.Attributes) if (j.Name == "wrapmode") ReadWrapMode(ref progressWrap, j.Value);
            this.ReadSolidImageData(i, progressImage);
            break;

          case "marker":
            this.ReadSolidImageData(i, markerImage);
            break;
        }
      }

      // The color is forced here because the images were just reloaded and their base layers are
      // not yet tinted.
      ApplyBaseColor(true);
    }

    #endregion

    #region Public

    #region SetEffectFPS

    public override void SetEffectFPS(byte fps)
    {
      base.SetEffectFPS(fps);

      // Keeps the tween timer ticking at the same rate as the shared effect timer.
      tweenTimer.Interval = EffectTimer.Interval;
    }

    #endregion

    #endregion

    #endregion

    #region BaseColor

    protected override void ApplyBaseColor(bool force)
    {
      // Recoloring is skipped when the base color has not changed, unless it is forced. Each
      // image's Base layer is touched only when its Normal image is loaded.
      if (BaseColor != CurrentlyLoadedBaseColor || force)
      {
        if (progressImage.Normal != null) this.ApplyColorToBase(progressImage.Base, BaseColor);
        if (markerImage.Normal != null) this.ApplyColorToBase(markerImage.Base, BaseColor);
      }

      base.ApplyBaseColor(false);
    }

    #endregion

    #region Images

    SolidImageStructure progressImage = new SolidImageStructure();
    SolidImageStructure markerImage = new SolidImageStructure();

    #endregion

    #region Data

    #region ValueChangedHandler

    public delegate void ValueChangedHandler(object sender, EventArgs e);

    #endregion

    #region Fields

    /// <summary>
    /// Holds the value actually drawn, which trails progressValue while an effect runs.
    /// </summary>
    float displayedValue;

    const string DefaultSkin = "Skin_Data_ProgressBar";

    TextureWrapMode progressWrap;

    string lastValidValueFormat = "{0}";

    System.Timers.Timer tweenTimer = new System.Timers.Timer();

    int effectStartTick;
    float effectStartValue;
    int progressValue;

    // Effekte

    int tweenForce = 4;
    int effectTime = 500;
    Tween.TweenType tweenType = Tween.TweenType.QuadInOut;
    #endregion

    #region Events

    public event ProgressBar.ValueChangedHandler ValueChanged;

    private void OnValueChanged(object sender, EventArgs e)
    {
      if (this.ValueChanged != null)
      {
        this.ValueChanged(sender, e);
      }
    }

    #endregion

    #endregion
  }
}
