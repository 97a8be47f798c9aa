using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dranefen.GUI;
using Xunit;

namespace Dranefen.Tests
{
    public class FolderTreeViewTests
    {
        private static UiHost Show(string cache, Func<FolderTreeView> tree)
        {
            return new UiHost(delegate
            {
                Form form = new Form();
                form.ClientSize = new Size(300, 400);
                FolderTreeView view = tree();
                view.Dock = DockStyle.Fill;
                view.CacheFolder = cache;
                form.Controls.Add(view);
                return form;
            });
        }

        private static GraphicTreeNode Child(UiHost ui, FolderTreeView tree, string name)
        {
            return ui.Do(() => tree.Nodes[0].Nodes.Cast<GraphicTreeNode>().FirstOrDefault(n => n.Text == name));
        }

        private static string Children(FolderTreeView tree)
        {
            return tree.Nodes.Count == 0 ? "" : string.Join(",", tree.Nodes[0].Nodes.Cast<GraphicTreeNode>().Select(n => n.Text));
        }

        // The shown folders have loaded their subfolders: a loader still starting would marshal
        // onto a window that closing the form has already destroyed.
        private static bool Loaded(GraphicTreeNodeCollection nodes)
        {
            return nodes.Cast<FolderTreeNode>().All(n => (!n.IsVisible || n.LogicalNode.LoadingState == NodeLoadingState.Full) && Loaded(n.Nodes));
        }

        [Fact]
        public void LoadsFoldersWithCollagesKeepsItsCacheAndFollowsTheDisk()
        {
            string root = TreeFiles.Make();
            string cache = Path.Combine(Path.GetTempPath(), "gtc" + Guid.NewGuid().ToString("N"));
            FolderTreeView first = null, second = null;
            try
            {
                using (UiHost ui = Show(cache, () => first = new FolderTreeView()))
                {
                    ui.Do(() => first.AddRoot(root, new[] { "*.png" }, 2, false));
                    // The empty folder (no image, no subfolder) is left out.
                    Assert.True(ui.WaitFor(() => Children(first) == "Alpha,Beta"), Children(first));
                    ui.Do(() => first.Nodes[0].Expand());

                    // The shown folder gets a 32 pixel collage of its pictures (red for Alpha).
                    GraphicTreeNode alpha = Child(ui, first, "Alpha");
                    Assert.True(ui.WaitFor(() => alpha.Image != null && alpha.Image.Width == 32
                        && TreeFiles.IsColor(alpha.Image.GetPixel(16, 16), Color.Red)));

                    GraphicTreeNode beta = Child(ui, first, "Beta");
                    Assert.True(ui.WaitFor(() => beta.Nodes.Count == 1));
                    ui.Do(() => beta.Expand());
                    Assert.True(ui.WaitFor(() => Loaded(first.Nodes)));
                    ui.Do(() => first.FlushCacheChanges());
                }
                // One cache file per folder read: root, Alpha, Beta, Gamma and Empty.
                Assert.Equal(5, Directory.GetFiles(cache, "*.xml").Length);

                using (UiHost ui = Show(cache, () => second = new FolderTreeView()))
                {
                    ui.Do(() => second.AddRoot(root, new[] { "*.png" }, 2, false));
                    Assert.True(ui.WaitFor(() => Children(second) == "Alpha,Beta"));
                    // The expanded state comes back from the cache files.
                    Assert.True(ui.WaitFor(() => second.Nodes[0].IsExpanded && Child(ui, second, "Beta").IsExpanded));

                    TreeFiles.WriteImage(Path.Combine(root, "Delta", "d1.png"), Color.Red, 20, 20);
                    Assert.True(ui.WaitFor(() => Children(second) == "Alpha,Beta,Delta"), Children(second));
                    Directory.Delete(Path.Combine(root, "Alpha"), true);
                    Assert.True(ui.WaitFor(() => Children(second) == "Beta,Delta"), Children(second));
                    Assert.True(ui.WaitFor(() => Loaded(second.Nodes)));
                }
            }
            finally
            {
                TreeFiles.Delete(root);
                TreeFiles.Delete(cache);
            }
        }

        [Fact]
        public void CollapsesAFolderStillLoadingAndDropsARootThatFailsOnTheUiThread()
        {
            string root = TreeFiles.Make();
            string cache = Path.Combine(Path.GetTempPath(), "gtc" + Guid.NewGuid().ToString("N"));
            FolderTreeView tree = null;
            try
            {
                using (UiHost ui = Show(cache, () => tree = new FolderTreeView()))
                {
                    // A node whose folder details have not loaded yet.
                    FolderTreeNode loading = new FolderTreeNode(new RootFolderTreeNode(cache, new[] { "*.png" }, System.Threading.ThreadPriority.Normal));
                    ui.Do(delegate { tree.Nodes.Add(loading); loading.Collapse(false); tree.Nodes.Clear(); });

                    int uiThread = ui.Do(() => System.Threading.Thread.CurrentThread.ManagedThreadId), failedOn = 0;
                    ui.Do(delegate { tree.RootsFailedToLoad += delegate { failedOn = System.Threading.Thread.CurrentThread.ManagedThreadId; }; });
                    ui.Do(() => tree.AddRoot(Path.Combine(cache, "missing"), new[] { "*.png" }, 2, false));
                    Assert.True(ui.WaitFor(() => failedOn != 0));
                    Assert.Equal(uiThread, failedOn);
                    Assert.Equal(0, ui.Do(() => tree.Nodes.Count));

                    // Roots cleared while their folders still load stop loading: nothing reaches
                    // their nodes, which have left the tree.
                    BaseFolderTreeNode cleared = ui.Do(() =>
                    {
                        tree.AddRoot(root, new[] { "*.png" }, 2, false);
                        BaseFolderTreeNode logical = ((FolderTreeNode)tree.Nodes[0]).LogicalNode;
                        tree.ClearRoots();
                        return logical;
                    });
                    System.Threading.Thread.Sleep(1000);
                    Assert.NotEqual(NodeLoadingState.Full, cleared.LoadingState);
                }
            }
            finally
            {
                TreeFiles.Delete(root);
                TreeFiles.Delete(cache);
            }
        }
    }
}
