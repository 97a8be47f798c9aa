/*
 * A panel that paints its Padding strips as coloured borders, where each side's width is the
 * matching Padding value. Each side's colour is its own setting, or DefaultBorderColor while that
 * setting is empty. Every property setter and any padding change invalidates the panel, and
 * ResizeRedraw keeps the bottom and right strips anchored to the current size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI
{
 public sealed class SimplePanel : Panel
 {
  private Color defaultBorderColor = Color.Gray;
  /// <summary>
  /// Color.Empty marks a side as unset, so its getter falls back to defaultBorderColor and changing
  /// the default recolours every unset side.
  /// </summary>
  private Color topBorderColor = Color.Empty;
  private Color bottomBorderColor = Color.Empty;
  private Color leftBorderColor = Color.Empty;
  private Color rightBorderColor = Color.Empty;
  private bool paintVerticalBorderFirst = true;

  public SimplePanel()
  {
   this.SetStyle(ControlStyles.ResizeRedraw
                 | ControlStyles.AllPaintingInWmPaint
                 | ControlStyles.OptimizedDoubleBuffer,
                 true);
   }

  [DefaultValue(typeof(Color), "Gray")]
  public Color DefaultBorderColor
  {
   get
   {
    return defaultBorderColor;
   }
   set
   {
    defaultBorderColor = value;
    this.Invalidate();
   }
  }

  [DefaultValue(typeof(Color), "Empty")]
  public Color TopBorderColor
  {
   get
   {
    return topBorderColor == Color.Empty ? defaultBorderColor : topBorderColor;
   }
   set
   {
    topBorderColor = value;
    this.Invalidate();
   }
  }

  [DefaultValue(typeof(Color), "Empty")]
  public Color BottomBorderColor
  {
   get
   {
    return bottomBorderColor == Color.Empty ? defaultBorderColor : bottomBorderColor;
   }
   set
   {
    bottomBorderColor = value;
    this.Invalidate();
   }
  }

  [DefaultValue(typeof(Color), "Empty")]
  public Color LeftBorderColor
  {
   get
   {
    return leftBorderColor == Color.Empty ? defaultBorderColor : leftBorderColor;
   }
   set
   {
    leftBorderColor = value;
    this.Invalidate();
   }
  }

  [DefaultValue(typeof(Color), "Empty")]
  public Color RightBorderColor
  {
   get
   {
    return rightBorderColor == Color.Empty ? defaultBorderColor : rightBorderColor;
   }
   set
   {
    rightBorderColor = value;
    this.Invalidate();
   }
  }

  /// <summary>
  /// When true, top and bottom are filled first and left and right then overwrite the corners; when
  /// false, top and bottom win the corners.
  /// </summary>
  [DefaultValue(true)]
  public bool PaintVerticalBorderFirst
  {
   get
   {
    return paintVerticalBorderFirst;
   }
   set
   {
    paintVerticalBorderFirst = value;
    this.Invalidate();
   }
  }

  /// <summary>
  /// Border widths come from Padding, so without this repaint the old strips would stay until some
  /// other invalidation.
  /// </summary>
  protected override void OnPaddingChanged(EventArgs e)
  {
   base.OnPaddingChanged(e);
   this.Invalidate();
  }

  protected override void OnPaint(PaintEventArgs e)
  {
   // Paint event handlers draw first, and the border strips are then painted over them.
   base.OnPaint(e);
   Rectangle client = this.ClientRectangle;
   Padding padding = this.Padding;
   // Each strip spans the full client width or height. For a 100x50 client with Padding.Bottom 3,
   // the bottom strip is (0,47,100,3), and a zero padding gives an empty rectangle that fills
   // nothing.
   Rectangle top = new Rectangle(0, 0, client.Width, padding.Top);
   Rectangle bottom = new Rectangle(0, client.Height - padding.Bottom, client.Width, padding.Bottom);
   Rectangle left = new Rectangle(0, 0, padding.Left, client.Height);
   Rectangle right = new Rectangle(client.Width - padding.Right, 0, padding.Right, client.Height);
   if (PaintVerticalBorderFirst)
   {
    e.Graphics.FillRectangle(new SolidBrush(TopBorderColor), top);
    e.Graphics.FillRectangle(new SolidBrush(BottomBorderColor), bottom);
    e.Graphics.FillRectangle(new SolidBrush(LeftBorderColor), left);
    e.Graphics.FillRectangle(new SolidBrush(RightBorderColor), right);
   }
   else
   {
    e.Graphics.FillRectangle(new SolidBrush(LeftBorderColor), left);
    e.Graphics.FillRectangle(new SolidBrush(RightBorderColor), right);
    e.Graphics.FillRectangle(new SolidBrush(TopBorderColor), top);
    e.Graphics.FillRectangle(new SolidBrush(BottomBorderColor), bottom);
   }
  }
 }
}
