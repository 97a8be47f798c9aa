/*
 * A panel whose background image is drawn at its natural size on the left and extended to the
 * right by tiling the image's last pixel column. The panel's height is pinned to the image height.
 * Inside a SkinnedForm, its BackColor comes from the form's skin design.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI
{
    public sealed class BackgroundPanel : Panel
    {


        public override Color BackColor
        {
            get
            {
                // The hosting form is looked up on each read, so the color follows the skin of
                // whichever SkinnedForm holds the panel.
                Form form = this.FindForm();
                if (form != null && form is SkinnedForm)
                {
                    return (form as SkinnedForm).SkinDesign.BasicBaseColor;
                }
                return base.BackColor;
            }
            set { base.BackColor = value; }
        }


        private Bitmap backimage;
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set
            {
                base.BackgroundImage = value;
                if (value != null)
                {
                    // Copies the rightmost column of the image into a 1-pixel-wide bitmap, used as
                    // a texture to extend the image horizontally.
                    backimage = new Bitmap(1, BackgroundImage.Height);
                    using (Graphics g = Graphics.FromImage(backimage))
                        g.DrawImage(BackgroundImage
                            , new Rectangle(0, 0, 1, BackgroundImage.Height)
                            , new Rectangle(BackgroundImage.Width - 1, 0, 1, BackgroundImage.Height)
                            , GraphicsUnit.Pixel);
                    // Runs the resize logic so the height snaps to the new image at once.
                    OnResize(EventArgs.Empty);
                }
                else
                {
                    backimage = null;
                }
            }
        }





        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(new SolidBrush(BackColor), this.ClientRectangle);
            if (BackgroundImage != null)
            {
                // The image is drawn at its own size at the top-left, then the strip is tiled from
                // the image's right edge to the panel's right edge over the image height.
                e.Graphics.DrawImageUnscaled(BackgroundImage, new Point());
                TextureBrush br = new TextureBrush(backimage);
                try
                {
                    e.Graphics.FillRectangle(br, new Rectangle(BackgroundImage.Width, 0, this.Width - BackgroundImage.Width, BackgroundImage.Height));
                }
                finally
                {
                    br.Dispose();
                }
            }
        }

        protected override void OnResize(EventArgs eventargs)
        {
            if (BackgroundImage != null)
            {
                // Only the height is forced to the image height; the width stays free.
                if (this.Size.Height != BackgroundImage.Size.Height)
                {
                    this.Height = BackgroundImage.Size.Height;
                }
            }
            base.OnResize(eventargs);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the strip bitmap made in the BackgroundImage setter is released here.
                if (backimage != null)
                {
                    backimage.Dispose();
                }
            }
            base.Dispose(disposing);
        }

    }
}
