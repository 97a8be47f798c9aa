/*
 * A node in a custom-drawn tree view. It holds display settings, a lazily created child collection
 * and links to its parent and owning view. Every setter that affects drawing calls EmitChanged,
 * which asks the view to redraw. Expand, collapse and selection changes first raise a cancellable
 * Before or Changing event on the view, and raise the After or Changed event only if it was not
 * cancelled. Navigation walks the parent and child links in pre-order, and
 * GraphicTreeNodeCollection writes the internal parent and treeView fields as nodes are attached
 * or detached.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	public partial class GraphicTreeNode : ICloneable
	{
		#region Fields
		/// <summary>
		/// These are internal so GraphicTreeNodeCollection can set them on Add, Insert and the
		/// indexer, and null them on removal.
		/// </summary>
		internal GraphicTreeNode parent;
		internal GraphicTreeView treeView;
		bool isChecked;
		ContextMenu contextMenu;
		ContextMenuStrip contextMenuStrip;
		bool expanded;
		/// <summary>
		/// Set only by the view constructor; a root reports a fixed Text, raises no selection
		/// events for itself and is never returned by GetPrevNode.
		/// </summary>
		bool root;
		string name;
		string text = string.Empty;
		Color backColor = Color.Empty;
		Color foreColor = Color.Black;
		Font font;
		GraphicTreeNodeCollection nodes;
		object tag;
		Bitmap image;
		Padding imagePadding = new Padding(0);
		#endregion
		
		#region Constructors
		
		public GraphicTreeNode()
		{
		}
		
		public GraphicTreeNode(GraphicTreeView TreeView)
		{
			this.treeView = TreeView;
			this.root = true;
		}
		
		/// <summary>
		/// This only links upward; the node is not put into parent.Nodes, so Index returns -1 until
		/// it is added there.
		/// </summary>
		public GraphicTreeNode(GraphicTreeNode parent): this()
		{
			this.parent = parent;
			this.treeView = parent.TreeView;
		}
		#endregion
		
		#region Properties
		
		public Color BackColor {
			get { return backColor; }
			set {
				this.backColor = value;
				EmitChanged(false);
			}
		}
		
		/// <summary>
		/// Recomputed by the view on every read; a detached node gets Rectangle.Empty.
		/// </summary>
		public Rectangle Bounds {
			get { return (TreeView != null) ? TreeView.GetNodeRect(this) : Rectangle.Empty; }
		}
		
		public bool Checked {
			get { return this.isChecked; }
			set {
				this.isChecked = value;
				EmitChanged(false);
			}
		}
		
		public ContextMenu ContextMenu {
			get { return this.contextMenu; }
			set { this.contextMenu = value; }
		}
		
		public ContextMenuStrip ContextMenuStrip {
			get { return this.contextMenuStrip; }
			set { this.contextMenuStrip = value; }
		}
		
		public GraphicTreeNode FirstNode {
			get { return (this.Nodes.Count > 0) ? this.Nodes[0] : null; }
		}
		
		public Color ForeColor {
			get { return this.foreColor; }
			set {
				this.foreColor = value;
				EmitChanged(false);
			}
		}
		
		/// <summary>
		/// The root's text is excluded: for root &gt; "A" &gt; "B" with separator "\", GetFullPath
		/// yields "A\B".
		/// </summary>
		public string FullPath {
			get {
				GraphicTreeView tView = this.TreeView;
				if (tView == null) throw new InvalidOperationException("Node has not been added to a GraphicTreeView");

				StringBuilder s = new StringBuilder();
				GetFullPath(s, tView.PathSeparator);
				return s.ToString();
			}
		}
		
		public GraphicTreeView TreeView {
			get { return this.treeView; }
		}
		
		/// <summary>
		/// A parentless node reports 0, and a node missing from its parent's list reports -1.
		/// </summary>
		public int Index {
			get { return (Parent != null) ? Parent.Nodes.IndexOf(this) : 0; }
		}
		
		/// <summary>
		/// The expanded flag counts only while children exist, so a flag left set on an emptied
		/// node reads false.
		/// </summary>
		public bool IsExpanded {
			get { return (this.expanded && Nodes.Count > 0); }
		}
		
		public Bitmap Image {
			get { return this.image; }
			set {
				// Compares by reference, so assigning the same bitmap again requests no redraw.
				if (value != this.image) {
					this.image = value;
					this.EmitChanged(false);
				}
			}
		}
		
		public Padding ImagePadding {
			get { return this.imagePadding; }
			// Unlike the other appearance setters, this one requests no redraw.
			set { this.imagePadding = value; }
		}
		
		public bool IsSelected {
			get { return (this.TreeView != null && this.TreeView.Selection.Contains(this)); }
		}
		
		public bool IsVisible {
			get { return (this.TreeView != null && this.TreeView.IsNodeVisible(this)); }
		}
		
		public bool IsRoot {
			get { return this.root; }
		}
		
		public GraphicTreeNode LastNode {
			get { return (Nodes.Count > 0) ? Nodes[Nodes.Count - 1] : null; }
		}
		
		/// <summary>
		/// Computed recursively up the parent chain, so the root is 0 and its direct children are
		/// 1.
		/// </summary>
		public int Level {
			get { return (Parent != null) ? Parent.Level + 1 : 0; }
		}
		
		public string Name {
			get { return this.name; }
			set {
				this.name = value;
				EmitChanged(false);
			}
		}
		
		public GraphicTreeNode NextNode {
			get { return GetNextNode(false); }
		}
		
		public GraphicTreeNode NextSibling {
			get { return (Parent != null && Index + 1 < Parent.Nodes.Count) ? Parent.Nodes[Index + 1] : null; }
		}
		
		public GraphicTreeNode NextVisibleNode {
			get { return GetNextNode(true); }
		}
		
		public Font Font {
			get { return this.font; }
			set {
				this.font = value;
				EmitChanged(false);
			}
		}
		
		public GraphicTreeNodeCollection Nodes {
			get {
				// Created on first access so leaf nodes carry no list until one is asked for.
				if (this.nodes == null) this.nodes = new GraphicTreeNodeCollection(this);
				return nodes;
			}
		}
		
		public GraphicTreeNode Parent {
			get { return this.parent; }
		}
		
		public GraphicTreeNode PreviousNode {
			get { return GetPrevNode(false); }
		}
		
		public GraphicTreeNode PreviousSibling {
			get { return (Parent != null && Index - 1 >= 0) ? Parent.Nodes[Index - 1] : null; }
		}
		
		public GraphicTreeNode PreviousVisibleNode {
			get { return GetPrevNode(true); }
		}
		
		public object Tag {
			get { return this.tag; }
			set { this.tag = value; }
		}
		
		public string Text {
			// A root always reports this fixed string; text set on a root is stored but never
			// returned.
			get { return (IsRoot) ? "GraphicTreeView" : this.text; }
			set {
				this.text = value;
				EmitChanged(false);
			}
		}
		
		#endregion
		#region Methods
		
		/// <summary>
		/// The exact base type is rebuilt through its parent-and-text constructor, while subclasses
		/// need a parameterless constructor for Activator. The subtree is cloned recursively and
		/// the copies are attached through clone.Nodes.Add, but Tag and the menus are shared
		/// references. Image, colours, font and padding are not copied.
		/// </summary>
		public virtual object Clone()
		{
			Type type = this.GetType();
			GraphicTreeNode clone = null;
			if(type == typeof(GraphicTreeNode)) clone = new GraphicTreeNode(this.Parent, Text);
			else {
				clone = (GraphicTreeNode)Activator.CreateInstance(type);
			}
			clone.Text = Text;
			clone.Name = Name;
			clone.ContextMenu = this.ContextMenu;
			clone.ContextMenuStrip = this.ContextMenuStrip;
			
			if(Nodes.Count > 0) {
				for (int i = 0; i < Nodes.Count; i++) {
					clone.Nodes.Add((GraphicTreeNode)Nodes[i].Clone());
				}
			}
			clone.Checked = Checked;
			clone.Tag = this.Tag;
			return clone;
		}
		
		public void Collapse()
		{
			Collapse(true);
		}
		
		/// <summary>
		/// Collapse() passes true, so only this node folds; false recurses, and each child raises
		/// its own events. A cancel from OnBeforeCollapse returns before any state changes.
		/// </summary>
		public virtual void Collapse(bool ignoreChildren)
		{
			if(TreeView != null)
			{
				
				GraphicTreeViewCancelEventArgs e = new GraphicTreeViewCancelEventArgs(this, false, GraphicTreeViewAction.Collapse);
				this.TreeView.OnBeforeCollapse(e);
				if(e.Cancel) return;
			}
			expanded = false;
			
			if(!ignoreChildren)
			{
				foreach (GraphicTreeNode childNode in Nodes) {
					childNode.Collapse(false);
				}}
			EmitChanged(true);
			if (TreeView != null) {
				TreeView.OnAfterCollapse(new GraphicTreeViewEventArgs(this, GraphicTreeViewAction.Collapse));
			}
		}
		
		public void Deselect()
		{
			Deselect(false);
		}
		
		/// <summary>
		/// If the Changing event is cancelled, the children are left untouched as well. The node is
		/// removed from Selection.List directly and each child raises its own pair of events.
		/// </summary>
		public void Deselect(bool includeChildren)
		{
			if(TreeView == null) return;
			GraphicTreeViewCancelEventArgs e = new GraphicTreeViewCancelEventArgs(this, false, GraphicTreeViewAction.Deselect);
			TreeView.OnSelectionChanging(e);
			if(e.Cancel) return;
			if(TreeView.Selection.Contains(this)) TreeView.Selection.List.Remove(this);
			if(includeChildren) foreach(GraphicTreeNode child in Nodes) child.Deselect(true);
			EmitChanged(false);
			TreeView.OnSelectionChanged(new GraphicTreeViewEventArgs(this, GraphicTreeViewAction.Deselect));
		}
		
		public void EnsureVisible()
		{
		}
		
		/// <summary>
		/// A node without children is left unchanged and raises no events.
		/// </summary>
		public virtual void Expand()
		{
			if(Nodes.Count > 0)
			{
				if(TreeView != null) {
					GraphicTreeViewCancelEventArgs e = new GraphicTreeViewCancelEventArgs(this, false, GraphicTreeViewAction.Expand);
					TreeView.OnBeforeExpand(e);
					if(e.Cancel) return;
				}
				expanded = true;
				EmitChanged(true);
				if(TreeView != null) {
					TreeView.OnAfterExpand(new GraphicTreeViewEventArgs(this, GraphicTreeViewAction.Expand));
				}
			}
		}
		
		/// <summary>
		/// Recursion continues even when this node's expand is cancelled, so descendants can end up
		/// with their flags set under a collapsed parent.
		/// </summary>
		public void ExpandAll()
		{
			Expand();
			foreach (GraphicTreeNode child in Nodes) {
				child.ExpandAll();
			}
		}
		
		/// <summary>
		/// For example, two children with three leaves each give 2 without subtrees and 8 with
		/// them.
		/// </summary>
		public int GetNodeCount(bool includeSubTrees)
		{
			int count = this.Nodes.Count;
			if(includeSubTrees) foreach(GraphicTreeNode node in Nodes) count += node.GetNodeCount(true);
			return count;
		}
		
		/// <summary>
		/// The root counts its children even when not expanded. Below it, a collapsed node
		/// contributes 0, which hides its whole subtree.
		/// </summary>
		public int GetVisibleNodeCount(bool includeSubTrees)
		{
			if(IsExpanded || IsRoot) {
				int count = Nodes.Count;
				if(includeSubTrees) { foreach(GraphicTreeNode node in Nodes) count += node.GetVisibleNodeCount(true);
				}return count;
			}return 0;
		}
		
		public void Remove() { if(Parent != null) Parent.Nodes.Remove(this); }
		
		public void Select()
		{
			Select(false);
		}
		
		/// <summary>
		/// A root is never added to the selection and raises no events, but with includeChildren
		/// its children are still selected. The Contains check keeps the list free of duplicates.
		/// </summary>
		public void Select(bool includeChildren)
		{
			if(TreeView == null) return;
			if(!IsRoot)
			{
				GraphicTreeViewCancelEventArgs e = new GraphicTreeViewCancelEventArgs(this, false, GraphicTreeViewAction.Select);
				TreeView.OnSelectionChanging(e);
				if(e.Cancel)return;
				if(!TreeView.Selection.Contains(this))
					TreeView.Selection.List.Add(this);
			}
			if(includeChildren) foreach (GraphicTreeNode child in Nodes) child.Select(true);
			EmitChanged(false);
			if(!IsRoot) TreeView.OnSelectionChanged(new GraphicTreeViewEventArgs(this, GraphicTreeViewAction.Select));
		}
		
		public void Toggle()
		{
			if(IsExpanded) Collapse();
			else Expand();
		}
		
		public void ToggleSelection()
		{
			ToggleSelection(false);
		}
		
		/// <summary>
		/// The direction follows this node alone, so children are forced to match it whatever their
		/// own state.
		/// </summary>
		public void ToggleSelection(bool includeChildren)
		{
			if(IsSelected) Deselect(includeChildren);
			else Select(includeChildren);
		}
		public override string ToString()
		{
			return "GraphicTreeNode: " + ((Text != null) ? Text : string.Empty);
		}
		/// <summary>
		/// The recursion runs to the top first so text is appended root-to-leaf. The topmost node
		/// appends nothing, and the delimiter is skipped below it so the path has no leading
		/// separator.
		/// </summary>
		private void GetFullPath(StringBuilder buffer, string delimiter)
		{
			if (Parent != null) {
				Parent.GetFullPath(buffer, delimiter);
				if (Parent.Parent != null) buffer.Append(delimiter);
				buffer.Append(Text);
			}
		}

		/// <summary>
		/// Pre-order successor: the first child (only if expanded when visible is true), else the
		/// next sibling, else the next sibling of the nearest ancestor that has one. It returns
		/// null past the last node.
		/// </summary>
		private GraphicTreeNode GetNextNode(bool visible)
		{
			GraphicTreeNode node = this;

			if(node.Nodes.Count > 0) { if(node.IsExpanded || !visible) { return node.Nodes[0]; }
			}
			
			GraphicTreeNode nextSibling = NextSibling;
			while(nextSibling == null) {
				if (node.Parent == null) return null;
				node = node.Parent;
				nextSibling = node.NextSibling;
			}
			return nextSibling;
		}

		/// <summary>
		/// Pre-order predecessor: the deepest last descendant of the previous sibling, following
		/// only expanded nodes when visible is true. Failing that it returns the parent, unless the
		/// parent is the root, which yields null.
		/// </summary>
		private GraphicTreeNode GetPrevNode(bool visible)
		{
			GraphicTreeNode last = null;
			if(PreviousSibling != null) { last = PreviousSibling; } else if(Parent != null) {
				if(Parent.IsRoot) return null; return Parent;
			}if(last == null) return null;
			while((last.IsExpanded || !visible) && last.Nodes.Count > 0) {
				last = last.LastNode;
			}return last;
		}
		
		/// <summary>
		/// When detached, this does nothing.
		/// </summary>
		internal void EmitChanged(bool ignoreVisibility)
		{
			if(TreeView != null) TreeView.RequestRedraw(ignoreVisibility);
		}
		#endregion
	}
}
