using System.Windows.Forms;
using System.Threading;

namespace Dranefen.GUI
{
    /// <summary>
    /// Represents a folder in a CategorizedFileBrowser's DirectoryTreeView.
    /// </summary>
    public sealed class ChildFolderTreeNode : BaseFolderTreeNode
    {
        RootFolderTreeNode mRootFolder;

        BaseFolderTreeNode mParentFolder;
        /// <summary>
        /// The direct parent folder of this ChildFolderTreeNode instance.
        /// </summary>
        internal BaseFolderTreeNode ParentFolderNode
        {
            get { return this.mParentFolder; }
        }

        /// <summary>
        /// Creates a new instance of the ChildFolderTreeNode class.
        /// </summary>
        /// <param name="rootFolder">The root folder this folder is in.</param>
        /// <param name="parentFolder">The direct parent folder of this folder.</param>
        /// <param name="path">The path of the folder.</param>
        /// <param name="patterns">The file patterns of the folder.</param>
        public ChildFolderTreeNode(RootFolderTreeNode rootFolder, BaseFolderTreeNode parentFolder, string path, string[] patterns)
            : base(path, patterns)
        {
            this.mRootFolder = rootFolder;
            this.mParentFolder = parentFolder;
        }

        internal RootFolderTreeNode RootFolder
        {
            get { return this.mRootFolder; }
        }

        private Thread LoaderThread;

        internal void BeginLoadingChildren()
        {
            bool shouldLoad = false;
            lock (this)
            {
                // Only a node in the ClosestChildrenLoaded state moves to StartedLoadingChildren.
                // The check and the switch happen under the lock, so concurrent callers start at
                // most one loader.
                if (this.LoadingState == NodeLoadingState.ClosestChildrenLoaded)
                {
                    this.LoadingState = NodeLoadingState.StartedLoadingChildren;
                    shouldLoad = true;
                }
            }

            if (shouldLoad)
            {
                // Cancels any previous loader on this node and, recursively, on its child nodes
                // before the new thread starts.
                StopLoadingChildren();
                this.LoaderThread = new Thread(delegate(object oargs)
                {
                    object[] args = oargs as object[];
                    this.CreateChildren(args[0] as ChildFolderTreeNode, (int)args[1]);
                });

                LoaderThread.Priority = RootFolder.LoadingPriority;

                // The node and its depth at start are passed as the thread argument, so the worker
                // does not read them from the tree while it runs.
                this.LoaderThread.Start(new object[] { this, this.Depth });
            }
        }

        internal void StopLoadingChildren()
        {
            if (this.LoaderThread != null)
            {
                // Abort is followed by a Join capped at 3000 ms, so the caller can block for up to
                // 3 seconds per node; if the thread has not ended by then, it is dropped and not
                // awaited further.
                this.LoaderThread.Abort();
                this.LoaderThread.Join(3000);
                this.LoaderThread = null;
            }

            lock (this)
            {
                // The child list is walked under the same lock that guards LoadingState, and each
                // child's loader is stopped in turn.
                if (this.ChildNodes != null)
                {
                    foreach (ChildFolderTreeNode folder in this.ChildNodes)
                    {
                        folder.StopLoadingChildren();
                    }
                }
            }
        }
    }
}
