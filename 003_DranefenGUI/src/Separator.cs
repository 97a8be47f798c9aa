/*
 * Fills the whole client area with a linear gradient from NearColor to FarColor along Angle, and
 * repaints whenever any of the three changes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dranefen.GUI
{
 public sealed class Separator : Control
 {
  private float angle;
  private Color nearColor = Color.White;
  private Color farColor = Color.Black;

  public Separator()
  {
   // Opaque skips background erasing because OnPaint covers every pixel, and ResizeRedraw repaints
   // because the gradient stretches across the current client rectangle.
   SetStyle(ControlStyles.Opaque
            | ControlStyles.ResizeRedraw
            | ControlStyles.AllPaintingInWmPaint
            | ControlStyles.OptimizedDoubleBuffer,
            true);
   }

  public float Angle
  {
   get
   {
    return angle;
   }
   set
   {
    angle = value;
    Invalidate();
   }
  }

  public Color NearColor
  {
   get
   {
    return nearColor;
   }
   set
   {
    nearColor = value;
    Invalidate();
   }
  }

  public Color FarColor
  {
   get
   {
    return farColor;
   }
   set
   {
    farColor = value;
    Invalidate();
   }
  }

  protected override void OnPaint(PaintEventArgs e)
  {
   Graphics graphics = e.Graphics;
   // LinearGradientBrush rejects a rectangle of zero width or height with an exception, so an
   // empty client area paints nothing.
   if (ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
   {
    return;
   }
   // Angle is in degrees clockwise from the x axis, so 0 runs left to right and 90 runs top to
   // bottom.
   graphics.FillRectangle(new LinearGradientBrush(ClientRectangle, nearColor, farColor, angle), ClientRectangle);
  }
 }
}
