using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.GUI;
using MenuItem = Dranefen.GUI.MenuItem;
using Xunit;

namespace Dranefen.Tests
{
    public class SkinnedControlsTests
    {
        private static T Add<T>(Form form, T control, int x, int y, int width, int height) where T : Control
        {
            control.Bounds = new Rectangle(x, y, width, height);
            form.Controls.Add(control);
            return control;
        }

        [Fact]
        public void ButtonsAndChecksDrawTheBaseColourAndReactToClicks()
        {
            using (Form form = new Form())
            {
                Dranefen.GUI.Button button = Add(form, new Dranefen.GUI.Button(), 0, 0, 80, 24);
                button.BaseColorType = SkinType.Custom;
                button.BaseColor = Color.Red;
                int clicks = 0;
                button.Click += delegate { clicks++; };
                Dranefen.GUI.CheckBox check = Add(form, new Dranefen.GUI.CheckBox(), 0, 30, 80, 13);
                int checkedChanges = 0;
                check.CheckedChanged += delegate { checkedChanges++; };
                Dranefen.GUI.Panel radios = Add(form, new Dranefen.GUI.Panel(), 0, 50, 100, 50);
                Dranefen.GUI.RadioButton first = new Dranefen.GUI.RadioButton();
                Dranefen.GUI.RadioButton second = new Dranefen.GUI.RadioButton();
                first.Bounds = new Rectangle(1, 1, 80, 19);
                second.Bounds = new Rectangle(1, 21, 80, 19);
                radios.Controls.Add(first);
                radios.Controls.Add(second);
                form.Show();

                using (Bitmap drawn = Gui.Draw(button))
                {
                    // The frame is in the base colour, the face in the skin's colour.
                    Assert.True(Gui.Near(drawn.GetPixel(40, 0), Color.Red));
                    Assert.True(Gui.Near(drawn.GetPixel(40, 12), Color.FromArgb(0xe0, 0xe0, 0xe0)));
                }
                button.PerformClick();
                Assert.Equal(1, clicks);

                Gui.Click(check);
                Assert.True(check.Checked);
                Assert.Equal(1, checkedChanges);
                using (Bitmap drawn = Gui.Draw(check))
                    Assert.True(Gui.Near(drawn.GetPixel(6, 6), Color.Blue));

                Gui.Click(first);
                Gui.Click(second);
                Assert.False(first.Checked);
                Assert.True(second.Checked);
                using (Bitmap drawn = Gui.Draw(second))
                    Assert.True(Gui.Near(drawn.GetPixel(10, 9), Color.Black));
                using (Bitmap drawn = Gui.Draw(radios))
                {
                    Assert.True(Gui.Near(drawn.GetPixel(0, 0), Color.Black));
                    Assert.True(Gui.Near(drawn.GetPixel(50, 45), Color.FromArgb(0xCC, 0xCC, 0xCC)));
                }
            }
        }

        [Fact]
        public void TaskPanelCollapsesAndValueControlsReportChanges()
        {
            using (Form form = new Form())
            {
                TaskPanel task = Add(form, new TaskPanel(), 0, 0, 150, 120);
                task.EffectsEnabled = ExpandedBoolean.False;
                task.MinimumSize = new Size(100, 27);
                task.BaseColorType = SkinType.Custom;
                task.BaseColor = Color.Lime;
                int stateChanges = 0;
                task.StateChanged += delegate { stateChanges++; };

                Dranefen.GUI.ProgressBar progress = Add(form, new Dranefen.GUI.ProgressBar(), 0, 130, 100, 40);
                int progressChanges = 0;
                progress.ValueChanged += delegate { progressChanges++; };

                HorizontalTrackBar track = Add(form, new HorizontalTrackBar(), 0, 150, 200, 40);
                int trackChanges = 0;
                track.ValueChanged += delegate { trackChanges++; };

                Dranefen.GUI.PictureBox picture = Add(form, new Dranefen.GUI.PictureBox(), 0, 200, 60, 40);
                form.Show();

                using (Bitmap drawn = Gui.Draw(task))
                    Assert.True(Gui.Near(drawn.GetPixel(3, 1), Color.Lime));
                task.State = TaskPanel.StateTypes.Closed;
                Assert.Equal(27, task.Height);
                task.State = TaskPanel.StateTypes.Open;
                Assert.Equal(120, task.Height);
                Assert.Equal(2, stateChanges);
                // Closing an already closed panel keeps its open height.
                task.State = TaskPanel.StateTypes.Closed;
                task.State = TaskPanel.StateTypes.Closed;
                task.State = TaskPanel.StateTypes.Open;
                Assert.Equal(120, task.Height);

                Assert.Equal(16, progress.Height);
                progress.Value = 50;
                Assert.Equal(1, progressChanges);
                using (Bitmap drawn = Gui.Draw(progress))
                {
                    Assert.True(Gui.Near(drawn.GetPixel(20, 8), Color.FromArgb(0xcd, 0xdd, 0xe4)));
                    Assert.True(Gui.Near(drawn.GetPixel(80, 8), Color.FromArgb(0x73, 0x83, 0x8c)));
                }

                int left = Gui.Field<Dranefen.GUI.Button>(track, "ControlButton").Left;
                track.Value = 7;
                Assert.Equal(1, trackChanges);
                Assert.True(Gui.Field<Dranefen.GUI.Button>(track, "ControlButton").Left > left);

                using (Bitmap red = new Bitmap(30, 20))
                {
                    using (Graphics g = Graphics.FromImage(red))
                        g.Clear(Color.Red);
                    picture.Image = red;
                    using (Bitmap drawn = Gui.Draw(picture))
                        Assert.True(Gui.Near(drawn.GetPixel(30, 20), Color.Red));
                }
            }
        }

        [Fact]
        public void MenuOpensItsItemsAndHeaderAndGroupBoxDraw()
        {
            Font shared;
            using (Form form = new Form())
            {
                Dranefen.GUI.Menu menu = Add(form, new Dranefen.GUI.Menu(), 0, 0, 200, 24);
                MenuItem file = new MenuItem();
                file.Text = "File";
                file.Width = 60;
                menu.Items.Add(file);
                MenuItem open = new MenuItem();
                open.Text = "Open";
                open.Height = 22;
                file.Controls.Add(open);
                int opened = 0;
                open.Click += delegate { opened++; };
                Header header = Add(form, new Header(), 0, 40, 120, 30);
                header.Text = "Header";
                Dranefen.GUI.GroupBox group = Add(form, new Dranefen.GUI.GroupBox(), 0, 80, 120, 60);
                group.Text = "Group";
                form.Show();

                file.OpenMenu();
                Assert.True(file.MenuOpen);
                Assert.True(open.Visible);
                Assert.NotSame(file, open.Parent);
                open.PerformClick();
                Assert.Equal(1, opened);
                file.CloseMenu();
                Assert.Same(file, open.Parent);

                Gui.Draw(menu).Dispose();
                Gui.Draw(header).Dispose();
                Gui.Draw(group).Dispose();
                shared = new Font(FontFamily.GenericSansSerif, 9f);
                group.CaptionFont = shared;
                header.Headers["Plain"] = new Header.HeaderFormat("Plain");
            }
            // Disposing the controls leaves the caption font and the default font usable.
            Assert.True(shared.GetHeight() > 0);
            Assert.True(Control.DefaultFont.GetHeight() > 0);
        }
    }
}
