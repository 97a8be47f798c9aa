using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.GUI;
using Xunit;

namespace Dranefen.Tests
{
    public class ImageFoldersTreeViewTests
    {
        private static UiHost Show(Func<ImageFoldersTreeView> make)
        {
            return new UiHost(delegate
            {
                Form form = new Form();
                form.ClientSize = new Size(400, 600);
                ImageFoldersTreeView tree = make();
                tree.Dock = DockStyle.Fill;
                tree.SearchPatterns = new[] { "*.png" };
                form.Controls.Add(tree);
                return form;
            });
        }

        private static void Call(Control control, string method, object args)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new[] { args });
        }

        private static string Titles(ImageFoldersTreeView.ImagesFolderNode node)
        {
            return string.Join(",", node.SubFolders.Select(n => n.Title).OrderBy(t => t));
        }

        [Fact]
        public void ShowsPreviewsFindsAFolderSelectsSeveralAndKeepsItsState()
        {
            string root = TreeFiles.Make();
            string state = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            string copy = state + ".copy.xml";
            ImageFoldersTreeView tree = null, loaded = null;
            try
            {
                using (UiHost ui = Show(() => tree = new ImageFoldersTreeView()))
                {
                    ui.Do(delegate { tree.LoadState(state); tree.AddFolder(root); });
                    ImageFoldersTreeView.ImagesFolderNode top = ui.Do(() => tree.GetRoots()[0]);
                    // Expanding lists the subfolders that hold pictures.
                    ui.Do(delegate { top.Collapsed = false; });
                    Assert.Equal("Alpha,Beta", ui.Do(() => Titles(top)));

                    ImageFoldersTreeView.ImagesFolderNode alpha = ui.Do(() => top.SubFolders.First(n => n.Title == "Alpha"));
                    Assert.Equal(2, alpha.PicturesCount);
                    Assert.True(ui.WaitFor(() => alpha.FolderPreviewImage != null));
                    Assert.True(ui.Do(() => TreeFiles.IsColor(alpha.FolderPreviewImage.GetPixel(50, 65), Color.Red)));

                    // A typed letter opens the search bar and selects the first folder starting with it.
                    ui.Do(() => Call(tree, "OnKeyPress", new KeyPressEventArgs('b')));
                    Assert.Equal(new[] { "Beta" }, ui.Do(() => tree.Selection.Cast<ImageFoldersTreeView.ImagesFolderNode>().Select(n => n.Title).ToArray()));

                    ui.Do(() => Call(tree, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.A)));
                    Assert.True(ui.Do(() => tree.Selection.Contains(top) && top.SubFolders.All(n => tree.Selection.Contains(n))));

                    ui.Do(() => tree.SaveState(state));
                }

                using (UiHost ui = Show(() => loaded = new ImageFoldersTreeView()))
                {
                    ui.Do(delegate { loaded.LoadState(state); loaded.SaveState(copy); loaded.AddFolder(root); });
                    Assert.Equal(File.ReadAllText(state).Length, File.ReadAllText(copy).Length);
                    Assert.Contains(Path.Combine(root, "Alpha"), File.ReadAllText(copy));
                    Assert.True(ui.Do(() => loaded.IsPathInList(root)));
                }
            }
            finally
            {
                TreeFiles.Delete(root);
                File.Delete(state);
                File.Delete(copy);
            }
        }

        [Fact]
        public void CachedFoldersWithoutSearchPatternsLoadBack()
        {
            string root = TreeFiles.Make();
            string state = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                ImageFoldersTreeView.CachedFolders cache = new ImageFoldersTreeView.CachedFolders();
                cache.GetFolderData(Path.Combine(root, "Alpha"));
                cache.SaveState(state);
                string saved = File.ReadAllText(state);
                ImageFoldersTreeView.CachedFolders.LoadState(state).SaveState(state);
                Assert.Equal(saved, File.ReadAllText(state));
            }
            finally
            {
                TreeFiles.Delete(root);
                File.Delete(state);
            }
        }
    }
}
