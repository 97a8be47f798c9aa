/*
 * Shows a folder tree with checkboxes and keeps the user's selection as a set of paths. Ticking or
 * unticking a node raises AfterCheck, which runs OnChanged. OnChanged first updates the stored
 * paths with EnsureChildNodes and then passes the tick down to the loaded child nodes. Unticking a
 * node also unticks its ancestors and marks them grayed. Stored paths are ticked again when nodes
 * are loaded later, either by expanding a folder or by rebuilding the tree.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	public sealed class PathChooser : FoldersTree
	{
		/// <summary>
		/// Set while OnChanged unticks ancestors, so their AfterCheck events still update
		/// _selectedPaths but neither cascade down nor raise the change notification.
		/// </summary>
		private bool _noEvents;
		/// <summary>
		/// Keys are the FullPath of each topmost checked node; the value is never read.
		/// </summary>
		private Dictionary<string, bool> _selectedPaths = new Dictionary<string, bool>();

		public PathChooser()
			: base()
		{
		}

		#region Properties
		[System.ComponentModel.Browsable(false)]
		public IList<string> SelectedPaths
		{
			get
			{
				// Returns a fixed-size array copy, so changing it does not alter the selection.
				string[] tmp = new string[_selectedPaths.Count];
				_selectedPaths.Keys.CopyTo(tmp, 0);
				return tmp;
			}
			set
			{
				string _value;
				// Replaces the selection rather than merging; a null value clears it. A duplicate
				// path in value makes Add throw. The folders ticked before are unticked first.
				UpdateAllNodesState();
				_selectedPaths = new Dictionary<string, bool>();

				if (value != null)
					foreach (var item in value)
						_selectedPaths.Add((_value = item), true);

				// Only root nodes are compared here; deeper stored paths get ticked when their
				// parent is expanded.
				foreach (DirectoryNode node in tvDirectories.Nodes)
					if (_selectedPaths.ContainsKey(node.FullPath))
						CheckAllChildNodes(node);
			}
		}

		private void UpdateAllNodesState()
		{
			foreach (DirectoryNode node in tvDirectories.Nodes)
				UpdateNodeState(node);
		}

		private void UpdateNodeState(DirectoryNode node)
		{
			node.Checked = false;

			if (!node.IsEmpty)
				foreach (DirectoryNode child in node.Nodes)
					UpdateNodeState(child);
		}

		public void UpdateSelectedPaths()
		{
			foreach (DirectoryNode node in tvDirectories.Nodes)
				if (_selectedPaths.ContainsKey(node.FullPath))
					CheckAllChildNodes(node);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Walks a stack whose top is the root path. A matching node is popped and loaded, then its
		/// children are tried against the next entry. The stack is shared, so siblings that don't
		/// match do nothing.
		/// </summary>
		private void ExpandNewPath(DirectoryNode node, Stack<string> paths)
		{
			if (paths.Count > 0)
			{
				string item = paths.Peek();
				DirectoryInfo info = new DirectoryInfo(item);

				if (node.Info.FullName == info.FullName)
				{
					paths.Pop();

					if (paths.Count > 0)
					{
						tvDirectories_BeforeExpand(tvDirectories, new TreeViewCancelEventArgs(node, false, TreeViewAction.Expand));
						node.Expand();

						if (!node.IsEmpty)
						{
							foreach (DirectoryNode child in node.Nodes)
								ExpandNewPath(child, paths);
						}
					}
				}
			}
		}

		/// <summary>
		/// Pushes the path and then each parent up to the root, so the root ends on top. For
		/// example, C:\A\B pops as C:\, then C:\A, then C:\A\B. A bad path is swallowed and yields
		/// whatever had been pushed, possibly nothing.
		/// </summary>
		private Stack<string> GetInitialNodes(string path)
		{
			DirectoryInfo tmp2;
			Stack<string> result = new Stack<string>();

			try
			{
				DirectoryInfo tmp1 = new DirectoryInfo(path);
				tmp2 = tmp1;

				while (tmp2.Parent != null)
				{
					result.Push(tmp2.FullName);
					DirectoryInfo tmp3 = tmp2.Parent;
					tmp2 = tmp3;
				}

				result.Push(tmp2.FullName);
			}
			catch
			{
			}

			return result;
		}
		#endregion  

		#region EventHandler
		private void CheckAllChildNodes(DirectoryNode node)
		{
			try
			{
				node.Checked = true;

				if (!node.IsEmpty)
				{
					foreach (DirectoryNode subNode in node.Nodes)
						CheckAllChildNodes(subNode);
				}
			}
			catch (System.Exception er)
			{
				// The original exception is not kept as the inner exception.
				throw new System.Exception(String.Format(R._72033343, er.Message, node.Info.FullName));
			}
		}

		private void OnChanged(object sender, TreeViewEventArgs e)
		{
			DirectoryNode node = e.Node as DirectoryNode;
			// Runs before the _noEvents check so that nested AfterCheck events keep the stored
			// paths in step.
			EnsureChildNodes(node);

			if (_noEvents)
				return;

			if (!node.Checked)
			{
				// Resolve States
				_noEvents = true;

				// Without _noEvents, each ancestor's own AfterCheck would run HandleUnParse and
				// untick its siblings too.
				DirectoryNode parent = node.Parent as DirectoryNode;
				while (parent != null)
				{
					parent.Checked = false;
					parent.Grayed = true;
					parent = parent.Parent as DirectoryNode;
				}

				_noEvents = false;
			}

			if (node.Checked)
			{
				HandleParse(node);
				OnSelectedPathsChanged(this, EventArgs.Empty);
			}
			else
			{
				HandleUnParse(node);
				OnSelectedPathsChanged(this, EventArgs.Empty);
			}
		}

		private void EnsureChildNodes(DirectoryNode node)
		{
			// For example, checking C:\A under an unchecked C:\ stores C:\A. Checking C:\ later
			// stores C:\ and then removes C:\A during the recursion.
			if (node.Checked && ((node.Parent == null) || (!node.Parent.Checked)))
			{
				if (!_selectedPaths.ContainsKey(node.FullPath))
					_selectedPaths.Add(node.FullPath, true);
			}
			else if (_selectedPaths.ContainsKey(node.FullPath))
				_selectedPaths.Remove(node.FullPath);

			foreach (TreeNode item in node.Nodes)
				if (item is DirectoryNode)
					EnsureChildNodes(item as DirectoryNode);
		}

		private void HandleParse(DirectoryNode node)
		{
			// A TempDirectoryNode as first child means the children aren't loaded yet;
			// BeforeExpand ticks them on load.
			if (node.Nodes.Count > 0)
				if (!(node.Nodes[0] is TempDirectoryNode))
					foreach (DirectoryNode item in node.Nodes)
					{
						// Each assignment raises AfterCheck, so OnChanged runs for every
						// descendant.
						item.Checked = true;
						HandleParse(item);
					}
		}

		private void HandleUnParse(DirectoryNode node)
		{
			if (node.Nodes.Count > 0)
				if (!(node.Nodes[0] is TempDirectoryNode))
					foreach (DirectoryNode item in node.Nodes)
					{
						item.Checked = false;
						HandleUnParse(item);
					}
		}
		#endregion

		#region Overrides
		protected override void InitializeDirectories()
		{
			if (this.InitalDirectories != null)
			{
				tvDirectories.Nodes.Clear();

				foreach (string item in this.InitalDirectories)
				{
					// Nonexistent directories are skipped without notice.
					if (Directory.Exists(item))
					{
						DirectoryInfo info = new DirectoryInfo(item);
						DirectoryNode node = new DirectoryNode(info);
						tvDirectories.Nodes.Add(node);
						SetNodeSystemIcon(node);
					}
				}
			}
		}

		protected override void tvDirectories_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			base.tvDirectories_BeforeExpand(sender, e);

			DirectoryNode parentnode = e.Node as DirectoryNode;
			foreach (DirectoryNode child in parentnode.Nodes)
				if ((child.Parent != null && child.Parent.Checked) || (_selectedPaths.ContainsKey(child.FullPath)))
					child.Checked = true;

			// Covers children whose own parent check is inherited from higher up.
			if (parentnode.Checked)
				HandleParse(parentnode);
		}

		protected override void InitializeComponent()
		{
			base.InitializeComponent();

			tvDirectories.CheckBoxes = true;
			tvDirectories.AfterCheck += OnChanged;
		}

		protected override void RebuildTree()
		{
			base.RebuildTree();
			// Rebuilt nodes start unchecked, so the stored paths are applied again.
			UpdateSelectedPaths();
		}

		protected override void Dispose(bool disposing)
		{
			bool tmp = disposing;

			base.Dispose(tmp);
		}
		#endregion
	}
}
