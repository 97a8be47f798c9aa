using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dranefen.General.Forms;
using Dranefen.GUI;
using Xunit;

namespace Dranefen.Tests
{
    public class PageHostingTests
    {
        [Fact]
        public void TabsSwitchThePagesOfASkinnedWindow()
        {
            using (SkinnedForm form = new SkinnedForm())
            {
                form.ClientSize = new Size(310, 232);
                TabbedPanelsHost host = new TabbedPanelsHost();
                host.Dock = DockStyle.Fill;
                HostedPanel first = new HostedPanel();
                first.Text = "First";
                HostedPanel second = new HostedPanel();
                second.Text = "Second";
                form.ContainerPanel.Controls.Add(host);
                host.Controls.Add(first);
                host.Controls.Add(second);
                host.SelectedPanel = first;
                Dranefen.GUI.Button ok = new Dranefen.GUI.Button();
                ok.Bounds = new Rectangle(10, 10, 80, 24);
                second.Controls.Add(ok);
                form.Show();

                // The window's base colour reaches the skinned controls on it.
                form.SkinDesign.ApplyColorToAll(Color.Blue);
                using (Bitmap drawn = Gui.Draw(ok))
                    Assert.True(Gui.Near(drawn.GetPixel(40, 0), Color.Blue));

                // The content sits inside the window's frame.
                Assert.Equal(new Rectangle(5, 27, 300, 200), form.ContainerPanel.Bounds);
                TabButton[] tabs = host.Controls.OfType<TabButton>().ToArray();
                Assert.Equal(2, tabs.Length);
                tabs.Single(t => t.RelatedPanel == second).PerformClick();
                Assert.Same(second, host.SelectedPanel);
                Assert.True(second.Visible);
                Assert.False(first.Visible);

                // A page is selected by name past the tabs in the same host.
                host.SelectedPanel = first;
                second.Name = "second";
                host.SelectPanel("second");
                Assert.Same(second, host.SelectedPanel);
            }
        }

        [Fact]
        public void WizardStepsForwardAndBackAndFinishes()
        {
            using (WizardBase wizard = new WizardBase())
            {
                wizard.Show();
                PanelsHost pages = Gui.Field<PanelsHost>(wizard, "PanelsHost");
                Dranefen.GUI.Button next = Gui.Field<Dranefen.GUI.Button>(wizard, "buttonNextFinish");
                Dranefen.GUI.Button previous = Gui.Field<Dranefen.GUI.Button>(wizard, "buttonPrevious");
                Assert.Equal(0, pages.SelectedIndex);
                Assert.False(previous.Enabled);

                next.PerformClick();
                Assert.Equal(1, pages.SelectedIndex);
                Assert.Equal("Finish", next.Text);
                Assert.True(previous.Enabled);
                previous.PerformClick();
                Assert.Equal(0, pages.SelectedIndex);
                Assert.Equal("Next", next.Text);

                next.PerformClick();
                next.PerformClick();
                Assert.True(wizard.Finished);
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }
        }
    }
}
