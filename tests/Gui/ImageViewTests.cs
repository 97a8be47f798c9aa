using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.Imaging;
using Xunit;

namespace Dranefen.Tests
{
    public class ImageViewTests
    {
        private static void Mouse(Control control, string handler, int x, int y)
        {
            control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        private static void Drag(Control control, Point from, Point to)
        {
            Mouse(control, "OnMouseDown", from.X, from.Y);
            Mouse(control, "OnMouseMove", to.X, to.Y);
            Mouse(control, "OnMouseUp", to.X, to.Y);
        }

        private static Bitmap Filled(int width, int height, Color color)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(color);
            return bitmap;
        }

        [Fact]
        public void PictureBoxZoomsFitsScrollsByTheTrackerAndSelects()
        {
            using (Form form = new Form())
            using (Bitmap image = Filled(400, 300, Color.Red))
            {
                form.ClientSize = new Size(260, 260);
                AdvancedPictureBox box = new AdvancedPictureBox();
                box.Bounds = new Rectangle(0, 0, 200, 150);
                box.ShowPageMargins = false;
                box.AllowScrollBars = false;
                ZoomControlBox zoomBox = new ZoomControlBox();
                zoomBox.Top = 200;
                form.Controls.Add(box);
                form.Controls.Add(zoomBox);
                form.Show();
                box.Image = image;
                zoomBox.ZoomableControl = box;

                box.Fit(AdvancedPictureBox.FitTypes.All);
                Assert.Equal(0.5f, box.Zoom, 2);
                int zoomChanges = 0;
                box.ZoomChanged += delegate { zoomChanges++; };
                Gui.Field<IconButton>(zoomBox, "zoomInButton").PerformClick();
                Assert.Equal(0.5f + box.ZoomSteps, box.Zoom, 3);
                Assert.Equal((int)(box.Zoom * 100), Gui.Field<HorizontalTrackBar>(zoomBox, "zoomTrackBar").Value);
                Gui.Field<HorizontalTrackBar>(zoomBox, "zoomTrackBar").Value = 100;
                Assert.Equal(1f, box.Zoom, 3);
                Assert.Equal(2, zoomChanges);

                // At full size the tracker's zoom box scrolls the view.
                Point before = box.ScrollOffset;
                Rectangle zoomBoxRect = Gui.Field<Rectangle>(box, "_zoomBoxRect");
                Point grip = new Point(zoomBoxRect.X + zoomBoxRect.Width / 2, zoomBoxRect.Y + zoomBoxRect.Height / 2);
                Drag(box, grip, new Point(grip.X + 10, grip.Y + 5));
                Assert.NotEqual(before, box.ScrollOffset);

                // Rectangle, ellipse and fixed size selections, in image pixels.
                box.Fit(AdvancedPictureBox.FitTypes.Actual);
                box.ShowImageTracker = false;
                box.AllowSelection = true;
                box.SelectionType = AdvancedPictureBox.SelectionTypes.Normal;
                Drag(box, new Point(20, 20), new Point(80, 60));
                Assert.Equal(new Size(60, 40), box.SelectionBounds.Size);
                Rectangle bounds = box.SelectionBounds;
                Assert.True(box.Selection.IsVisible(bounds.X + 1, bounds.Y + 1));

                box.Deselect();
                box.SelectionType = AdvancedPictureBox.SelectionTypes.Ellipse;
                Drag(box, new Point(20, 20), new Point(80, 60));
                bounds = box.SelectionBounds;
                Assert.False(box.Selection.IsVisible(bounds.X + 1, bounds.Y + 1));
                Assert.True(box.Selection.IsVisible(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));

                box.Deselect();
                box.SelectionType = AdvancedPictureBox.SelectionTypes.FixedRectangle;
                box.SelectionFixedSize = new Size(30, 10);
                Drag(box, new Point(20, 20), new Point(40, 40));
                Assert.Equal(new Size(30, 10), box.SelectionBounds.Size);
            }
        }

        [Fact]
        public void SelectionScalesRepeatablyAndIsHeldAtTheLeftImageEdge()
        {
            using (Form form = new Form())
            using (Bitmap image = Filled(100, 80, Color.Red))
            using (Graphics g = Graphics.FromImage(image))
            {
                AdvancedPictureBox box = new AdvancedPictureBox();
                box.Bounds = new Rectangle(0, 0, 200, 150);
                box.ShowPageMargins = false;
                box.AllowScrollBars = false;
                form.Controls.Add(box);
                form.Show();
                box.Image = image;
                box.Fit(AdvancedPictureBox.FitTypes.Actual);
                box.ShowImageTracker = false;
                box.AllowSelection = true;
                box.LimitSelectionToBounds = true;
                // The image is centred, so image column 0 is not client column 0.
                Point origin = box.ScrollOffset;
                Drag(box, new Point(origin.X + 20, origin.Y + 20), new Point(origin.X + 60, origin.Y + 50));
                Rectangle bounds = box.SelectionBounds;

                // Scaling for output leaves the selection's own shapes as they were.
                RectangleF scaled = box.GetScaledSelection(2, 2).GetBounds(g);
                Assert.Equal(scaled, box.GetScaledSelection(2, 2).GetBounds(g));
                Assert.Equal(bounds.Width * 2, scaled.Width, 0);

                // Dragged far left, the selection stops at image column 0.
                Drag(box, new Point(origin.X + 30, origin.Y + 30), new Point(origin.X - 50, origin.Y + 30));
                Assert.Equal(new Rectangle(0, bounds.Y, bounds.Width, bounds.Height), box.SelectionBounds);
            }
        }

        [Fact]
        public void HistogramShowsTheChosenChannels()
        {
            using (Bitmap image = Filled(10, 10, Color.FromArgb(200, 40, 0)))
            using (ImageHistogramControl histogram = new ImageHistogramControl())
            {
                histogram.Size = new Size(256, 100);
                histogram.Image = image;
                histogram.Channel = ImageHistogram.Channels.Red;
                Assert.True(Gui.Near(histogram.Histogram.GetPixel(200, 99), Color.Red));
                Assert.Equal(0, histogram.Histogram.GetPixel(40, 99).A);

                histogram.Channel = ImageHistogram.Channels.Green;
                Assert.Equal(0, histogram.Histogram.GetPixel(200, 99).A);
                Assert.True(Gui.Near(histogram.Histogram.GetPixel(40, 99), Color.Lime));
            }
        }
    }
}
