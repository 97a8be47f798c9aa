using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dranefen.GUI.Controls;
using WCFL;
using Xunit;

namespace Dranefen.Tests
{
    public class FolderSuggestTests
    {
        private static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T found in Find<T>(child))
                    yield return found;
            }
        }

        [Fact]
        public void ListsTheFoldersFoundAndReportsTheOneClicked()
        {
            string root = TreeFiles.Make();
            FolderSuggestControl box = null;
            FolderSuggestResultsList list = null;
            List<string> clicked = new List<string>();
            try
            {
                using (UiHost ui = new UiHost(delegate
                {
                    Form form = new Form();
                    form.ClientSize = new Size(320, 300);
                    box = new FolderSuggestControl();
                    box.Width = 300;
                    box.PinnedFolders = new[] { root };
                    form.Controls.Add(box);
                    list = new FolderSuggestResultsList(box);
                    list.FolderClicked += delegate(object sender, FolderSuggestEventArgs e) { clicked.Add(e.Folder); };
                    form.Controls.Add(list);
                    return form;
                }))
                {
                    // "a" is in Alpha, Beta and Gamma, not in Empty.
                    ui.Do(delegate { box.Text = "a"; });
                    Assert.True(ui.WaitFor(() => list.Visible && Find<Label>(list).Any(l => l.Text == "Found 3 folders")));
                    Dictionary<string, FolderSuggestResultControl> results = ui.Do(() => Find<FolderSuggestResultControl>(list).ToDictionary(r => Path.GetFileName(r.Folder)));
                    Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, results.Keys.OrderBy(k => k).ToArray());

                    ui.Do(delegate
                    {
                        LinkLabel link = Find<LinkLabel>(results["Gamma"]).Single();
                        typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                    });
                    Assert.Equal(new[] { Path.Combine(root, "Beta", "Gamma") }, clicked.ToArray());
                    Assert.Equal(2, ui.Do(() => Find<FolderSuggestResultControl>(list).Count()));

                    // The next search disposes the items of the last one.
                    ui.Do(delegate { box.Text = "bet"; });
                    Assert.True(ui.WaitFor(() => results["Alpha"].IsDisposed && results["Beta"].IsDisposed));
                }
            }
            finally
            {
                TreeFiles.Delete(root);
            }
        }
    }
}
