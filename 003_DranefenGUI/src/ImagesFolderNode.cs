/*
 * One folder row of the tree, or the invisible root when it has no parent. It holds its directory,
 * cached file data, layout position and children. Children are found lazily: the first paint of a
 * row queues its preview rendering and starts a one-shot timer that queues a subdirectory scan if
 * the row is still visible, and expanding scans synchronously. Subdirectories without matching
 * files are hidden, and their own subdirectories are attached in their place. _preCalculate
 * assigns positions, Draw paints visible rows, and Search and GetNext walk rows in display order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Dranefen.General;
using Dranefen.General.Threading;
using Dranefen.Thumbnails;

namespace Dranefen.GUI
{
	partial class ImageFoldersTreeView
	{
		/// <summary>
		/// Represents an ImageFolder node
		/// </summary>
		public class ImagesFolderNode : IDisposable
		{
			#region Fields

			private DirectoryInfo _directoryInfo;
			private ImagesFolderNode _parentNode;
			private ImageFoldersTreeView _host;
			/// <summary>
			/// Tree coordinates: X grows by LevelIndent per depth and Y by GuidesHeight per row;
			/// Draw adds VerticalOffset and subtracts HorizontallOffset.
			/// </summary>
			private Point _location;
			private bool _isPreviewLoaded;
			/// <summary>
			/// Set after the first scan even when that scan failed; later toggles do not rescan
			/// until RebuildFolder.
			/// </summary>
			private bool _isSubFoldersBuilded;
			private bool _isVisible;
			/// <summary>
			/// True while a scan runs; the Collapsed setter ignores changes during that time.
			/// </summary>
			private bool _isProcessingSubFolders;
			private bool _isHoveringCollapseHandle;
			/// <summary>
			/// One scan timer per row; cleared when the timer fires off-screen, so a later paint
			/// starts another one.
			/// </summary>
			private bool _loadingIsQueued;
			/// <summary>
			/// One queued preview job per row; cleared when the job runs off-screen, so a later
			/// paint queues it again.
			/// </summary>
			private bool _computePreview;
			private System.Threading.Timer _loadingTimer;
			private int _orAutosizedWidth;
			private List<ImagesFolderNode> _subFolders = new List<ImagesFolderNode>();
			/// <summary>
			/// New rows start collapsed.
			/// </summary>
			private bool _isCollapsed = true;

			#endregion //Fields

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="host">The host image view</param>
			public ImagesFolderNode(ImageFoldersTreeView host)
			{
				// A node built with only a host has no parent and is therefore a root.
				this._host = host;
			}

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="host">The host image view</param>
			/// <param name="parent">The parent node</param>
			public ImagesFolderNode(ImageFoldersTreeView host, ImagesFolderNode parent)
				: this(host)
			{
				// Only a root parent takes the node at once; other parents get it later through
				// AddFolder, after a scan has set its Info and checked its files. Parent is set
				// either way.
				this._parentNode = parent;
				if(parent.IsRoot)
					parent.AddFolder(this);
			}

			/// <summary>
			/// Unscaled, from _computeWidth.
			/// </summary>
			public int Width{ get { return this._orAutosizedWidth; } }

			#region Properties

			/// <summary>
			/// Gets the sub folders
			/// </summary>
			public List<ImagesFolderNode> SubFolders { get { return this._subFolders; } }

			/// <summary>
			/// Determines if this node is having children
			/// </summary>
			public bool IsHavingChildren { get { return this.SubFolders.Count > 0; } }

			/// <summary>
			/// Whether the preview for this folder is loaded
			/// </summary>
			public bool IsPreviewLoaded { get { return this._isPreviewLoaded; } }

			/// <summary>
			/// Whether this is a root folder
			/// </summary>
			public bool IsRoot { get { return this.Parent == null; } }

			/// <summary>
			/// Whether the sub folders are builded
			/// </summary>
			public bool IsSubFoldersBuilded { get { return this._isSubFoldersBuilded; } }

			/// <summary>
			/// whether it is processing subfolders
			/// </summary>
			public bool IsProcessingSubFolders { get { return this._isProcessingSubFolders; } }

			/// <summary>
			/// Whether this node is collapsed
			/// </summary>
			public bool Collapsed
			{
				get
				{
					return this._isCollapsed;
				}
				// Builds the subfolders on the calling thread if not built yet, then applies the
				// value and relayouts the host. It must not be set on the root, whose Parent is
				// null.
				set
				{
					this.__preFetchSubfolders(this.Info, this);
					if(!this._isProcessingSubFolders)
					{
						this._isCollapsed = value;
						this.Host._performAutoAdjust();
					}
				}
			}

			/// <summary>
			/// Gets the host ImageFoldersTreeView instance
			/// </summary>
			public ImageFoldersTreeView Host { get { return this._host; } }

			/// <summary>
			/// The visible location
			/// </summary>
			public Point Location { get { return this._location; } }

			/// <summary>
			/// The directory info of the directory that is related to this node
			/// </summary>
			public DirectoryInfo Info
			{
				get
				{
					return this._directoryInfo;
				}
				// Fetches the folder's cached data, which can scan the disk, marks the preview as
				// not loaded and remeasures the row width.
				set
				{
					this._directoryInfo = value;
					this._folderData = this.Host._cachedFoldersContainer.GetFolderData(value.FullName);
					this._isPreviewLoaded = false;
					this._computeWidth();
				}
			}

			/// <summary>
			/// Gets the preview Bitmap image
			/// </summary>
			public Bitmap FolderPreviewImage { get { return this._folderPreviewImage; } }

			/// <summary>
			/// Gets the parent of this node
			/// </summary>
			public ImagesFolderNode Parent { get { return this._parentNode; } }

			/// <summary>
			/// Whether this node is visible
			/// </summary>
			public bool IsVisible
			{
				get
				{
					// True when the row overlaps the view: with offset -300, Height 400 and
					// FolderHeight 100, rows with Y from 200 to 700.
					return (this.Location.Y + this.Host.FolderHeight >= (-1 * this.Host.VerticalOffset)
							&& this.Location.Y <= (-1 * this.Host.VerticalOffset) + this.Host.Height);
				}
			}

			/// <summary>
			/// Whether this node is complete visible
			/// </summary>
			public bool IsCompletelyVisible
			{
				get
				{
					// True only when the whole row fits: in the same case, Y from 300 to 600.
					return (this.Location.Y >= (-1 * this.Host.VerticalOffset) &&
							this.Location.Y + this.Host.FolderHeight <= (-1 * this.Host.VerticalOffset) + this.Host.Height);
				}
			}

			/// <summary>
			/// Determines if this node is selected
			/// </summary>
			public bool IsSelected
			{
				get
				{
					// Linear search through the host's selection list.
					return this.Host.Selection.Contains(this);
				}
			}

			/// <summary>
			/// Gets the title of this node (without the path)
			/// </summary>
			public string Title
			{
				get
				{
					return this.Info.Name;
				}
			}

			/// <summary>
			/// Gets the index of this node
			/// </summary>
			public int Index
			{
				get
				{
					// Position among siblings; IndexOf gives -1 for a node its parent does not
					// list.
					if(this.IsRoot)
						return 0;

					return this.Parent.IndexOfFolder(this);
				}
			}

			/// <summary>
			/// Gets the total index of this node (from all folders)
			/// </summary>
			public int TotalIndex
			{
				get
				{
					// A sum of sibling positions up the chain, not a row number: the third child
					// (2) of the second top-level row (1) gives 3.
					if(this.IsRoot)
						return 0;

					return this.Index + this.Parent.TotalIndex;
				}
			}

			/// <summary>
			/// Gets the count of pictures in this folder
			/// </summary>
			public int PicturesCount { get { return this._folderData == null ? 0 : this._folderData.__filesCount; } }

			private IImagesFolderNodeSelectionList SelectionEditor { get { return this.Host.Selection; } }
			#endregion //Properties

			#region Graphics Stuff

			private Bitmap _folderPreviewImage;

			private CachedFolderData _folderData;

			/// <summary>
			/// Runs on the host's queue thread. A row scrolled away since queuing clears
			/// _computePreview so that the next paint queues it again. The image is rendered at the
			/// unscaled NodeHeight and stretched to FolderHeight by Draw.
			/// </summary>
			private void _computePreviewImage(QueuedThreadState state)
			{
				if(!this.IsVisible)
				{
					this._computePreview = false;
					return;
				}

				this._isPreviewLoaded = true;
				this._folderPreviewImage = ImagesFolderNode.GeneratePreviewBitmap(this._folderData.__previewFilesPath, this.Host.NodeHeight);
				this.Host.Invalidate();
				this._isPreviewLoaded = true;
			}

			/// <summary>
			/// Generates a preview thumbnail from a set of images
			/// </summary>
			/// <param name="filePaths"></param>
			/// <param name="nodeHeight"></param>
			/// <returns></returns>
			public static Bitmap GeneratePreviewBitmap(string[] filePaths, int nodeHeight)
			{
				// A square bitmap of nodeHeight; a null or empty list gives the empty-folder
				// image.
				var pv = new Bitmap(nodeHeight, nodeHeight);
				using(Graphics pvg = Graphics.FromImage(pv))
				{
					Point drawPoint = new Point(6, 6);
					// Up to three pictures, each half the node height, go into fixed slots. For
					// height 100 they are 50 px at (25, 40), (40, 25) and (10, 10), drawn in that
					// order, so later ones overlap earlier ones.
					int pictureSize = (int)(nodeHeight * 0.5);
					if(filePaths == null || filePaths.Length == 0)
					{
						pvg.DrawImage(Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_EmptyFolder, new Rectangle(0, 0, nodeHeight, nodeHeight));
					}
					else
					{
						int max = 0;
						int pictUsed = 0;
						while(pictUsed < filePaths.Length)
						{
							try
							{
								if(pictUsed == 0)
								{
									drawPoint = new Point((nodeHeight - pictureSize) / 2, (int)(nodeHeight * 0.4));
									// Each picture is decoded from the thumbnail path returned for
									// a 128 × 128 request and disposed after drawing.
									using(var bmp = new Bitmap(ThumbnailsManager.GetThumbnail(filePaths[max], new Size(128, 128)).ThumbnailPath))
										ImagesFolderNode._drawPreviewImage(pvg, bmp, drawPoint, new Size(pictureSize, pictureSize), 0, nodeHeight);
								}
								else if(pictUsed == 1)
								{
									drawPoint = new Point((int)(nodeHeight * 0.4), (int)(nodeHeight * 0.25));
									using(var bmp = new Bitmap(ThumbnailsManager.GetThumbnail(filePaths[max], new Size(128, 128)).ThumbnailPath))
										ImagesFolderNode._drawPreviewImage(pvg, bmp, drawPoint, new Size(pictureSize, pictureSize), 0, nodeHeight);
								}
								else if(pictUsed == 2)
								{
									drawPoint = new Point((int)(nodeHeight * 0.1), (int)(nodeHeight * 0.1));
									using(var bmp = new Bitmap(ThumbnailsManager.GetThumbnail(filePaths[max], new Size(128, 128)).ThumbnailPath))
										ImagesFolderNode._drawPreviewImage(pvg, bmp, drawPoint, new Size(pictureSize, pictureSize), 0, nodeHeight);
								}
							}
							catch
							{
								// A file that fails to load gives its slot to the next file, while
								// max still advances, so the loop ends once every path has been
								// tried.
								pictUsed--;
							}

							max++;
							if(max >= filePaths.Length)
								break;

							drawPoint.X += 10;
							drawPoint.Y += 10;
							pictUsed++;
						}
					}
				}

				return pv;
			}

			private static void _drawPreviewImage(Graphics folderImageGraphics, Bitmap image, Point drawPoint, Size drawSize, int rotation, int h)
			{
				// Callers pass 0, so no rotation is applied.
				if(rotation != 0)
				{
					Matrix m = null;
					m = folderImageGraphics.Transform;
					m.RotateAt(rotation, new PointF(drawPoint.X + (drawSize.Width / 2), drawPoint.Y + (drawSize.Height / 2)));
					folderImageGraphics.Transform = m;
					m.Dispose();
				}

				// The backdrop frame is drawn larger than the picture: size 50 and h 100 give 50 /
				// 100 * 17 = 8.5, truncated to 8, so the frame is 66 × 66 starting 8 px up and
				// left.
				int adjustX = (int)(((float)drawSize.Width / (float)h) * 17);
				int adjustY = (int)(((float)drawSize.Height / (float)h) * 17);

				//drawing backgroundimage
				folderImageGraphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				folderImageGraphics.DrawImage(Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_PictureBackground,
							new Rectangle(
							drawPoint.X - adjustX,
							drawPoint.Y - adjustY,
							drawSize.Width + (adjustX * 2),
							drawSize.Height + (adjustY * 2)));

				folderImageGraphics.InterpolationMode = InterpolationMode.Bilinear;
				// The picture is zoomed and cropped to fill the slot.
				using(var thumb = ThumbnailCreator.FromImage(image, new ThumbnailAttributes(drawSize, ThumbnailFitTypes.ZoomAndCut)))
					folderImageGraphics.DrawImage(thumb, new Rectangle(drawPoint, drawSize));
				folderImageGraphics.ResetTransform();
			}
			#endregion //Graphics Stuff

			#region Methods

			/// <summary>
			/// Builds the sub folders of a node
			/// </summary>
			/// <param name="dirInfo"></param>
			/// <param name="node"></param>
			private void __preFetchSubfolders(DirectoryInfo dirInfo, ImagesFolderNode node)
			{
				DirectoryInfo[] subFolders;
				// A node its parent does not list is not displayed and is not scanned. In the
				// nested call below, `node` is the row that receives children while `this` is the
				// hidden folder being read.
				if(node.Parent.SubFolders.IndexOf(node) == -1)
					return;

				if(this._isSubFoldersBuilded)
					return;

				// Marks the scan as running so that Collapsed ignores changes meanwhile.
				this._isProcessingSubFolders = true;
				try
				{
					// Errors such as denied access are swallowed, leaving the children found so
					// far; the node is still marked built.
					subFolders = dirInfo.GetDirectories();
					for(int i = 0; i < subFolders.Length; i++)
					{
						DirectoryInfo di = subFolders[i];
						var newFolder = new ImagesFolderNode(this.Host, node);
						// With ShowAllFolders every subdirectory becomes a child.
						if(this.Host.ShowAllFolders)
						{
							newFolder.Info = di;
							this._addFolderOnUi(node, newFolder);
							continue;
						}

						// Setting Info fills _folderData, whose file count decides below.
						newFolder.Info = di;

						if(newFolder._folderData.__filesCount > 0)
							this._addFolderOnUi(node, newFolder);
						else
						{
							// A folder without matching files is hidden, and its subdirectories
							// are scanned and attached to `node` instead. With files only in
							// A\empty\pics, pics appears directly under A.
							newFolder.__preFetchSubfolders(di, node);
							newFolder = null;
						}
					}
				}
				catch { }
				this._isProcessingSubFolders = false;
				this._isSubFoldersBuilded = true;
				// Relayout and repaint run on whichever thread did the scan.
				this.Host._performAutoAdjust();
				this.Host.Invalidate();
			}

			/// <summary>
			/// The scan runs on a worker thread too, so the list the UI reads is changed on the UI
			/// thread only.
			/// </summary>
			private void _addFolderOnUi(ImagesFolderNode node, ImagesFolderNode newFolder)
			{
				// Invoke waits until the child is added, so children appear in scan order.
				if(this.Host.InvokeRequired)
					this.Host.Invoke((MethodInvoker)delegate { node.AddFolder(newFolder); });
				else
					node.AddFolder(newFolder);
			}

			/// <summary>
			/// Draws the vertical guides of the parents
			/// </summary>
			/// <param name="e"></param>
			/// <param name="node"></param>
			/// <param name="y"></param>
			/// <param name="guidesSize"></param>
			/// <param name="centers"></param>
			private void __drawFromDown(PaintEventArgs e, ImagesFolderNode node, int y, Size guidesSize, Point centers)
			{
				// For each ancestor below the top level that is not the last child of its own
				// parent, the parent's vertical guide continues through this row; the walk stops
				// at the top level.
				if(node.Parent != null && !node.Parent.IsRoot)
				{
					if(node.Parent.IndexOfFolder(node) != node.Parent.SubFolders.Count - 1)
					{
						e.Graphics.DrawLine(this.Host.StylePreferences.GuidesPen,
							new Point(node.Parent.Location.X + centers.X, y + this.Host.VerticalOffset),
							new Point(node.Parent.Location.X + centers.X, y + this.Host.VerticalOffset + guidesSize.Height));
					}

					this.__drawFromDown(e, node.Parent, y, guidesSize, centers);
				}
			}

			/// <summary>
			/// Makes this node selected
			/// </summary>
			public void Select()
			{
				this.Select(false);
			}

			/// <summary>
			/// Make this node selected, use the second argument to specify if you want to affect the sub nodes also
			/// </summary>
			/// <param name="includeSubfolders"></param>
			public void Select(bool includeSubfolders)
			{
				// The list ignores duplicates.
				this.SelectionEditor.Add(this);

				if(includeSubfolders)
				{
					// Descends into every built child, collapsed or not.
					this._include(this, true, includeSubfolders);
				}

				this.Host.Invalidate();
			}

			/// <summary>
			/// Makes this node unselected
			/// </summary>
			public void Deselect()
			{
				this.Deselect(false);
			}

			/// <summary>
			/// Make this node unselected, use the second argument to specify if you want to affect the sub nodes also
			/// </summary>
			/// <param name="includeSubfolders"></param>
			public void Deselect(bool includeSubfolders)
			{
				this.SelectionEditor.Remove(this);
				if(includeSubfolders)
				{
					this._include(this, false, includeSubfolders);
				}

				this.Host.Invalidate();
			}

			/// <summary>
			/// Gets the next sibling, returns a null if there is no such node
			/// </summary>
			/// <returns></returns>
			public ImagesFolderNode GetNextSibling()
			{
				if(this.IsRoot)
					return null;
				// Null for the root and for the last child.
				int id = this.Index;
				if(id + 1 < this.Parent.SubFolders.Count)
					return this.Parent.SubFolders[id + 1];
				else
					return null;
			}

			/// <summary>
			/// Gets the next node based on hierarchy rules, like parent-children, returns a null if there is no such node
			/// </summary>
			/// <returns></returns>
			public ImagesFolderNode GetNext()
			{
				return this.__getNext(this);
			}

			private ImagesFolderNode __getNext(ImagesFolderNode node)
			{
				// On the first call an expanded row with children steps into its first child.
				// Otherwise the next sibling is used; without one the parent is asked with itself
				// as `node`, which skips the parent's children. Above the top level the result is
				// null: the last child of the last child of T1 leads to T2.
				if(node == this && this.IsHavingChildren && !this._isCollapsed)
					return this.SubFolders[0];
				else
				{
					ImagesFolderNode next = this.GetNextSibling();
					if(next != null)
						return next;
					else
						if(this.Parent != null)
						return this.Parent.__getNext(this);
					else
						return null;
				}
			}

			/// <summary>
			/// Gets the previous sibling, returns a null if there is no such node
			/// </summary>
			/// <returns></returns>
			public ImagesFolderNode GetPreviousSibling()
			{
				if(this.IsRoot)
					return null;

				int id = this.Index;
				if(id - 1 > -1)
					return this.Parent.SubFolders[id - 1];
				else
					return null;
			}

			/// <summary>
			/// Gets the previous node based on hierarchy rules, like parent-children, returns a null if there is no such node
			/// </summary>
			/// <returns></returns>
			public ImagesFolderNode GetPrevious()
			{
				return this.__getPrevious(this);
			}

			private ImagesFolderNode __getPrevious(ImagesFolderNode node)
			{
				// The root never has a previous row.
				if(this.IsRoot)
					return null;

				if(node == this)
				{
					// With a previous sibling, the answer is that sibling's last visible
					// descendant: given A with children A1 and A2 expanded, and then B, B gives
					// A2. Without one it is the parent, but never the root.
					ImagesFolderNode next = this.GetPreviousSibling();
					if(next != null)
						return next.__getPrevious(node);
					else
					{
						if(this._parentNode.IsRoot)
							return null;

						return this._parentNode;
					}
				}
				else
					if(this.IsHavingChildren && !this._isCollapsed)
					return this._subFolders[this._subFolders.Count - 1].__getPrevious(node);
				else
					return this;
			}

			/// <summary>
			/// Sets every child and, when l is true, all deeper levels.
			/// </summary>
			private void _include(ImagesFolderNode baseNode, bool select, bool l)
			{
				foreach(var node in baseNode.SubFolders)
				{
					if(select)
						node.Select();
					else
						node.Deselect();
					if(l)
						this._include(node, select, l);
				}
			}

			internal bool _isInQuickZone(MouseEventArgs e)
			{
				// The handle is the band from the row's X to X + GuidesWidth in tree coordinates;
				// the caller has already matched the row vertically. A hit toggles the node right
				// away.
				if(e.X + this.Host.HorizontallOffset > this.Location.X)
					if(e.X + this.Host.HorizontallOffset < this.Location.X + this.Host.StylePreferences.GuidesWidth)
					{
						this.Collapsed = !this.Collapsed;
						return true;
					}

				return false;
			}

			internal void _performMouseMove(MouseEventArgs e)
			{
				// Same band as _isInQuickZone; it chooses which plus or minus image Draw uses,
				// with a repaint on every move.
				if(e.X + this.Host.HorizontallOffset > this.Location.X
					&& e.X + this.Host.HorizontallOffset < this.Location.X + this.Host.StylePreferences.GuidesWidth)
				{
					this._isHoveringCollapseHandle = true;
				}
				else
					this._isHoveringCollapseHandle = false;

				this.Host.Invalidate();
			}

			internal void _performDoubleClick(MouseEventArgs e)
			{
				if(e.Button == MouseButtons.Left)
					this.Collapsed = !this.Collapsed;
			}

			internal void _preCalculate(ref Point p)
			{
				// Pre-order layout: each row takes the current point, then moves it one
				// GuidesHeight down and one LevelIndent right for its children, restoring X
				// afterwards. With 110 and 20: T1 at (0, 0), its child at (20, 110), T2 at (0,
				// 220).
				if(!this.IsRoot)
				{
					this._location = p;
					p.Y += this.Host.StylePreferences.GuidesHeight;
					p.X += this.Host.LevelIndent;
					this._isVisible = true;
				}

				// Children are laid out only when expanded and built; the root always lays out its
				// children.
				if(!this.Collapsed && this._isSubFoldersBuilded || this.IsRoot)
					foreach(var node in this._subFolders)
						node._preCalculate(ref p);

				if(!this.IsRoot)
				{
					p.X -= this.Host.LevelIndent;
					return;
				}

				this.Host.Invalidate();
			}

			internal void _setParentNode(ImagesFolderNode parent)
			{
				this._parentNode = parent;
			}

			/// <summary>
			/// Adds a folder to this node
			/// </summary>
			/// <param name="imagesFolderNode">The node to add</param>
			public void AddFolder(ImagesFolderNode imagesFolderNode)
			{
				// Skipped when a child with the same full path exists; a node whose Info is still
				// null never matches and is always added.
				if(!this.Contains(imagesFolderNode))
				{
					this._subFolders.Add(imagesFolderNode);
					imagesFolderNode._setParentNode(this);
				}
			}

			/// <summary>
			/// Inserts a new folder at a meditated distance
			/// </summary>
			/// <param name="index">The index to insert</param>
			/// <param name="imagesFolderNode">The node to add</param>
			public void InsertFolder(int index, ImagesFolderNode imagesFolderNode)
			{
				// Index must lie between 0 and Count, as List.Insert requires.
				if(!this.Contains(imagesFolderNode))
				{
					this._subFolders.Insert(index, imagesFolderNode);
					imagesFolderNode._setParentNode(this);
				}
			}

			/// <summary>
			/// Checks if this node contains a specified node
			/// </summary>
			/// <param name="imagesFolderNode"></param>
			/// <returns></returns>
			public bool Contains(ImagesFolderNode imagesFolderNode)
			{
				bool b = false;
				if(imagesFolderNode.Info != null)
				{
					for(int i = 0; i < this.SubFolders.Count; i++)
					{
						var img = this.SubFolders[i];
						// Ordinal, case-sensitive comparison of full paths; every existing child
						// needs Info set.
						if(img.Info.FullName == imagesFolderNode.Info.FullName)
							b = true;
					}
				}

				return b;
			}

			/// <summary>
			/// Removes a folder from this node
			/// </summary>
			/// <param name="imagesFolderNode">The node to remove</param>
			public void RemoveFolder(ImagesFolderNode imagesFolderNode)
			{
				// The removed node keeps its Parent reference.
				this._subFolders.Remove(imagesFolderNode);
			}

			/// <summary>
			/// Gets the index of the meditated folder
			/// </summary>
			/// <param name="imagesFolderNode">The node to search</param>
			/// <returns></returns>
			public int IndexOfFolder(ImagesFolderNode imagesFolderNode)
			{
				return this._subFolders.IndexOf(imagesFolderNode);
			}

			/// <summary>
			/// Gets the sub folder with the specified index
			/// </summary>
			/// <param name="index"></param>
			/// <returns></returns>
			public ImagesFolderNode GetSubFolder(int index)
			{
				return this._subFolders[index];
			}

			/// <summary>
			/// Draws this node and its subnodes
			/// </summary>
			/// <param name="e"></param>
			public void Draw(PaintEventArgs e)
			{
				// The root draws nothing itself but recurses into its children. Rows overlapping
				// the view queue their preview and scan work once, then paint their highlight,
				// guides, handle, preview, title and focus rectangle.
				e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
				if(!this.IsRoot && this._isVisible)
				{
					int h = this.Host.FolderHeight;
					Point g = this.Location;
					// Screen coordinates for this paint.
					g.Y += this.Host.VerticalOffset;
					g.X -= this.Host.HorizontallOffset;

					if(g.Y + h >= 0)
						if(g.Y <= this.Host.Height)
						{
							if(!this._computePreview)
							{
								this._computePreview = true;
								// Queued once per row; _computePreview guards repeats.
								this.Host.appThreadFactory.EnqueueThread(this._computePreviewImage, ThreadPriority.Normal, true);
							}

							if(!this._loadingIsQueued && !this.IsRoot)
							{
								this._loadingIsQueued = true;
								// Period 0 makes the timer fire once, on a thread-pool thread,
								// after LoadingSubfoldersSuspendTime.
								this._loadingTimer = new System.Threading.Timer(this._startBuildSubfolders, null, this.Host.LoadingSubfoldersSuspendTime, 0);
							}

							// Hover colors apply first and selection colors override them; without
							// either no band is filled and the control background shows.
							bool drawn = false;

							//Normal styles
							Color normalTitleBackgroundColor = this.Host.StylePreferences.NormalTitleBackgroundColor;
							Color normalTitleFontColor = this.Host.StylePreferences.NormalTitleFontColor;

							//Hover/overed desing
							if(this.Equals(this.Host.HoverNode))
							{
								normalTitleBackgroundColor = this.Host.StylePreferences.HoverTitleBackgroundColor;
								normalTitleFontColor = this.Host.StylePreferences.HoverTitleFontColor;
								drawn = true;
							}

							if(this.IsSelected)
							{
								normalTitleBackgroundColor = this.Host.StylePreferences.SelectedTitleBackgroundColor;
								normalTitleFontColor = this.Host.StylePreferences.SelectedTitleFontColor;
								drawn = true;
							}

							if(drawn)
								e.Graphics.FillRectangle(new SolidBrush(normalTitleBackgroundColor), new Rectangle(0, g.Y, this.Host.Width, this.Host.FolderHeight));

							// Guides only for rows below the top level. For a row with children
							// the first segment stops GuidesHorizontalCenter short, where the
							// handle image sits.
							if(!this.Parent.IsRoot)
							{
								int sc = this.Host.StylePreferences.GuidesHorizontalCenter;
								if(!this.IsHavingChildren)
									sc = 0;
								//draw the horizontal lines
								e.Graphics.DrawLine(this.Host.StylePreferences.GuidesPen, new Point(g.X + this.Host.StylePreferences.GuidesWidth - this.Host.LevelIndent, g.Y + this.Host.StylePreferences.GuidesVerticalCenter),
									new Point(g.X + this.Host.StylePreferences.GuidesWidth - sc, g.Y + this.Host.StylePreferences.GuidesVerticalCenter));
								e.Graphics.DrawLine(this.Host.StylePreferences.GuidesPen, new Point(g.X - this.Host.LevelIndent + this.Host.StylePreferences.GuidesHorizontalCenter, g.Y + this.Host.StylePreferences.GuidesVerticalCenter),
									new Point(g.X - this.Host.LevelIndent + this.Host.StylePreferences.GuidesWidth, g.Y + this.Host.StylePreferences.GuidesVerticalCenter));

								//Vertical lines
								int dest = this.Host.StylePreferences.GuidesHeight;
								// A last child's vertical line ends at the row's middle, forming a
								// corner; other rows carry it down a full GuidesHeight to the next
								// sibling.
								if(this.Parent.IndexOfFolder(this) == this.Parent.SubFolders.Count - 1)
									dest = this.Host.StylePreferences.GuidesVerticalCenter + (int)(this.Host.StylePreferences.GuidesPen.Width / 2);

								e.Graphics.DrawLine(this.Host.StylePreferences.GuidesPen, new Point(g.X - this.Host.LevelIndent + this.Host.StylePreferences.GuidesHorizontalCenter, g.Y),
									new Point(g.X - this.Host.LevelIndent + this.Host.StylePreferences.GuidesHorizontalCenter, g.Y + dest));
							}

							// Draws the continuation lines of the ancestors' columns through this
							// row.
							this.__drawFromDown(e, this.Parent, this.Location.Y, new Size(this.Host.StylePreferences.GuidesWidth, this.Host.StylePreferences.GuidesHeight), new Point(this.Host.StylePreferences.GuidesHorizontalCenter, this.Host.StylePreferences.GuidesVerticalCenter));

							// The handle appears only after a scan found children. An expanded row
							// adds a line from the handle down to its first child.
							if(this._isSubFoldersBuilded && this.IsHavingChildren)
							{
								if(!this._isCollapsed)
								{
									e.Graphics.DrawLine(this.Host.StylePreferences.GuidesPen, new Point(g.X + this.Host.StylePreferences.GuidesHorizontalCenter, g.Y + this.Host.StylePreferences.GuidesVerticalCenter),
										new Point(g.X + this.Host.StylePreferences.GuidesHorizontalCenter, g.Y + this.Host.StylePreferences.GuidesHeight));

									if(this._isHoveringCollapseHandle)
										e.Graphics.DrawImage(Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_Guides_Minus, new Rectangle(g, new Size(this.Host.StylePreferences.GuidesWidth, this.Host.StylePreferences.GuidesHeight)));
									else
										e.Graphics.DrawImage(Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_Guides_MinusOn, new Rectangle(g, new Size(this.Host.StylePreferences.GuidesWidth, this.Host.StylePreferences.GuidesHeight)));
								}
								else
								{
									if(this._isHoveringCollapseHandle)
										e.Graphics.DrawImage(Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_Guides_Plus, new Rectangle(g, new Size(this.Host.StylePreferences.GuidesWidth, this.Host.StylePreferences.GuidesHeight)));
									else
										e.Graphics.DrawImage(Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_Guides_PlusOn, new Rectangle(g, new Size(this.Host.StylePreferences.GuidesWidth, this.Host.StylePreferences.GuidesHeight)));
								}
							}

							//Draw the nodes
							g.X += this.Host.StylePreferences.GuidesWidth;
							// The preview is shown once rendered, a placeholder before that, and
							// an overlay until the subfolder scan is done.
							if(this.FolderPreviewImage != null)
								e.Graphics.DrawImage(this.FolderPreviewImage, new Rectangle(g.X, g.Y, this.Host.FolderHeight, this.Host.FolderHeight));
							else
								e.Graphics.DrawImage(Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_PreviewUnloaded, new Rectangle(g.X, g.Y, this.Host.FolderHeight, this.Host.FolderHeight));

							if(!this._isSubFoldersBuilded)
							{
								e.Graphics.DrawImage(Dranefen.Skin.Skin.Skin_ImagesFolderTreeView_ProcessingSubFolders, new Rectangle(g.X, g.Y, this.Host.FolderHeight, this.Host.FolderHeight));
							}

							var dt = this.Location;
							// Title position from the scaled TitleLocation. The text uses
							// TitleFontFamily at the unscaled TitleFontSize, in a nearly unbounded
							// rectangle trimmed with an ellipsis.
							Point t = new Point(dt.X - this.Host.HorizontallOffset + this.Host.StylePreferences.TitleLocation.X, this.Location.Y + this.Host.VerticalOffset + this.Host.StylePreferences.TitleLocation.Y);
							//Draw the title
							e.Graphics.DrawString(this.Title, new Font(this.Host.StylePreferences.TitleFontFamily, this.Host.StylePreferences.TitleFontSize),
								new SolidBrush(normalTitleFontColor), new Rectangle(t, new Size(10000, this.Host.FolderHeight)), this.Host.StylePreferences.TitleFormat);

							//draw focus
							if(this == this.Host.SelectedNode)
							{
								// Focus rectangle around the keyboard cursor row, narrowed by the
								// scrollbar width while that is shown.
								int add = this.Host.VScroll ? SystemInformation.VerticalScrollBarWidth : 0;
								e.Graphics.DrawRectangle(this.Host.StylePreferences.FocusPen, new Rectangle(0, g.Y, this.Host.Width - add - 1, this.Host.FolderHeight));
							}
						}

					// A row below the bottom edge ends the walk; its children lie further down.
					if(g.Y > this.Host.Height)
						return;
				}

				if(!this._isCollapsed || this.IsRoot)
					for(int i = 0; i < this._subFolders.Count; i++)
					{
						var sn = this._subFolders[i];
						// Children have increasing Y from _preCalculate, so the loop ends at the
						// first child that starts below the view.
						if(sn.Location.Y + this.Host.VerticalOffset <= this.Host.Height)
							sn.Draw(e);
						else
							i = this._subFolders.Count;
					}
			}

			/// <summary>
			/// Unscaled: NodeHeight 100, a title 80 px wide in the host font and NodeLevelIndent 20
			/// give 200.
			/// </summary>
			private void _computeWidth()
			{
				SizeF textBounds;
				Size size;
				using(Graphics g = this.Host.CreateGraphics())
				{
					textBounds = g.MeasureString(this.Title, this.Host.Font);
					size = textBounds.ToSize();
					this._orAutosizedWidth = this.Host.NodeHeight + size.Width + this.Host.NodeLevelIndent;
				}

				// Each new or re-measured row can widen the content.
				this.Host._recalculateHorisontalScroll();
			}

			private void _startBuildSubfolders(object o)
			{
				// Runs on the timer thread. A visible row queues its scan; otherwise the flag is
				// cleared so the next paint starts a new timer.
				if(this.IsVisible)
				{
					this.Host.appThreadFactory.EnqueueThread(delegate { __preFetchSubfolders(this.Info, this); }, ThreadPriority.Normal);
					if(this._loadingTimer != null)
						this._loadingTimer = null;
				}
				else
					this._loadingIsQueued = false;
			}

			/// <summary>
			/// Case-insensitive prefix match in the current culture, so "ph" finds "Photos". Walks
			/// rows in display order, wrapping to the first top-level row or to the last node, and
			/// returns null once it is back at this node.
			/// </summary>
			public ImagesFolderNode Search(string title, bool forward)
			{
				if(this.Host.Root.SubFolders.Count == 0)
					return null;

				ImagesFolderNode node = forward ? this.GetNext() : this.GetPrevious();
				while(node != this)
				{
					bool d = true;
					if(node == null)
					{
						node = forward ? this.Host.Root.SubFolders[0] : this._findLast(this.Host.Root);
						d = false;
					}

					if(!node.IsRoot && node.Title.IndexOf(title, 0, StringComparison.CurrentCultureIgnoreCase) == 0)
						return node;

					if(d)
						node = forward ? node.GetNext() : node.GetPrevious();
				}

				return null;
			}

			private ImagesFolderNode _findLast(ImagesFolderNode node)
			{
				var lastNode = node;
				// Follows the last child at each level, whether expanded or not.
				if(lastNode.IsHavingChildren)
					return this._findLast(lastNode.SubFolders[node.SubFolders.Count - 1]);
				else
					return lastNode;
			}

			/// <summary>
			/// Preformes a search for a node with specified attributes
			/// </summary>
			/// <param name="location"></param>
			/// <returns></returns>
			public ImagesFolderNode Search(Point location)
			{
				// Hit test in tree coordinates; a row spans Location.Y to Location.Y +
				// FolderHeight inclusive, so the spacing gap below it hits nothing.
				ImagesFolderNode rNode = null;
				if(location.Y >= this.Location.Y)
					if(location.Y <= this.Location.Y + this.Host.FolderHeight && !this.IsRoot)
						return this;

				// Collapsed rows hide their children; the root always searches its own.
				if(!this.Collapsed || this.IsRoot)
				{
					if(this._subFolders.Count == 0)
						return null;

					for(int i = 0; i < this.SubFolders.Count; i++)
					{
						var fnode = this._subFolders[i];
						if(rNode == null)
							rNode = fnode.Search(location);
						else
							i = this.SubFolders.Count;
					}
				}

				return rNode;
			}

			/// <summary>
			/// Preforms a search for a node with a specified path
			/// </summary>
			/// <param name="path"></param>
			/// <param name="root"></param>
			/// <param name="exact">Represents whether the to search for an exact match</param>
			/// <returns></returns>
			public ImagesFolderNode Search(string path, string root, bool exact)
			{
				// The stack holds the path's directories from the drive root down, so the topmost
				// level is tried first.
				Stack<DirectoryInfo> dirs = this.__getDirectoriesUntilPath(path, root);
				return this.__getNode(dirs, exact, null);
			}

			/// <summary>
			/// A level that matches no child is skipped with the next directory tried at the same
			/// node. With top-level C:\Photos and path C:\Photos\2: C:\ fails, C:\Photos matches,
			/// then C:\Photos\2 is looked up among its scanned children. Running out of directories
			/// gives null when exact.
			/// </summary>
			private ImagesFolderNode __getNode(Stack<DirectoryInfo> dirs, bool exact, ImagesFolderNode currentNode)
			{
				if(dirs.Count == 0)
				{
					if(exact)
						return null;
				else
						return currentNode;
			}

				var d = dirs.Pop();
				for(int i = 0; i < this._subFolders.Count; i++)
				{
					var node = this._subFolders[i];

					if(node.Info.FullName == d.FullName)
					{
						currentNode = node;
						if(dirs.Count > 0)
							return node.__getNode(dirs, exact, currentNode);
						else
							return node;
					}
				}

				return this.__getNode(dirs, exact, currentNode);
			}

			private Stack<DirectoryInfo> __getDirectoriesUntilPath(string path, string root)
			{
				Stack<DirectoryInfo> dirs = new Stack<DirectoryInfo>();
				// For C:\A\B with root C:\ the pushes are C:\A\B, C:\A, then C:\, so C:\ pops
				// first.
				DirectoryInfo di = new DirectoryInfo(path);
				while(di.Parent != null)
				{
					if(di.FullName == root)
						break;

					dirs.Push(di);
					di = di.Parent;
				}
				dirs.Push(di);

				return dirs;
			}

			public void RebuildFolder()
			{
				this.RebuildFolder(false);
			}

			/// <summary>
			/// Resets flags and drops the children, so the next paint queues the preview and the
			/// scan again.
			/// </summary>
			public void RebuildFolder(bool includeSubfolders)
			{
				this._isProcessingSubFolders = false;
				this._computePreview = false;
				this._loadingIsQueued = false;
				_isSubFoldersBuilded = false;
				_isPreviewLoaded = false;
				_folderPreviewImage = null;
				this._subFolders.Clear();
				this.Host._performAutoAdjust();
				this.Host.Invalidate();
				// Reassigning Info refreshes the cached folder data and the row width.
				this.Info = _directoryInfo;
				if(includeSubfolders)
					foreach(var c in this.SubFolders)
						c.RebuildFolder(includeSubfolders);
			}

			/// <summary>
			/// Gets the sub folders as an array
			/// </summary>
			/// <returns></returns>
			public ImagesFolderNode[] GetSubFolders()
			{
				// A snapshot; later changes to the children do not affect it.
				ImagesFolderNode[] da = new ImagesFolderNode[this._subFolders.Count];
				for(int i = 0; i < this._subFolders.Count; i++)
				{
					da[i] = _subFolders[i];
				}

				return da;
			}
			#endregion //Methods

			#region Disposal code
			/// <summary>
			/// Disposes children first, then sets the children list to null, so the node must not
			/// be used afterwards.
			/// </summary>
			public void Dispose()
			{
				if(this._subFolders != null)
				{
					for(int i = 0; i < this._subFolders.Count; i++)
					{
						this._subFolders[i].Dispose();
					}

					this._subFolders.Clear();
					this._subFolders = null;
				}

				Memory.DisposeObject(this._folderPreviewImage);
				Memory.DisposeObject(this._loadingTimer);
			}
			#endregion //Disposal code
		}
	}
}
