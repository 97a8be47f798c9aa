/*
 * Draws a skinned radio button whose checked state is exclusive among the RadioButton siblings of
 * the same parent control. Checking one, by code, click or arrow key, sets every sibling's Checked
 * to false through the same setter. The check mark image is read from the skin's "middle" element
 * and tinted with the base color. The text is drawn to the right of the skin's center tile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Dranefen.General;

namespace Dranefen.GUI
{
  [ToolboxItem(true), DefaultEvent("CheckedChanged")]
  public sealed class RadioButton : BaseControl
  {
    #region Constructor

    public RadioButton()
    {
      ShowText = false;
      SupportsAutoSize = true;
    }

    #endregion

    #region General

    #region Public

    #region SkinPath

    protected override string DefaultSkinPath
    {
      get
      {
        if (SkinType == SkinType.Inherit && FindForm() is SkinnedForm)
        {
          SkinnedForm form = (SkinnedForm)FindForm();
          // Takes the RadioButton path from the parent SkinnedForm when the skin is inherited and
          // that path is set, and otherwise uses defaultSkin.
          if (!string.IsNullOrEmpty(form.SkinDesign.RadioButton.Path)) return form.SkinDesign.RadioButton.Path;
        }
        return defaultSkin;
      }
    }

    #endregion

    #region BaseColor

    protected override Color DefaultBaseColor
    {
      get
      {
        if (BaseColorType == SkinType.Inherit && FindForm() is SkinnedForm)
        {
          SkinnedForm form = (SkinnedForm)FindForm();
          if (form.SkinDesign.RadioButton.BaseColor != Color.Empty)
            return form.SkinDesign.RadioButton.BaseColor;
        }
        return base.DefaultBaseColor;
      }
    }

    #endregion

    #endregion

    #region Helper

    /// <summary>
    /// Returns Size.Empty until the first skin is loaded. After that, the height is the skin's
    /// center tile height, and the width is set only when AutoSize is on, as the check mark width
    /// plus the measured text width.
    /// </summary>
    protected override Size GetAutoSize()
    {
      Size textSize;
      Size autoSize = Size.Empty;

      if (InitialSkinLoaded)
      {
        autoSize.Height = CurrentStructure.Normal.Center.Height;
        if (AutoSize)
        {
          int width = checkMarkImage.Normal.Width;
          textSize = TextRenderer.MeasureText(Text, Font);

          autoSize.Width = width + textSize.Width;
        }
      }

      return autoSize;
    }

    #endregion

    #region Checked

    public bool Checked
    {
      get { return isChecked; }
      set
      {
        // The assignment is not compared with the old value, so every call repaints and raises
        // CheckedChanged. This includes the false value pushed to each sibling.
        isChecked = value;

        if (Parent != null)
        {
          if (isChecked)
          {
            // Only checking clears the siblings. Setting false touches no other button, so the
            // recursion stops one level down.
            foreach (Control i in Parent.Controls)
            {
              if (i is RadioButton)
              {
                RadioButton button = (RadioButton)i;
                if (button != this) button.Checked = false;
              }
            }
          }
        }

        this.Invalidate();
        this.OnCheckedChanged();
      }
    }

    #endregion

    #endregion

    #region Rendering

    #region General

    #region OnPaint

    protected override void OnPaint(PaintEventArgs pevent)
    {
      base.OnPaint(pevent);

      // Draw the rest
      DrawText(pevent, new Rectangle(CurrentStructure.Normal.Center.Width, 0, this.ClientRectangle.Width - CurrentStructure.Normal.Center.Width, CurrentStructure.Normal.Center.Height));
      // The check mark is drawn unscaled at the top-left, with the base-color layer beneath the
      // normal or disabled image.
      if (Checked)
      {
        if (UseBaseColor) pevent.Graphics.DrawImageUnscaled(checkMarkImage.Base, default(Point));
        if (Enabled) pevent.Graphics.DrawImageUnscaled(checkMarkImage.Normal, default(Point));
        else pevent.Graphics.DrawImageUnscaled(checkMarkImage.Disabled, default(Point));
      }
    }

    #endregion

    #region OnClick

    protected override void OnClick(EventArgs e)
    {
      Checked = true;
      this.Invalidate();
      base.OnClick(e);
    }

    #endregion

    #region ReadTypeData

    protected override void ReadTypeData(XmlNode typeData)
    {
      // Only the "middle" element is read. It loads the check mark and forces its tint straight
      // away.
      for (XmlNode i = typeData.FirstChild; i != null; i = i.NextSibling) switch (i.Name)
      {
          case "middle":
            ReadSolidImageData(i, checkMarkImage);
            ApplyBaseColor(true);
            break;
        }
    }

    #endregion

    #endregion

    #region Events

    /// <summary>
    /// Up moves to the next RadioButton with a higher child index, and Down searches from this
    /// button's index downward. Both read Parent.Controls, so the control must sit in a parent.
    /// When a button is found, the handler returns without calling the base.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      // Up key
      if (e.KeyCode == Keys.Up)
      {
        // Find current RadioButton
        int index = this.Parent.Controls.GetChildIndex(this);

        // Get next lower RadioButton
        for (int i = index + 1; i < this.Parent.Controls.Count; i++)
        {
          if (this.Parent.Controls[i] is RadioButton && this.Parent.Controls[i] != this)
          {
            RadioButton button = (RadioButton)this.Parent.Controls[i];
            button.Checked = true;
            button.Focus();
            return;
          }
        }
      }

      // Down key
      if (e.KeyCode == Keys.Down)
      {
        // Find current RadioButton
        int index = this.Parent.Controls.GetChildIndex(this);

        // Get next lower RadioButton
        for (int i = index; i >= 0; i--)
        {
          if (this.Parent.Controls[i] is RadioButton && this.Parent.Controls[i] != this)
          {
            RadioButton button = (RadioButton)this.Parent.Controls[i];
            button.Checked = true;
            button.Focus();
            return;
          }
        }
      }

      base.OnKeyDown(e);
    }

    #endregion

    #endregion

    #region BaseColor

    protected override void ApplyBaseColor(bool force)
    {
      // Tints the check mark's base layer when it is loaded and the color has changed, or whenever
      // recoloring is forced.
      if ((checkMarkImage.Normal != null && this.BaseColor != CurrentlyLoadedBaseColor) || force)
        this.ApplyColorToBase(checkMarkImage.Base, BaseColor);
      base.ApplyBaseColor(false);
    }

    #endregion

    #region Images

    BaseControl.SolidImageStructure checkMarkImage = new BaseControl.SolidImageStructure();

    #endregion

    protected override void Dispose(bool disposing)
    {
      // The check mark images are released only on an explicit Dispose, not from the finalizer
      // path.
      if (disposing && checkMarkImage != null) checkMarkImage.Dispose();
      base.Dispose(disposing);
    }

    #region Data

    #region CheckedChangedHandler

    public delegate void CheckedChangedHandler(object sender, EventArgs e);

    #endregion

    #region Fields

    bool isChecked;

    string defaultSkin = "Skin_Data_RadioButton";

    #endregion

    #region Events

    public event RadioButton.CheckedChangedHandler CheckedChanged;

    private void OnCheckedChanged()
    {
      if (this.CheckedChanged != null)
      {
        this.CheckedChanged(this, EventArgs.Empty);
      }
    }

    #endregion

    #endregion
  }
}
