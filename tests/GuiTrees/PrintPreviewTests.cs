using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrintPreviewDialog = Dranefen.GUI.Dialogs.PrintPreviewDialog;
using Xunit;

namespace Dranefen.Tests
{
    public class PrintPreviewTests
    {
        /// <summary>
        /// Stands in for the printer: when a print job starts it draws the document's pages on
        /// letter-size bitmaps (850 x 1100, one inch margins) and ends the job there.
        /// </summary>
        private sealed class PageRenderer : PrintController
        {
            public readonly List<Bitmap> Pages = new List<Bitmap>();

            public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
            {
                base.OnStartPrint(document, e);
                MethodInfo printPage = typeof(PrintDocument).GetMethod("OnPrintPage", BindingFlags.NonPublic | BindingFlags.Instance);
                PrintPageEventArgs page;
                do
                {
                    Bitmap bitmap = new Bitmap(850, 1100);
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                        page = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), new PageSettings());
                        printPage.Invoke(document, new object[] { page });
                    }
                    Pages.Add(bitmap);
                }
                while (page.HasMorePages && Pages.Count < 10);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Prints the images through a new dialog, accepting its print dialog (all pages) with OK.
        /// </summary>
        private static List<Bitmap> Print(UiHost ui, List<string> images, bool useMargins, PrintPreviewDialog.ImageRequestHandler handler = null)
        {
            PageRenderer renderer = new PageRenderer();
            ui.Do(delegate
            {
                PrintPreviewDialog dialog = new PrintPreviewDialog();
                dialog.SetImage(images, handler);
                dialog.ApplySettings(useMargins);
                PrintDocument document = (PrintDocument)typeof(PrintPreviewDialog).GetField("prevDoc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                document.PrintController = renderer;
                Timer accept = new Timer();
                accept.Interval = 200;
                accept.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (form.AcceptButton != null && form.Text == "Print")
                        {
                            accept.Stop();
                            form.AcceptButton.PerformClick();
                        }
                    }
                };
                accept.Start();
                dialog.Print();
                accept.Dispose();
            });
            return renderer.Pages;
        }

        [Fact]
        public void LaysImagesOutInsideTheMarginsOrThePageAndPrintsEveryPage()
        {
            string root = TreeFiles.Make();
            string wide = Path.Combine(root, "wide.png");
            TreeFiles.WriteImage(wide, Color.Red, 200, 50);
            List<string> images = new List<string> { wide, Path.Combine(root, "Beta", "b1.png"), Path.Combine(root, "Alpha", "a1.png") };
            try
            {
                using (UiHost ui = new UiHost(() => new Form()))
                {
                    List<Bitmap> pages = Print(ui, images, true);
                    Assert.Equal(3, pages.Count);
                    // 200 x 50 fitted into the 650 x 900 margin box: 650 x 162 from y 469.
                    Assert.True(TreeFiles.IsColor(pages[0].GetPixel(425, 550), Color.Red));
                    Assert.True(TreeFiles.IsColor(pages[0].GetPixel(425, 460), Color.White));
                    Assert.True(TreeFiles.IsColor(pages[0].GetPixel(50, 550), Color.White));
                    Assert.True(TreeFiles.IsColor(pages[1].GetPixel(425, 550), Color.Blue));
                    Assert.True(TreeFiles.IsColor(pages[2].GetPixel(425, 550), Color.Red));

                    // Without margins the picture fills the page width.
                    pages = Print(ui, images, false);
                    Assert.Equal(3, pages.Count);
                    Assert.True(TreeFiles.IsColor(pages[0].GetPixel(50, 550), Color.Red));
                    Assert.True(TreeFiles.IsColor(pages[0].GetPixel(425, 400), Color.White));
                }
            }
            finally
            {
                TreeFiles.Delete(root);
            }
        }

        [Fact]
        public void LeavesAnImageTheHandlerKeepsUndisposed()
        {
            string root = TreeFiles.Make();
            List<string> images = new List<string> { Path.Combine(root, "Beta", "b1.png"), Path.Combine(root, "Alpha", "a1.png") };
            Bitmap kept = new Bitmap(20, 20);
            using (Graphics g = Graphics.FromImage(kept))
                g.Clear(Color.Lime);
            try
            {
                using (UiHost ui = new UiHost(() => new Form()))
                {
                    List<Bitmap> pages = Print(ui, images, true, delegate(object sender, PrintPreviewDialog.ImageRequestEventArgs e)
                    {
                        e.Image = kept;
                        e.DisposeOnFinish = false;
                    });
                    Assert.Equal(2, pages.Count);
                    Assert.True(TreeFiles.IsColor(pages[1].GetPixel(425, 550), Color.Lime));
                    Assert.True(TreeFiles.IsColor(kept.GetPixel(0, 0), Color.Lime));
                }
            }
            finally
            {
                kept.Dispose();
                TreeFiles.Delete(root);
            }
        }
    }
}
