using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dranefen.GUI;
using Xunit;

namespace Dranefen.Tests
{
    public class DropHelpersTests
    {
        private static string[] Dropped(object data, Dranefen.GUI.General.ImageDropDataTypes allowed)
        {
            DragEventArgs args = new DragEventArgs(data as IDataObject ?? new DataObject(data), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            return Dranefen.GUI.General.GetImageDropPaths(args, allowed).Select(Path.GetFileName).OrderBy(f => f).ToArray();
        }

        [Fact]
        public void TurnsDroppedFilesPathListsAndTreeNodesIntoImagePaths()
        {
            string root = TreeFiles.Make();
            string alpha = Path.Combine(root, "Alpha");
            string beta = Path.Combine(root, "Beta", "b1.png");
            try
            {
                // A dropped folder gives its own pictures, a dropped picture itself, other files nothing.
                DataObject files = new DataObject(DataFormats.FileDrop, new[] { alpha, beta, Path.Combine(root, "Empty", "notes.txt") });
                Assert.Equal(new[] { "a1.png", "a2.png", "b1.png" }, Dropped(files, Dranefen.GUI.General.ImageDropDataTypes.All));
                Assert.Empty(Dropped(files, Dranefen.GUI.General.ImageDropDataTypes.Path));
                Assert.Equal(new[] { "a1.png", "a2.png", "b1.png" }, Dropped(files, Dranefen.GUI.General.ImageDropDataTypes.SystemFileDrop));

                Assert.Equal(new[] { "b1.png" }, Dropped(new List<string> { beta }, Dranefen.GUI.General.ImageDropDataTypes.PathsList));

                GraphicTreeView tree = new GraphicTreeView();
                FolderTreeNode node = new FolderTreeNode(new RootFolderTreeNode(alpha, new[] { "*.png" }, ThreadPriority.Normal));
                tree.Nodes.Add(node);
                node.Select();
                GraphicTreeDragNodeEventArgs dragged = new GraphicTreeDragNodeEventArgs(node, tree.Selection, null);
                Assert.Equal(new[] { "a1.png", "a2.png" }, Dropped(dragged, Dranefen.GUI.General.ImageDropDataTypes.DirectoryNode));
            }
            finally
            {
                TreeFiles.Delete(root);
            }
        }
    }
}
