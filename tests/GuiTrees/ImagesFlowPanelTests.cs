using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.GUI;
using Xunit;

namespace Dranefen.Tests
{
    public class ImagesFlowPanelTests
    {
        private static void Call(Control control, string method, object args)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new[] { args });
        }

        private static void Click(Control control, MouseButtons button, Point at)
        {
            Call(control, "OnMouseDown", new MouseEventArgs(button, 1, at.X, at.Y, 0));
            Call(control, "OnMouseUp", new MouseEventArgs(button, 1, at.X, at.Y, 0));
        }

        [Fact]
        public void LaysOutSelectsAndRaisesDragOutAndContextEvents()
        {
            string root = TreeFiles.Make();
            ImagesFlowPanel panel = null;
            List<string> events = new List<string>();
            try
            {
                using (UiHost ui = new UiHost(delegate
                {
                    Form form = new Form();
                    panel = new ImagesFlowPanel();
                    panel.Size = new Size(130, 200);
                    panel.ImageSize = new Size(50, 50);
                    form.Controls.Add(panel);
                    string[] files = Directory.GetFiles(root, "*.png", SearchOption.AllDirectories).OrderBy(f => f).ToArray();
                    foreach (string file in files)
                        panel.Images.Add(new GraphicImage(panel, file), false);
                    panel.RepositionImages();
                    panel.ImageMouseClick += delegate(object s, ImageMouseEventArgs e) { events.Add("click " + panel.Images.IndexOf(e.Image)); };
                    panel.ImageContextMenuShowing += delegate(object s, ImageContextEventArgs e) { events.Add("context " + panel.Images.IndexOf(e.Image)); };
                    panel.DragOutside += delegate(object s, DragOutsideEventArgs e) { events.Add("drag " + e.Images.Count); e.DragData = null; };
                    return form;
                }))
                {
                    // Two 50 pixel cells (plus caption) per row with 5 pixel spacing.
                    Assert.Equal(new[] { new Point(5, 5), new Point(60, 5), new Point(5, 77), new Point(60, 77) },
                        ui.Do(() => panel.Images.Select(i => i.Location).ToArray()));

                    ui.Do(() => Click(panel, MouseButtons.Left, new Point(70, 20)));
                    ui.Do(() => Call(panel, "OnKeyDown", new KeyEventArgs(Keys.Down)));
                    Assert.Equal(new[] { 3 }, ui.Do(() => panel.Selection.Select(i => panel.Images.IndexOf(i)).ToArray()));
                    ui.Do(() => Call(panel, "OnKeyDown", new KeyEventArgs(Keys.Left | Keys.Shift)));
                    Assert.Equal(new[] { 2, 3 }, ui.Do(() => panel.Selection.Select(i => panel.Images.IndexOf(i)).OrderBy(i => i).ToArray()));

                    ui.Do(delegate
                    {
                        Call(panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, 90, 0));
                        Call(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 40, 110, 0));
                        Call(panel, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 40, 110, 0));
                    });
                    ui.Do(() => Click(panel, MouseButtons.Right, new Point(20, 20)));
                    Assert.Equal(new[] { "click 1", "drag 2", "click 0", "context 0" }, events.ToArray());
                    Assert.Equal(new[] { 0 }, ui.Do(() => panel.Selection.Select(i => panel.Images.IndexOf(i)).ToArray()));
                }
            }
            finally
            {
                TreeFiles.Delete(root);
            }
        }
    }
}
