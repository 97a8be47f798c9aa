/*
 * Implements a skinnable Windows Forms button that can show an image beside its text, act as a
 * toggle, and close its form with a dialog result. Setting Text strips mnemonic ampersands into
 * DisplayText. The DrawText overloads render DisplayText in a rectangle shrunk to keep clear of
 * the image. OnPaint draws the base control first and then the image, or its embossed disabled
 * copy, on top. Mouse handling tracks IsMouseDown so that OnMouseUp raises the click itself, and
 * OnClick then applies the dialog result and push-state logic, with push-state group members
 * acting like radio buttons among sibling Buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.Imaging;

namespace Dranefen.GUI
{
    [DefaultProperty("Text")]
    [ToolboxItem(true)]
    public class Button : BaseControl, IButtonControl
    {
        Image image;
        StringAlignment imageAlign;
        /// <summary>
        /// Embossed copy of Image that is drawn while the control is disabled. It is rebuilt, and
        /// the old copy disposed, each time a non-null Image is set, and it is disposed in Dispose.
        /// </summary>
        Bitmap disabledBitmap;
        DialogResult dialogResult = DialogResult.None;
        bool enablePushState;
        bool buttonsGroupMember;
        /// <summary>
        /// Text with its mnemonic ampersands removed. The Text setter computes it, and the DrawText
        /// overloads use it in place of Text.
        /// </summary>
        protected string DisplayText;
        /// <summary>
        /// Fallback skin path that DefaultSkinPath returns when no inherited path applies.
        /// </summary>
        private string path = Common.InternalSettings.BUTTON_SKIN_PATH;

        public Button()
        {
        }
        
        public virtual Image Image
        {
            get { return image; }
            // The assigned image is stored as given, and the emboss is applied only to a clone, so
            // the caller's bitmap is not altered.
            set
            {
                image = value;
                if (value != null)
                {
                    if (disabledBitmap != null)
                    {
                        disabledBitmap.Dispose();
                    }
                    disabledBitmap = value.Clone() as Bitmap;
                    ImagingHelpers.ApplyEmboss(
                        disabledBitmap, 1, 0.75f, 0.5f, false,
                        new Rectangle(0, 0, disabledBitmap.Width, disabledBitmap.Height)
                    );
                }
                Invalidate();
            }
        }

        [DefaultValue(typeof(StringAlignment), "Near")]
        public virtual StringAlignment ImageAlignment
        {
            get { return imageAlign; }
            set
            {
                imageAlign = value;
                Invalidate();
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                // Walks the ampersands: a single & before another character is dropped, and &&
                // collapses to one literal &. For example "Save && &Exit" becomes "Save & Exit".
                // An & in the last position is left as is.
                string displayText = Text;
                int index = displayText.IndexOf("&");
                while (index != -1)
                {
                    if (index < displayText.Length - 1)
                    {
                        if (displayText[index + 1] != '&')
                        {
                            displayText = displayText.Remove(index, 1);
                            if (index < displayText.Length && displayText[index] == '&')
                            {
                                ++index;
                            }
                        }
                        else
                        {
                            displayText = displayText.Remove(index, 1);
                            // Steps past the surviving &, so the next search does not treat it as
                            // a mnemonic marker.
                            ++index;
                        }
                        index = displayText.IndexOf("&", index);
                    }
                    else
                    {
                        index = -1;
                    }
                }
                DisplayText = displayText;
            }
        }
        
        [DefaultValue(false)]
        public virtual bool EnablePushState
        {
            get { return enablePushState; }
            set
            {
                enablePushState = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public override bool Pushed
        {
            // Reads as false whenever push state is off, even if the base still holds a pushed
            // value.
            get { return (EnablePushState) ? base.Pushed : false; }
            set
            {
                if (EnablePushState)
                {
                    base.Pushed = value;

                    // Radio-like grouping: pushing a group member releases every other
                    // group-member Button under the same parent. Assigning false does not enter
                    // this branch again, so the walk goes only one level deep.
                    if (value && ButtonsGroupMember && Parent != null)
                    {
                        Button anotherButton;
                        foreach (Control anotherControl in Parent.Controls)
                        {
                            if (anotherControl is Button)
                            {
                                if (!anotherControl.Equals(this))
                                {
                                    anotherButton = anotherControl as Button;
                                    if (anotherButton.ButtonsGroupMember)
                                    {
                                        anotherButton.Pushed = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With push state off, the base value is forced back to false.
                    base.Pushed = false;
                }
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool ButtonsGroupMember
        {
            get { return buttonsGroupMember; }
            set { buttonsGroupMember = value; }
        }

        #region skin properties
        
        protected override string DefaultSkinPath
        {
            get
            {
                // When the skin is inherited and the control sits on a SkinnedForm, that form's
                // button skin path wins unless it is null or empty.
                if (SkinType == SkinType.Inherit && FindForm() is SkinnedForm)
                {
                    SkinnedForm frm = (SkinnedForm)FindForm();
                    if (!string.IsNullOrEmpty(frm.SkinDesign.Button.Path))
                    {
                        return frm.SkinDesign.Button.Path;
                    }
                }
                
                return path;
            }
        }
        
        protected override Color DefaultBaseColor
        {
            get 
            {
                // Follows the same inheritance rule as DefaultSkinPath: the form's button base
                // color is used unless it is Color.Empty.
                if (BaseColorType == SkinType.Inherit && FindForm() is SkinnedForm)
                {
                    SkinnedForm frm = (SkinnedForm)FindForm();
                    if (frm.SkinDesign.Button.BaseColor != Color.Empty)
                    {
                        return frm.SkinDesign.Button.BaseColor;
                    }
                }
                
                return base.DefaultBaseColor;
            }
        }
        
        #endregion

        #region text and image
        
        protected override void DrawText(PaintEventArgs pevent)
        {
            DrawText(DisplayText, pevent, ClientRectangle);
        }
        
        protected override void DrawText(PaintEventArgs pevent, Rectangle location)
        {
            DrawText(DisplayText, pevent, location);
        }

        protected override void DrawText(string text, PaintEventArgs pevent, Rectangle location, Color textColor, Font font)
        {
            // Shrinks the text rectangle so it does not overlap the image placed by DrawImage. The
            // image sits opposite the text vertically and on its ImageAlignment side horizontally.
            // For a 100x40 client area, a 16x16 image and Near/Near alignment, the text box
            // becomes X 16, Y 0, width 84, height 24. A Center alignment leaves that axis
            // unchanged.
            if (Image != null)
            {
                int textHeight = TextRenderer.MeasureText(pevent.Graphics, text, Font).Height;
                switch (TextFormat.LineAlignment)
                {
                    case StringAlignment.Near:
                        location.Height -= Image.Height;
                    break;

                    case StringAlignment.Far:
                        location.Y += Image.Height;
                        location.Height -= Image.Height;
                    break;

                    case StringAlignment.Center:
                        break;
                }
                
                switch (ImageAlignment)
                {
                    case StringAlignment.Near:
                    location.Width -= Image.Width;
                    location.X += Image.Width;
                    break;
                    
                    case StringAlignment.Far:
                    location.Width -= Image.Width;
                    break;
                    
                    case StringAlignment.Center:
                    break;
                }
            }

            base.DrawText(text, pevent, location, textColor, font);
        }
        #endregion

        protected override bool ProcessMnemonic(char charCode)
        {
            // The click fires only when Alt is the only modifier held; Alt+Shift, or no modifier,
            // falls through to the base handling.
            if (IsMnemonic(charCode, Text))
            {
                if (ModifierKeys == Keys.Alt)
                {
                    OnClick(EventArgs.Empty);
                    return true;
                }
            }
            return base.ProcessMnemonic(charCode);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            // The base paints first, so the image is drawn over the skin and text.
            base.OnPaint(pevent);
            DrawImage(pevent);
        }
        
        protected virtual void DrawImage(PaintEventArgs pevent)
        {
            DrawImage(pevent, Point.Empty);
        }

        protected virtual void DrawImage(PaintEventArgs pevent, Point imageOffset)
        {
            if (Image != null)
            {
                int x = 0;
                int y = 0;
                // The vertical position mirrors the text alignment: text at the top (Near) puts
                // the image at the bottom, and text at the bottom (Far) puts it at the top. With a
                // 100x40 client area and a 16x16 image, centering on both axes gives (42, 12).
                switch (TextFormat.LineAlignment)
                {
                    case StringAlignment.Near:
                    y = ClientSize.Height - Image.Height;
                    break;

                    case StringAlignment.Center:
                    y = (ClientSize.Height - Image.Height) / 2;
                    break;

                    case StringAlignment.Far:
                    y = 0;
                    break;
                }
                // Near leaves x at 0, the left edge.
                switch (ImageAlignment)
                {
                    case StringAlignment.Far:
                    x = ClientSize.Width - Image.Width;
                    break;

                    case StringAlignment.Center:
                    x = (ClientSize.Width - Image.Width) / 2;
                    break;
                }

                x += imageOffset.X;
                y += imageOffset.Y;
                if (Enabled)
                {
                    pevent.Graphics.DrawImageUnscaled(Image, new Point(x, y));
                }
                else
                {
                    // Falls back to the original image when no disabled copy exists.
                    pevent.Graphics.DrawImageUnscaled(disabledBitmap ?? Image, new Point(x, y));
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // Clicks arriving while the mouse is still held are dropped. OnMouseUp clears the flag
            // before calling OnClick, so the release path goes through.
            if (!IsMouseDown)
            {
                if (ParentForm != null)
                {
                    // A non-None DialogResult sets the form's result and closes the form.
                    if (DialogResult != DialogResult.None)
                    {
                        ParentForm.DialogResult = DialogResult;
                        ParentForm.Close();
                    }
                }

                if (EnablePushState)
                {
                    // A pushed group member stays pushed on another click; only a non-member
                    // toggles off. A group member is released when a sibling is pushed.
                    if (Pushed)
                    {
                        if (!ButtonsGroupMember)
                        {
                            Pushed = false;
                        }
                    }
                    else
                    {
                        Pushed = true;
                    }
                }
                else
                {
                    // Without push state, the visual state resets to Normal, and the effect timer
                    // starts only when CurrentStructure reports ActiveAvailable.
                    currentState = ControlStates.Normal;
                    if (CurrentStructure.ActiveAvailable)
                    {
                        EffectTimer.Start();
                    }
                }

                Invalidate();

                // The base call runs last, after the dialog result and push state are updated.
                base.OnClick(e);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (!IsMouseDown)
            {
                base.OnMouseClick(e);
            }
        }

        /// <summary>
        /// Set on mouse down and cleared on mouse up. While it is set, OnClick and OnMouseClick
        /// ignore calls.
        /// </summary>
        protected bool IsMouseDown = false;
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            IsMouseDown = true;
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            IsMouseDown = false;
            // The release counts as a click only inside the control, with the bounds inclusive, so
            // dragging off before releasing cancels it.
            if (mevent.X >= 0 && mevent.X <= this.Width
                && mevent.Y >= 0 && mevent.Y <= this.Height)
            {
                OnClick(mevent);
                OnMouseClick(mevent);
            }
            base.OnMouseUp(mevent);
        }
        
        protected override void Dispose(bool disposing)
        {
            // Only the embossed copy is disposed here; the assigned Image is released as a
            // reference but not disposed.
            Memory.DisposeObject(disabledBitmap);
            image = null;

            base.Dispose(disposing);
        }

		#region IButtonControl Members
        [DefaultValue(typeof(DialogResult), "None")]
        public DialogResult DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; }
        }

        public void NotifyDefault(bool value)
        {
        }

        public void PerformClick()
        {
            // Programmatic clicks are ignored unless the control can be selected, and they still
            // pass through the IsMouseDown check in OnClick.
            if (CanSelect)
            {
                OnClick(EventArgs.Empty);
            }
        }
        
		#endregion
    }
}
