using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using Dranefen.General;
using Dranefen.General.Threading;
using Dranefen.Thumbnails;
using Dranefen.Skin;

namespace Dranefen.GUI
{
    /// <summary>
    /// Extended TreeNode that allows to load sub folder info
    /// </summary>
    public sealed class FolderTreeNode : GraphicTreeNode, IDisposable
    {
        /// <summary>
        /// Base folder node that is stored in the FolderTreeView
        /// </summary>
        BaseFolderTreeNode node;

        /// <summary>
        /// Small image was already loaded for folder node at current display time
        /// </summary>
        internal bool SmallLoaded;

        /// <summary>
        /// Medium image was already loaded for folder node at current display time
        /// </summary>
        internal bool MediumLoaded;

        /// <summary>
        /// Large image was already loaded for folder node at current display time
        /// </summary>
        internal bool LargeLoaded;

        /// <summary>
        /// Flag indicating if we are loading images (so no duplicate queue events)
        /// </summary>
        internal bool IsRequestingImages;
        
        /// <summary>
        /// Flag indicating if we finished loading images (so not to load again)
        /// </summary>
        internal bool HasLoaded;

        /// <summary>
        /// Loaded small image for the given node if available
        /// </summary>
        internal Bitmap SmallImage;

        /// <summary>
        /// Loaded medium image for the given node if available
        /// </summary>
        internal Bitmap MediumImage;

        /// <summary>
        /// Loaded large image for the given node if available
        /// </summary>
        internal Bitmap LargeImage;


        /// <summary>
        /// Initializate new instance of FolderTreeNode wrapper class for the requested node
        /// </summary>
        /// <param name="folderNode"></param>
        public FolderTreeNode(BaseFolderTreeNode folderNode)
            : base(new DirectoryInfo(folderNode.Path).Name)
        {
            this.node = folderNode;
            this.node.ChildNodeMetaDetailsLoaded += delegate(object sender, TreeNodeEventArgs e)
            {
            };
            this.node.NodeLoadedClosestChildren += new EventHandler<TreeNodeEventArgs>(OnChildLoaded);
            this.node.NodeSubFolderAdded += new EventHandler<TreeNodeEventArgs>(OnSubFolderAdded);
            this.node.RequestingChildNodeDetails += new EventHandler<FolderDataEventArgs>(OnRequestingChildData);
            this.node.NodeCompletedLoadingChildren += new EventHandler<TreeNodeEventArgs>(delegate(object sender, TreeNodeEventArgs e)
            {
                // The folder data is assumed to be ExtendedFolderData, since it comes from the
                // extended cache collection; cached images are reused so collages need not be
                // rebuilt.
                ExtendedFolderData data = e.Node.FolderData as ExtendedFolderData;
                if (data.SmallImage != null)
                    SmallImage = data.SmallImage;

                if (data.MediumImage != null)
                    MediumImage = data.MediumImage;

                if (data.LargeImage != null)
                    LargeImage = data.LargeImage;

                // Restores the expanded state remembered in the cache from a previous session.
                if (data.IsExpanded)
                    this.Expand();

                // Must be set before the refresh so UpdateNodeImage no longer returns early.
                HasLoaded = true;

                (TreeView as FolderTreeView).UpdateNodeImage(this);
            });
            this.node.StartedLoadingChildren += new EventHandler<TreeNodeEventArgs>(OnStartedLoadingChildren);
            this.node.ContentChanged += new EventHandler<TreeNodeEventArgs>(delegate(object sender, TreeNodeEventArgs e)
            {
                // Content changes keep the logical node but drop the cached images, so collages
                // are rebuilt on next display.
                ResetNode(false);
            });
            this.node.NodeRemoved += new EventHandler<TreeNodeEventArgs>(delegate(object sender, TreeNodeEventArgs e)
            {
                // Raised on the loader's thread like the other loader events, so the node is
                // removed on the UI thread.
                if (Parent != null)
                    Dranefen.General.InvokeManager.Generic.InvokeMethod(TreeView, delegate()
                    {
                        if (Parent != null)
                            Parent.Nodes.Remove(this);
                    });
            });

            // Set our default back color
            BackColor = Color.FromArgb(248, 248, 248);
        }

        /// <summary>
        /// Starts updating the GUI when loading children started (means we have cleared children node already done loading state)
        /// </summary>
        /// <param name="sender">The instance for which the event was raised</param>
        /// <param name="e">Arguments for the calling tree node</param>
        void OnStartedLoadingChildren(object sender, TreeNodeEventArgs e)
        {
            // Loader events arrive on background threads, so the handler re-runs itself on the UI
            // thread before touching Nodes.
            if (TreeView.InvokeRequired)
            {
                TreeView.Invoke(new EventHandler<TreeNodeEventArgs>(this.OnStartedLoadingChildren), new object[] { sender, e });
                return;
            }
            else
            {
                if (Nodes != null)
                    Nodes.Clear();
            }
        }

        /// <summary>
        /// Requesting the child details to be set for the given node based on shared details or (sub)folder content based ones
        /// </summary>
        /// <param name="sender">The instance requesting child node details</param>
        /// <param name="e">Relevant details from the request</param>
        void OnRequestingChildData(object sender, FolderDataEventArgs e)
        {
            FolderTreeView tree = TreeView as FolderTreeView;
            // Fills the folder details from the cache keyed by path and patterns; the tree's cache
            // must be set through CacheFolder before loading starts.
            e.FolderData = tree.CachedFolders.GetFolder(e.Node.Path, e.Node.Patterns);
        }

        /// <summary>
        /// Empty handler for the NodeLoadedClosestChildren event
        /// </summary>
        /// <param name="sender">The instance for which the even was raised</param>
        /// <param name="e">Arguments for the calling tree node</param>
        void OnChildLoaded(object sender, TreeNodeEventArgs e) { }

        /// <summary>
        /// Adds a new sub folder node to the current one
        /// </summary>
        /// <param name="sender">The instance for which the event was raised</param>
        /// <param name="e">New information from the loaded sub folder node</param>
        void OnSubFolderAdded(object sender, TreeNodeEventArgs e)
        {
            // Same marshalling as above; FolderTreeNode instances must be created and added on the
            // UI thread.
            if (TreeView.InvokeRequired)
            {
                TreeView.Invoke(new EventHandler<TreeNodeEventArgs>(this.OnSubFolderAdded), new object[] { sender, e }); 
                return;
            }
            FolderTreeNode node = new FolderTreeNode(e.Node);
            Nodes.Add(node);
        }

        /// <summary>
        /// Refresh node would be different than ResetNode as mainly requests real time state update
        /// </summary>
        public void RefreshNode()
        {
            ResetNode(true);
        }

        /// <summary>
        /// Clears up the display information allowing for node duplication to be made
        /// </summary>
        /// <param name="forRealRefresh">If the reset request is due to an explicit user refresh</param>
        private void ResetNode(bool forRealRefresh)
        {
            // Only an explicit refresh also reloads the logical node; a content change just clears
            // images.
            if (forRealRefresh)
                node.UpdateNode();

            SmallLoaded = MediumLoaded = LargeLoaded = false;
            SmallImage = null;
            MediumImage = null;
            LargeImage = null;
            (TreeView as FolderTreeView).UpdateNodeImage(this);
        }

        /// <summary>
        /// Expand the given node for current user
        /// </summary>
        public override void Expand()
        {
            base.Expand();
            
            // Folder data may not be present yet while the node is loading, so expansion state is
            // stored only when available.
            ExtendedFolderData folderData = getFolderData(this);
            if (folderData != null)
                folderData.IsExpanded = true;
        }

        /// <summary>
        /// Collapse the given node for current user
        /// </summary>
        /// <param name="ignoreChildren"></param>
        public override void Collapse(bool ignoreChildren)
        {
            base.Collapse(ignoreChildren);
            // As in Expand, folder data may not be present yet while the node is loading.
            ExtendedFolderData folderData = getFolderData(this);
            if (folderData != null)
                folderData.IsExpanded = false;
        }

        /// <summary>
        /// Get folder data wrapper object for the given node if we have one
        /// </summary>
        /// <param name="node">Node for which we want to see if we have folder data information</param>
        /// <returns>Extended folder data wrapper object</returns>
        private ExtendedFolderData getFolderData(FolderTreeNode node)
        {
            return node.LogicalNode.FolderData as ExtendedFolderData;
        }

        /// <summary>
        /// Getter for the folder node wrapped by this tree view node
        /// </summary>
        public BaseFolderTreeNode LogicalNode
        {
            get { return node; }
        }

        /// <summary>
        /// Shortcut to Dispose() for the current image if available
        /// </summary>
        public void Dispose()
        {
            if (SmallImage != null)
                SmallImage.Dispose();
            SmallImage = null;

            if (MediumImage != null)
                MediumImage.Dispose();
            MediumImage = null;

            if (LargeImage != null)
                LargeImage.Dispose();
            LargeImage = null;
        }
        
        /// <summary>
        /// Get a list of the children files for the current node taking into account different properties - used for 
        /// getting the files for the current selection
        /// </summary>
        /// <param name="includeChildren">Do we want to move recursively towards the child nodes</param>
        public System.Collections.Generic.List<string> GetFilesList(bool includeChildren)
        {
            // Lists this folder alone and recurses through the child tree nodes, so only
            // subfolders already loaded into the tree are included.
            List<string> result = Dranefen.General.Files.ListFilesRaw(LogicalNode.Path, LogicalNode.Patterns, SearchOption.TopDirectoryOnly);

            if (includeChildren)
                foreach (FolderTreeNode child in Nodes)
                    result.AddRange(child.GetFilesList(true));

            return result;
        }

        /// <summary>
        /// Wrapper on FolderData property
        /// </summary>
        /// <returns>Extended folder data attached to the current tree view node</returns>
        internal ExtendedFolderData GetFolderData()
        {
            return node.FolderData as ExtendedFolderData;
        }
    }

    /// <summary>
    /// Special tree view class created for folder browing based on a "root" folder - the root can be some "My Computer"
    /// like or a drive / folder root path
    /// </summary>
    public sealed class FolderTreeView : GraphicTreeView
    {
        /// <summary>
        /// Collection of "root" folder nodes that start the collection of the tree 
        /// </summary>
        List<RootFolderTreeNode> rootFolders = new List<RootFolderTreeNode>();

        /// <summary>
        /// Used to queue image loads for each specific sub folder - this way we are not loading images 
        /// for all folders, only the visible ones
        /// </summary>
        ThreadQueueManager imagesLoader = new ThreadQueueManager(1);

        /// <summary>
        /// Buffer between status changes and GUI update mechanism
        /// </summary>
        OnIdleUpdateList<FolderTreeNode> loadingStateChanges = new OnIdleUpdateList<FolderTreeNode>();
        
        /// <summary>
        /// Actual key to the folder tree cache collection
        /// </summary>
        ExtendedCachedFoldersCollection cachedFolders;
        
        /// <summary>
        /// Folder tree nodes cache folder
        /// </summary>
        string cacheFolder;

        /// <summary>
        /// Storage for big fonts to use for doubling actual font size
        /// </summary>
        Font zoomedFont;

        /// <summary>
        /// Storage for big fonts to use for doubling actual font size
        /// </summary>
        Font zoomedFontForPath;

        /// <summary>
        /// Where should we store the cache for this folder tree node
        /// </summary>
        public string CacheFolder
        {
            get { return cacheFolder; }
            set
            {
                cacheFolder = value;
                // A null or empty value stores the path but keeps the previous cache collection.
                if (!String.IsNullOrEmpty(value))
                {
                    if (!Directory.Exists(cacheFolder))
                        Directory.CreateDirectory(cacheFolder);

                    cachedFolders = new ExtendedCachedFoldersCollection(value);
                }
            }
        }

        /// <summary>
        /// Initialize an instance of FolderTreeView class
        /// </summary>
        public FolderTreeView()
        {
            // Loading state changes are batched and processed at most every 100 ms.
            loadingStateChanges.Interval = 100;
            loadingStateChanges.Update += new EventHandler(OnProcessLoadingStateUpdate);
        }

        /// <summary>
        /// Wrapper for the folder data access to some cached information
        /// </summary>
        /// <returns>Cached folders extended collection containing all extra caced infomration</returns>
        internal ExtendedCachedFoldersCollection CachedFolders
        {
            get { return cachedFolders; }
        }

        /// <summary>
        /// Notification about loading details notification change - this would be shown on the nodes 
        /// once we handled the cached notification changes
        /// </summary>
        /// <param name="sender">The collection notification changes</param>
        /// <param name="e">Not used</param>
        void OnProcessLoadingStateUpdate(object sender, EventArgs e)
        {
            // Only nodes that are still visible and not fully loaded are notified; fully loaded or
            // root nodes need nothing.
            foreach (FolderTreeNode node in loadingStateChanges)
            {
                if (node.IsVisible) // only for visible nodes
                {
                    if (node.LogicalNode.LoadingState != NodeLoadingState.Full && node.LogicalNode is ChildFolderTreeNode)
                        (node.LogicalNode as ChildFolderTreeNode).BeginLoadingChildren();
                }
            }
        }

        /// <summary>
        /// Get the small image for the given node
        /// </summary>
        /// <param name="node">Graphic tree node instance</param>
        void GetSmallImage(FolderTreeNode node)
        {
            if (node.SmallLoaded)
                return;

            List<string> files = node.LogicalNode.FolderData.Files;
            Bitmap result = new Bitmap(32, 32);
            // The last argument caps how many files go into the collage: 1 tile for small, 4 for
            // medium, 9 for large.
            GetCompositeImage(files, ref result, 1);

            // A null result means the folder has no files; only a real collage is stored back into
            // the folder data so it can be cached.
            if (result != null)
            {
                node.SmallImage = result;
                getImageData(node).SmallImage = node.SmallImage;
            }
            else
                node.SmallImage = Skin.Skin.Skin_FolderTreeViewImageBackground_SmallEmpty;

            node.SmallLoaded = true;
            UpdateNodeImage(node);
        }

        /// <summary>
        /// Get the medium image for the given node
        /// </summary>
        /// <param name="node">Graphic tree node instance</param>
        void GetMediumImage(FolderTreeNode node)
        {
            if (node.MediumLoaded)
                return;

            List<string> files = node.LogicalNode.FolderData.Files;
            Bitmap result = new Bitmap(64, 64);
            GetCompositeImage(files, ref result, 4);

            if (result != null)
            {
                node.MediumImage = result;
                getImageData(node).MediumImage = node.MediumImage;
            }
            else
                node.MediumImage = Skin.Skin.Skin_FolderTreeViewImageBackground_MediumEmpty;

            node.MediumLoaded = true;
            UpdateNodeImage(node);
        }

        /// <summary>
        /// Get the large image for the given node
        /// </summary>
        /// <param name="node">Graphic tree node instance</param>
        void GetLargeImage(FolderTreeNode node)
        {
            if (node.LargeLoaded)
                return;

            List<string> files = node.LogicalNode.FolderData.Files;
            Bitmap result = new Bitmap(128, 128);
            GetCompositeImage(files, ref result, 9);

            if (result != null)
            {
                node.LargeImage = result;
                getImageData(node).LargeImage = node.LargeImage;
            }
            else
                node.LargeImage = Skin.Skin.Skin_FolderTreeViewImageBackground_LargeEmpty;

            node.LargeLoaded = true;
            UpdateNodeImage(node);
        }

        /// <summary>
        /// Storage for updating the folder data class icons when we have cached information available for the given node
        /// </summary>
        /// <param name="node">Current graphic tree node instance</param>
        /// <returns>Extended folder data wrapper for the current folder path</returns>
        ExtendedFolderData getImageData(FolderTreeNode node)
        {
            return node.LogicalNode.FolderData as ExtendedFolderData;
        }

        /// <summary>
        /// Create a new composite image on base the folder thumbnails - which are the folder icons for this node
        /// </summary>
        /// <param name="files"></param>
        /// <param name="resultImage"></param>
        /// <param name="maxFiles"></param>
        private void GetCompositeImage(List<string> files, ref Bitmap resultImage, int maxFiles)
        {
            // The target size picks the outline and background: up to 32 wide is small, up to 64
            // medium, anything larger uses the large set.
            Size dize = resultImage.Size;
            int fileLen = files.Count;
            Bitmap background = null;
            int outlineSize = 0;

            if (dize.Width <= 32)
            {
                outlineSize = 3;
                background = Skin.Skin.Skin_FolderTreeViewImageBackground_Small;
            }
            else if (dize.Width <= 64)
            {
                outlineSize = 6;
                background = Skin.Skin.Skin_FolderTreeViewImageBackground_Medium;
            }
            else
            {
                outlineSize = 10;
                background = Skin.Skin.Skin_FolderTreeViewImageBackground_Large;
            }

            // remove the outlines
            dize.Width -= outlineSize * 2;
            dize.Height -= outlineSize * 2;

            fileLen = fileLen > maxFiles ? maxFiles : fileLen;
            // Grid side derived from the capped file count: 1 file gives 1x1, 4 files give 2x2, 9
            // files give 3x3. A count that is not a perfect square rounds the side down, e.g. 5
            // files give sqrt 2.23, so 1 after the minus one, then plus one again, so 2x2 and only
            // the first 4 files are drawn.
            int gridLen = (int)Math.Sqrt(fileLen) - 1;

            // The square-root check compares the count with its own root, which equals it only for
            // 0 and 1, so for any count above 1 the minus one above is undone here; for 1 the grid
            // would be 0 and is lifted back to 1.
            if ((fileLen != Math.Sqrt(fileLen)) || (gridLen <= 0))
                gridLen += 1;

            if (fileLen > 0)
            {
                using (Graphics g = Graphics.FromImage(resultImage))
                {
                    g.DrawImageUnscaled(background, Point.Empty);
                    // Loop runs gridLen squared times, which never exceeds the capped file count,
                    // so files[i] stays in range.
                    for (int i = 0; i < gridLen * gridLen; i++)
                    {
                        // Tiles split the area inside the outline evenly; for the 128 pixel image
                        // the outline is 10, leaving 108, so a 3x3 grid gives 36 pixel tiles.
                        Size tileSize = new Size(dize.Width / gridLen, dize.Height / gridLen);
                        string path = ThumbnailsManager.GetThumbnail(files[i], new Size(128, 128)).ThumbnailPath;

                        ThumbnailAttributes attr = new ThumbnailAttributes(tileSize, ThumbnailFitTypes.NoUpscaling);
                        // Tiles fill row by row: i modulo gridLen picks the column, i divided by
                        // gridLen picks the row, both offset by the outline.
                        Point pos = new Point(((i % gridLen) * tileSize.Width) + outlineSize, ((i / gridLen) * tileSize.Height) + outlineSize);
                        try
                        {
                            // A thumbnail that cannot be read or drawn is skipped, leaving that
                            // tile showing the background, so one bad file does not stop the
                            // collage.
                            Bitmap bmp = ThumbnailCreator.FromFile(path, attr, true);
                            g.DrawImage(bmp, new Rectangle(pos, tileSize));

                            bmp.Dispose();
                            bmp = null;
                        }
                        catch { }
                    }
                }
            }
            else
                resultImage = null;
        }

        /// <summary>
        /// Method called to load the proper image thumbnails - by queuing requests on a single background thread
        /// </summary>
        /// <param name="state"></param>
        void LoadImages(QueuedThreadState state)
        {
            // Runs on the single image loader thread; the node was queued as the only element of
            // the parameter array.
            FolderTreeNode ftn = ((object[])state.Parameters)[0] as FolderTreeNode;
            // Nodes scrolled out of view since queuing are skipped, but their request flag is
            // still cleared below so they can queue again.
            if (ftn.IsVisible)
            {
                // Only the size matching the current item height is built, mirroring the choice in
                // UpdateNodeImage.
                if (ItemHeight <= 32 && ftn.SmallImage == null)
                    GetSmallImage(ftn);
                else
                {
                    if (ItemHeight <= 64 && ftn.MediumImage == null)
                        GetMediumImage(ftn);
                    else
                        if (ftn.LargeImage == null && ftn.LargeImage == null)
                            GetLargeImage(ftn);
                }
            }
            // Clearing the flag before refreshing lets UpdateNodeImage queue another request if
            // the image is still missing.
            ftn.IsRequestingImages = false;
            UpdateNodeImage(ftn);
        }

        /// <summary>
        /// Verify if we can update the image for display
        /// </summary>
        /// <param name="node"></param>
        internal void UpdateNodeImage(FolderTreeNode node)
        {
            // Nodes whose children are still loading keep their current image; the
            // completed-loading handler sets HasLoaded and refreshes.
            if (!node.HasLoaded)
                return;

            Bitmap image = null;

            if (ItemHeight <= 32)
                image = node.SmallImage;
            else
                if (ItemHeight <= 64)
                    image = node.MediumImage;
                else
                    image = node.LargeImage;

            if (image != null)
                node.Image = image;
            else
            {
                // show an empty image while loading the proper one (if this is the first time visible)
                if (ItemHeight <= 32)
                    node.Image = Skin.Skin.Skin_FolderTreeViewImageBackground_SmallEmpty;
                else if (ItemHeight <= 64)
                    node.Image = Skin.Skin.Skin_FolderTreeViewImageBackground_MediumEmpty;
                else
                    node.Image = Skin.Skin.Skin_FolderTreeViewImageBackground_LargeEmpty;

                // The flag keeps a node in the queue at most once, since drawing calls this
                // repeatedly while the image is missing.
                if (!node.IsRequestingImages)
                {
                    node.IsRequestingImages = true;
                    this.imagesLoader.EnqueueThread(new QueuedThreadStart(LoadImages), new object[] { node });
                }
            }
        }

        /// <summary>
        /// Clears up the resources allocated within the current collection
        /// </summary>
        /// <param name="disposing">Are we disposing the objects or garbage collection is working on the current object</param>
        protected override void Dispose(bool disposing)
        {
            // free images queue if we adorted the load
            Abort();
            foreach (RootFolderTreeNode root in rootFolders)
                root.StopFollowingDisk();

            // abort all images queued for loading (part of the image queue)
            this.imagesLoader.Abort(AbortMethods.ActiveAndQueued, true);

            // clear garbage elements from the notification update
            this.loadingStateChanges.Cancel();

            // call the base dispose
            base.Dispose(disposing);
        }        

        /// <summary>
        /// Additional drawing method that allows drawing extra information concerning the current thread state
        /// </summary>
        /// <param name="e">Graphic draw event information including bounds and graphic device item</param>
        protected override void OnDrawNode(GraphicTreeDrawNodeEventArgs e)
        {
            FolderTreeNode node = e.Node as FolderTreeNode;
            
            // if we are reloading the folder information we are showing this
            if (node.LogicalNode.LoadingState == NodeLoadingState.Full)
                UpdateNodeImage(node);
            else if (!this.loadingStateChanges.Contains(node))
                this.loadingStateChanges.Add(node);

            // if we are loading the node or its children we show a new image here
            if (node.LogicalNode.LoadingState != NodeLoadingState.Full || node.IsRequestingImages)
                e.Graphics.DrawImage(Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_ProcessingSubFolders, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Height, e.Bounds.Height));

            base.OnDrawNode(e);
        }

        /// <summary>
        /// Show the ToolTip with extra information
        /// </summary>
        /// <param name="node">Graphic tree node with requested tool tip</param>
        protected override void OnShowNodeToolTip(GraphicTreeNode node)
        {
            FolderTreeNode ftn = node as FolderTreeNode;
            NodesToolTip.SetToolTip(this, ftn.LogicalNode.Path);
        }

        /// <summary>
        /// Zoom on the folder names instead of the full path
        /// </summary>
        /// <param name="node">Graphic tree node for which we are drawing the text</param>
        /// <param name="e">Paint event arguments</param>
        /// <param name="foreColor">Fore color - can we be different from node's fore color</param>
        /// <param name="textBox">Node's textbox</param>
        protected override void OnDrawNodeText(GraphicTreeNode node, PaintEventArgs e, Color foreColor, Rectangle textBox)
        {
            // Top-level nodes draw two lines: the folder name in a font 10% larger on the upper
            // half and the full path in a font 20% smaller on the lower half.
            if (node.Parent.IsRoot)
            {
                if (this.zoomedFont == null)
                    this.zoomedFont = new Font(this.Font.FontFamily, (float)this.Font.Size * 1.1f);

                if (this.zoomedFontForPath == null)
                    this.zoomedFontForPath = new Font(node.Font == null ? this.Font.FontFamily: node.Font.FontFamily, (float)this.Font.Size * 0.8f);

                FolderTreeNode ftn = node as FolderTreeNode;

                TextFormatFlags flags = TextFormatFlags.Bottom | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
                // Both text boxes stretch to the control's right edge minus the scroll bar, so
                // long names and paths end in an ellipsis there.
                Rectangle nameBox = new Rectangle(textBox.X, textBox.Y, this.Width - textBox.X - SystemInformation.VerticalScrollBarWidth, (int)(textBox.Height / 2));
                Rectangle pathBox = new Rectangle(textBox.X, textBox.Y + (int)(textBox.Height / 2), this.Width - textBox.X - SystemInformation.VerticalScrollBarWidth, (int)(textBox.Height / 2));

                TextRenderer.DrawText(e.Graphics, node.Text, this.zoomedFont, nameBox, foreColor, flags);
                // The path line is aligned to the top of its half so the two lines sit close
                // together.
                flags &= ~TextFormatFlags.Bottom; // remove Bottom flag;
                flags |= TextFormatFlags.Top;
                TextRenderer.DrawText(e.Graphics, ftn.LogicalNode.Path, this.zoomedFontForPath, pathBox, foreColor, flags);
            }
            else
                base.OnDrawNodeText(node, e, foreColor, textBox);
        }

        /// <summary>
        /// Set the size of the text box to be bigger directly
        /// </summary>
        /// <param name="node">Tree node from which we need the text</param>
        /// <param name="g">Graphic device</param>
        /// <returns>TextBox size - to be increased if given</returns>
        protected override Size GetNodeTextBoxSize(GraphicTreeNode node, Graphics g)
        {
            // The wider of name and path sets the width; until the zoomed fonts exist after the
            // first text draw, the base size is used.
            if (node.Parent.IsRoot && this.zoomedFont != null && this.zoomedFontForPath != null)
            {
                FolderTreeNode ftn = node as FolderTreeNode;

                int width1 = TextRenderer.MeasureText(g, node.Text, this.zoomedFont).Width;
                int width2 = TextRenderer.MeasureText(g, ftn.LogicalNode.Path, this.zoomedFontForPath).Width;
                return new Size(Math.Max(width1, width2), this.ItemHeight);
            }
            else
                return base.GetNodeTextBoxSize(node, g);
        }

        /// <summary>
        /// Add a new root folder to the current collection - this is the root of a simple folder tree
        /// </summary>
        /// <param name="root">Root folder - can be drive root or any folder</param>
        /// <param name="patterns">Filter patterns that are used to return folders</param>
        /// <param name="maxLoadingDepth">Maximum depth to go down with loading children</param>
        /// <param name="loadAll">Do we load empty folders or not through this recursion</param>
        public void AddRoot(string root, string[] patterns, int maxLoadingDepth, bool loadAll)
        {
            // Begin Critical Section
            lock (this)
            {
                RootFolderTreeNode folder = new RootFolderTreeNode(root, patterns, System.Threading.ThreadPriority.BelowNormal);
                // A root that fails to load is removed from the tree before listeners are told, so
                // they see it gone.
                folder.NodeLoadingFailed += new EventHandler<TreeNodeFailureEventArgs>(delegate(object sender, TreeNodeFailureEventArgs e)
                {
                    RootFolderTreeNode rootFolder = e.Node as RootFolderTreeNode;

                    // Raised on the loader thread, so the tree is changed on the UI thread.
                    Dranefen.General.InvokeManager.Generic.InvokeMethod(this, delegate()
                    {
                        RemoveRoot(rootFolder.Path);
                        OnNodeRootLoadingFailed(this, new RootNodeLoadingFailedEventArgs(rootFolder, e.Error));
                    });
                });
                folder.MaxLoadingDepth = maxLoadingDepth;
                folder.LoadEmptyFolders = loadAll;
                rootFolders.Add(folder);

                FolderTreeNode node = new FolderTreeNode(folder);
                // Roots count as loaded at once, so they show images without waiting for the
                // completed-loading event.
                Nodes.Add(node);
                node.HasLoaded = true;

                // Loading begins only after the node is in the tree, so events raised by the
                // loader find a TreeView to marshal through.
                folder.BeginLoading();
            }
            // End Critical Section
        }

        /// <summary>
        /// Remove the folder tree root based on the root's folder - this must match the original folder path
        /// </summary>
        /// <param name="root">Root path to search for</param>
        public void RemoveRoot(string root)
        {
            // Begin Critical Section
            lock (this)
            {
                DirectoryInfo dirRoot = new DirectoryInfo(root);

                foreach (FolderTreeNode folder in Nodes)
                {
                    // Paths compare by full name, so relative and absolute forms of the same
                    // folder match; the first match ends the loop, so the collection is not
                    // enumerated after removal.
                    if (new DirectoryInfo(folder.LogicalNode.Path).FullName == dirRoot.FullName)
                    {
                        Nodes.Remove(folder);
                        rootFolders.Remove(folder.LogicalNode as RootFolderTreeNode);
                        (folder.LogicalNode as RootFolderTreeNode).StopFollowingDisk();
                        return;
                    }
                }
            }
            // End Critical Section
        }

        /// <summary>
        /// Clear up roots collection
        /// </summary>
        public void ClearRoots()
        {
            // Begin Critical Section
            lock (this)
            {
                foreach (RootFolderTreeNode root in rootFolders)
                    root.StopFollowingDisk();
                rootFolders.Clear();
                Nodes.Clear();
            }
            // End Critical Section
        }

        /// <summary>
        /// Abort all loading requests for compeltion
        /// </summary>
        public void Abort()
        {
            // Begin Critical Section
            lock (this)
            {
                // Stops folder loading on each root, then drops queued image loads and pending
                // state updates.
                foreach (RootFolderTreeNode node in rootFolders)
                    node.AbortLoading();

                this.imagesLoader.Abort(AbortMethods.ActiveAndQueued, true);
                this.loadingStateChanges.Cancel();
            }
            // End Critical Section
        }

        /// <summary>
        /// Get all the roots of the current collection
        /// </summary>
        /// <returns>List of root names</returns>
        public List<string> GetRoots()
        {
            List<string> result = new List<string>();
            foreach (FolderTreeNode root in Nodes)
                result.Add(root.LogicalNode.Path);

            return result;
        }

        /// <summary>
        /// Get a list of the files for the current collection - might turn up with a long time to compute list if the 
        /// folder(s) structure is deep
        /// </summary>
        /// <returns></returns>
        public List<string> GetFilesList()
        {
            List<string> result = new List<string>();
            foreach (FolderTreeNode root in Nodes)
                result.AddRange(root.GetFilesList(true));

            return result;
        }

        /// <summary>
        /// Get a list of the files for the current selection - might be a time consuming operation if the user selected more 
        /// deeper sub folders
        /// </summary>
        /// <returns></returns>
        public List<string> GetSelectionFilesList()
        {
            List<string> result = new List<string>();
            // Each selected node includes its loaded subfolders, so selecting a parent and a child
            // lists the child's files twice.
            foreach (FolderTreeNode root in Selection)
                result.AddRange(root.GetFilesList(true));

            return result;
        }

        /// <summary>
        /// Flush cache changes to file - can be used to save changes incrementally
        /// </summary>
        public void FlushCacheChanges()
        {
            this.cachedFolders.SaveAll();
        }

        /// <summary>
        /// Compact the cache file if we think it needs this - flushing changes is otional
        /// </summary>
        public void CompactCacheFolder()
        {
            this.cachedFolders.RemoveInvalidFolders();
        }

        /// <summary>
        /// Event handling the deletion of some "root" folders from the current instance type
        /// </summary>
        public event EventHandler<RootNodeLoadingFailedEventArgs> RootsFailedToLoad;

        /// <summary>
        /// Sends notification for failed let down folder tree root to methods subscribed to the RootsFailedToLoad event
        /// </summary>
        /// <param name="sender">Current instance of the folder tree to send notifications</param>
        /// <param name="e">Argument for the current notification</param>
        void OnNodeRootLoadingFailed(object sender, RootNodeLoadingFailedEventArgs e)
        {
            if (this.RootsFailedToLoad != null)
                this.RootsFailedToLoad(sender, e);
        }
    }
}
