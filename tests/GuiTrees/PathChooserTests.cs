using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dranefen.GUI;
using Xunit;

namespace Dranefen.Tests
{
    public class PathChooserTests
    {
        [Fact]
        public void ListsSubfoldersLazilyAndReturnsTheTopmostCheckedPaths()
        {
            string root = TreeFiles.Make();
            string top = new DirectoryInfo(root).Name;
            PathChooser chooser = null;
            try
            {
                using (UiHost ui = new UiHost(delegate
                {
                    Form form = new Form();
                    chooser = new PathChooser();
                    chooser.UseSystemIcons = false;
                    chooser.Dock = DockStyle.Fill;
                    form.Controls.Add(chooser);
                    chooser.InitalDirectories = new string[] { root };
                    return form;
                }))
                {
                    DirectoryNode node = ui.Do(() => (DirectoryNode)chooser.Nodes[0]);
                    Assert.True(ui.Do(() => node.Nodes.Count == 1 && node.Nodes[0] is TempDirectoryNode));

                    ui.Do(() => node.Expand());
                    Dictionary<string, DirectoryNode> children = ui.Do(() => node.Nodes.Cast<DirectoryNode>().ToDictionary(n => n.Text));
                    Assert.Equal(new[] { "Alpha", "Beta", "Empty" }, children.Keys.OrderBy(k => k).ToArray());
                    Assert.True(ui.Do(() => children["Beta"].Nodes[0] is TempDirectoryNode));

                    ui.Do(delegate { children["Alpha"].Checked = true; children["Beta"].Checked = true; });
                    Assert.Equal(new[] { top + "\\Alpha", top + "\\Beta" }, ui.Do(() => chooser.SelectedPaths.OrderBy(p => p).ToArray()));

                    // Ticking the parent covers its subfolders; unticking one leaves the others.
                    ui.Do(delegate { node.Checked = true; });
                    Assert.Equal(new[] { top }, ui.Do(() => chooser.SelectedPaths.ToArray()));
                    int changes = 0;
                    ui.Do(delegate { chooser.SelectedPathsChanged += delegate { changes++; }; });
                    ui.Do(delegate { children["Alpha"].Checked = false; });
                    Assert.Equal(new[] { top + "\\Beta", top + "\\Empty" }, ui.Do(() => chooser.SelectedPaths.OrderBy(p => p).ToArray()));
                    Assert.True(ui.Do(() => node.Grayed && !node.Checked));
                    Assert.True(changes > 0);

                    // A new selection replaces the ticks on screen too.
                    ui.Do(delegate { chooser.SelectedPaths = new string[0]; });
                    Assert.Empty(ui.Do(() => chooser.SelectedPaths));
                    Assert.False(ui.Do(() => children["Beta"].Checked || children["Empty"].Checked));
                }
            }
            finally
            {
                TreeFiles.Delete(root);
            }
        }
    }
}
