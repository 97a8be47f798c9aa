/*
 * Builds and refreshes a tree of folder nodes, each holding a path, file patterns, folder data, a
 * child list, a depth and a loading state. InitNode gets a node's folder data from
 * RequestingChildNodeDetails handlers or else from disk. CreateChildren uses it to walk subfolders
 * recursively down to the root's MaxLoadingDepth. RefreshNode reloads a node whose directory write
 * time no longer matches the saved one, and otherwise descends into its children. Progress and
 * failures are reported through the events at the end.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Dranefen.GUI {
	public abstract class BaseFolderTreeNode {
		private string[] _patterns;
		private string _path;
		/// <summary>
		/// InitNode compares this with the less-than operator, so the order of NodeLoadingState
		/// values matters; a new node starts at the enum's zero value.
		/// </summary>
		private NodeLoadingState _loadingState;
		/// <summary>
		/// Set by CreateChildren to the parent's depth plus one.
		/// </summary>
		private int _depth;
		private FolderData _folderData = null;
		private List<ChildFolderTreeNode> _childNodes = new List<ChildFolderTreeNode>();

		public BaseFolderTreeNode(string path, string[] patterns) {
			_path = path;
			_patterns = patterns;
		}

		public string[] Patterns {
			get { return _patterns; }
		}

		public string Path {
			get { return _path; }
		}

		public NodeLoadingState LoadingState {
			get { return _loadingState; }
			protected set { _loadingState = value; }
		}

		public List<ChildFolderTreeNode> ChildNodes {
			get { return _childNodes; }
			protected set { _childNodes = value; }
		}

		public int Depth {
			get { return _depth; }
			protected set { _depth = value; }
		}

		public FolderData FolderData {
			get { return _folderData; }
		}

		internal void SetFolderData(FolderData data) {
			_folderData = data;
		}

		/// <summary>
		/// Iterates a copy of ChildNodes because each child's Remove takes itself out of this list,
		/// which would break enumeration of the live list. The flag is passed down, so removal is
		/// recursive. NodeRemoved fires only after the lock is released.
		/// </summary>
		protected void Remove(bool removedChildren) {
			lock (this) {
				if( this is ChildFolderTreeNode ) {
					(this as ChildFolderTreeNode).ParentFolderNode.ChildNodes.Remove(this as ChildFolderTreeNode);
				}

				if( removedChildren ) {
					foreach( ChildFolderTreeNode child in ChildNodes.ToArray() ) {
						child.Remove(removedChildren);
					}
				}
			}

			this.OnNodeRemoved(this, new TreeNodeEventArgs(this));
		}

		/// <summary>
		/// A node with null FolderData is skipped. When the directory is missing, dirInfo stays
		/// null, so the node keeps its data and only its children are refreshed. A changed write
		/// time rebuilds the node's whole subtree and raises ContentChanged.
		/// </summary>
		protected void RefreshNode(BaseFolderTreeNode startNode) {
			DirectoryInfo dirInfo = null;

			if( Directory.Exists(startNode.Path) ) {
				dirInfo = new DirectoryInfo(startNode.Path);
			}

			if( startNode.FolderData != null ) {
				if( dirInfo != null && dirInfo.LastWriteTime != startNode.FolderData.LastSavedWriteTime ) {
					//Update startNode
					if( InitNode(startNode) ) {
						// The node's own depth is passed as baseDepth, so MaxLoadingDepth is
						// counted from the refreshed node rather than from the root.
						startNode.CreateChildren(startNode, startNode.Depth);
						startNode.OnContentChanged(this, new TreeNodeEventArgs(startNode));
					}
				}
				else {
					//Update children
					lock (this) {
						foreach (BaseFolderTreeNode child in startNode.ChildNodes) {
							child.RefreshNode(child);
						}
					}
				}
			}
		}

		/// <summary>
		/// this supplies the subfolders, while currentParent receives the new nodes. The two differ
		/// only when an empty folder is flattened.
		/// </summary>
		protected void CreateChildren(BaseFolderTreeNode currentParent, int baseDepth) {
			this.OnStartedLoadingChildren(this, new TreeNodeEventArgs(this));

			lock( this ) {
				this.ChildNodes.Clear();
			}

			foreach( string folder in this.FolderData.SubFolders ) {
				// Walks back to the root, which holds the LoadEmptyFolders and MaxLoadingDepth
				// settings.
				RootFolderTreeNode rootNode = currentParent is RootFolderTreeNode ? currentParent as RootFolderTreeNode : (currentParent as ChildFolderTreeNode).RootFolder;

				ChildFolderTreeNode child = new ChildFolderTreeNode(rootNode, currentParent, folder, this.Patterns);
				child.Depth = currentParent.Depth + 1;

				// Called on the parent so that the parent's RequestingChildNodeDetails handlers
				// can supply the child's data.
				bool success = currentParent.InitNode(child);
				if( success && child.FolderData != null ) {
					if( child.FolderData.Files.Count > 0 || rootNode.LoadEmptyFolders ) {
						lock (currentParent) {
							currentParent.ChildNodes.Add(child);
						}

						currentParent.OnNodeSubFolderAdded(this, new TreeNodeEventArgs(child));

						// With baseDepth 0 and MaxLoadingDepth 2, a depth-1 child recurses, while
						// a depth-2 child fails 2 < 2. The depth-2 child stops with only its
						// metadata loaded.
						if( child.Depth - baseDepth < rootNode.MaxLoadingDepth ) {
							child.LoadingState = NodeLoadingState.Full;

							child.CreateChildren(child, baseDepth);
						}
						else {
							child.LoadingState = NodeLoadingState.ClosestChildrenLoaded;
							child.OnNodeLoadedClosestChildren(this, new TreeNodeEventArgs(child));
						}
					}
					else {
						// An empty folder is left out when empty folders are not loaded, and its
						// subfolders are attached to currentParent as siblings at the same depth.
						child.CreateChildren(currentParent, baseDepth);
					}
				}

				child = null;
			}

			this.LoadingState = NodeLoadingState.Full;
			this.OnNodeCompletedLoadingChildren(this, new TreeNodeEventArgs(this));
		}

		internal void UpdateNode() {
			RefreshNode(this);
		}

		/// <summary>
		/// Handler-supplied data wins over reading the disk. The loading state is only ever raised
		/// to MetaOnly here, never lowered. The exception thrown when neither source yields data is
		/// caught below, so callers see false, and NodeLoadingFailed is raised on the child node.
		/// </summary>
		internal bool InitNode(BaseFolderTreeNode childNode) {
			try {
				FolderDataEventArgs folderDataArgs = new FolderDataEventArgs(childNode);
				OnRequestingChildNodeDetails(this, folderDataArgs);

				if( folderDataArgs.FolderData != null ) {
					childNode.SetFolderData(folderDataArgs.FolderData);
				}
				else if( Directory.Exists(childNode.Path) ) {
					childNode.SetFolderData(new FolderData(childNode.Path, childNode.Patterns));
				}

				if( childNode.FolderData != null ) {
					if( childNode.LoadingState < NodeLoadingState.MetaOnly ) {
						childNode.LoadingState = NodeLoadingState.MetaOnly;

						this.OnChildNodeMetaDetailsLoaded(this, new TreeNodeEventArgs(childNode));
					}
				}
				else {
					throw new Exception("Trying to process a folder without FolderData");
				}

				return true;
			} catch( System.Threading.ThreadAbortException ) {
				return false;
			} catch( Exception exc ) {
				childNode.OnNodeLoadingFailed(this, new TreeNodeFailureEventArgs(childNode, exc));

				return false;
			}
		}

		/*
		 * Events
		 */
		public event EventHandler<TreeNodeEventArgs> NodeRemoved;
		/// <summary>
		/// Copying the delegate to a local means a subscriber removed between the null check and
		/// the call cannot cause a null invocation; each raiser below follows the same pattern.
		/// </summary>
		protected void OnNodeRemoved(object sender, TreeNodeEventArgs e) {
			EventHandler<TreeNodeEventArgs> handler = NodeRemoved;

			if( handler != null ) {
				handler(sender, e);
			}
		}

		public event EventHandler<TreeNodeEventArgs> ContentChanged;
		protected void OnContentChanged(object sender, TreeNodeEventArgs e) {
			EventHandler<TreeNodeEventArgs> handler = ContentChanged;

			if( handler != null ) {
				handler(sender, e);
			}
		}

		public event EventHandler<TreeNodeEventArgs> StartedLoadingChildren;
		protected virtual void OnStartedLoadingChildren(object sender, TreeNodeEventArgs e) {
			EventHandler<TreeNodeEventArgs> handler = StartedLoadingChildren;

			if( handler != null ) {
				handler(sender, e);
			}
		}

		public event EventHandler<TreeNodeEventArgs> ChildNodeMetaDetailsLoaded;
		protected virtual void OnChildNodeMetaDetailsLoaded(object sender, TreeNodeEventArgs e) {
			EventHandler<TreeNodeEventArgs> handler = ChildNodeMetaDetailsLoaded;

			if( handler != null ) {
				handler(sender, e);
			}
		}

		public event EventHandler<TreeNodeEventArgs> NodeLoadedClosestChildren;
		protected virtual void OnNodeLoadedClosestChildren(object sender, TreeNodeEventArgs e) {
			EventHandler<TreeNodeEventArgs> handler = NodeLoadedClosestChildren;

			if( handler != null ) {
				handler(sender, e);
			}
		}

		public event EventHandler<TreeNodeEventArgs> NodeCompletedLoadingChildren;
		protected virtual void OnNodeCompletedLoadingChildren(object sender, TreeNodeEventArgs e) {
			EventHandler<TreeNodeEventArgs> handler = NodeCompletedLoadingChildren;

			if( handler != null ) {
				handler(sender, e);
			}
		}

		public event EventHandler<TreeNodeEventArgs> NodeSubFolderAdded;
		protected virtual void OnNodeSubFolderAdded(object sender, TreeNodeEventArgs e) {
			EventHandler<TreeNodeEventArgs> handler = NodeSubFolderAdded;

			if( handler != null ) {
				handler(sender, e);
			}
		}

		/// <summary>
		/// Handlers may set FolderData on the arguments to supply a child's data; leaving it null
		/// makes InitNode read the folder from disk.
		/// </summary>
		public event EventHandler<FolderDataEventArgs> RequestingChildNodeDetails;
		protected virtual void OnRequestingChildNodeDetails(object sender, FolderDataEventArgs e) {
			EventHandler<FolderDataEventArgs> handler = RequestingChildNodeDetails;

			if( handler != null ) {
				handler(sender, e);
			}
		}

		public event EventHandler<TreeNodeFailureEventArgs> NodeLoadingFailed;
		private void OnNodeLoadingFailed(object sender, TreeNodeFailureEventArgs e) {
			EventHandler<TreeNodeFailureEventArgs> handler = NodeLoadingFailed;

			if( handler != null ) {
				handler(sender, e);
			}
		}
	}
}
