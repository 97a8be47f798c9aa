using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// A custom drawn tree: each row shows an expand box, the node's image in a square as high as
	/// the row, and its text. Nodes are selected with the mouse (Ctrl adds, Shift adds a range) or
	/// the arrow keys, and a selection can be dragged out as a GraphicTreeDragNodeEventArgs.
	/// Derived trees draw over a node in OnDrawNode and change the text through OnDrawNodeText and
	/// GetNodeTextBoxSize.
	/// </summary>
	public class GraphicTreeView : ScrollableControl
	{
		#region Fields

		private readonly GraphicTreeNode root;
		private readonly GraphicTreeNodeSelectionCollection selection = new GraphicTreeNodeSelectionCollection();
		private readonly System.Windows.Forms.ToolTip nodesToolTip = new System.Windows.Forms.ToolTip();
		private string pathSeparator = "\\";
		private int itemHeight = 32;
		private int indent = 16;
		private Color selectionBackColor = SystemColors.Highlight;
		private Color selectionForeColor = SystemColors.HighlightText;

		/// <summary>
		/// Rows in display order (expanded branches only); rebuilt after a structural change.
		/// </summary>
		private readonly List<GraphicTreeNode> rows = new List<GraphicTreeNode>();
		private readonly Dictionary<GraphicTreeNode, int> rowIndex = new Dictionary<GraphicTreeNode, int>();
		private readonly Dictionary<GraphicTreeNode, int> textWidths = new Dictionary<GraphicTreeNode, int>();
		private readonly object layoutLock = new object();
		private bool layoutDirty = true;
		private int shownRowCount = -1;
		private int builtTopLevelCount;

		private GraphicTreeNode hoverNode;
		private GraphicTreeNode anchorNode;
		private GraphicTreeNode mouseDownNode;
		private Point mouseDownLocation;
		private bool narrowSelectionOnUp;

		#endregion

		public GraphicTreeView()
		{
			this.SetStyle(ControlStyles.UserPaint
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw
				| ControlStyles.Selectable, true);
			this.root = new GraphicTreeNode(this);
			this.BackColor = SystemColors.Window;
			this.AutoScroll = true;
		}

		#region Properties

		/// <summary>
		/// The top level nodes.
		/// </summary>
		[Browsable(false)]
		public GraphicTreeNodeCollection Nodes
		{
			get { return this.root.Nodes; }
		}

		[Browsable(false)]
		public GraphicTreeNodeSelectionCollection Selection
		{
			get { return this.selection; }
		}

		[DefaultValue("\\")]
		public string PathSeparator
		{
			get { return this.pathSeparator; }
			set { this.pathSeparator = value; }
		}

		/// <summary>
		/// Height of every row; the node image is drawn in a square of this size.
		/// </summary>
		[DefaultValue(32)]
		public int ItemHeight
		{
			get { return this.itemHeight; }
			set
			{
				this.itemHeight = Math.Max(1, value);
				this.RequestRedraw(true);
			}
		}

		/// <summary>
		/// Width of one level of indentation, which is also the width of the expand box column.
		/// </summary>
		[DefaultValue(16)]
		public int Indent
		{
			get { return this.indent; }
			set
			{
				this.indent = Math.Max(0, value);
				this.RequestRedraw(true);
			}
		}

		public Color SelectionBackColor
		{
			get { return this.selectionBackColor; }
			set { this.selectionBackColor = value; this.Invalidate(); }
		}

		public Color SelectionForeColor
		{
			get { return this.selectionForeColor; }
			set { this.selectionForeColor = value; this.Invalidate(); }
		}

		/// <summary>
		/// The tool tip that shows the text of the node under the mouse.
		/// </summary>
		[Browsable(false)]
		public System.Windows.Forms.ToolTip NodesToolTip
		{
			get { return this.nodesToolTip; }
		}

		#endregion

		#region Events

		public event GraphicTreeViewCancelEventHandler BeforeExpand;
		public event GraphicTreeViewEventHandler AfterExpand;
		public event GraphicTreeViewCancelEventHandler BeforeCollapse;
		public event GraphicTreeViewEventHandler AfterCollapse;
		public event GraphicTreeViewCancelEventHandler SelectionChanging;
		public event GraphicTreeViewEventHandler SelectionChanged;
		public event GraphicTreeNodeMouseClickEventHandler NodeMouseClick;
		public event GraphicTreeNodeMouseClickEventHandler NodeMouseDoubleClick;
		public event GraphicTreeNodeMouseHoverEventHandler NodeMouseHover;
		public event GraphicTreeDrawNodeEventHandler DrawNode;

		protected internal virtual void OnBeforeExpand(GraphicTreeViewCancelEventArgs e)
		{
			if (this.BeforeExpand != null) this.BeforeExpand(this, e);
		}

		protected internal virtual void OnAfterExpand(GraphicTreeViewEventArgs e)
		{
			if (this.AfterExpand != null) this.AfterExpand(this, e);
		}

		protected internal virtual void OnBeforeCollapse(GraphicTreeViewCancelEventArgs e)
		{
			if (this.BeforeCollapse != null) this.BeforeCollapse(this, e);
		}

		protected internal virtual void OnAfterCollapse(GraphicTreeViewEventArgs e)
		{
			if (this.AfterCollapse != null) this.AfterCollapse(this, e);
		}

		protected internal virtual void OnSelectionChanging(GraphicTreeViewCancelEventArgs e)
		{
			if (this.SelectionChanging != null) this.SelectionChanging(this, e);
		}

		protected internal virtual void OnSelectionChanged(GraphicTreeViewEventArgs e)
		{
			if (this.SelectionChanged != null) this.SelectionChanged(this, e);
		}

		protected virtual void OnNodeMouseClick(GraphicTreeNodeMouseClickEventArgs e)
		{
			if (this.NodeMouseClick != null) this.NodeMouseClick(this, e);
		}

		protected virtual void OnNodeMouseDoubleClick(GraphicTreeNodeMouseClickEventArgs e)
		{
			if (this.NodeMouseDoubleClick != null) this.NodeMouseDoubleClick(this, e);
		}

		protected virtual void OnNodeMouseHover(GraphicTreeNodeMouseHoverEventArgs e)
		{
			if (this.NodeMouseHover != null) this.NodeMouseHover(this, e);
		}

		/// <summary>
		/// Called after a node is drawn, so overrides and DrawNode handlers draw over it.
		/// </summary>
		protected virtual void OnDrawNode(GraphicTreeDrawNodeEventArgs e)
		{
			if (this.DrawNode != null) this.DrawNode(this, e);
		}

		/// <summary>
		/// Called when the mouse moves onto another node.
		/// </summary>
		protected virtual void OnShowNodeToolTip(GraphicTreeNode node)
		{
			this.NodesToolTip.SetToolTip(this, node.Text);
		}

		protected virtual void OnDrawNodeText(GraphicTreeNode node, PaintEventArgs e, Color foreColor, Rectangle textBox)
		{
			TextRenderer.DrawText(e.Graphics, node.Text, this.GetNodeFont(node), textBox, foreColor,
				TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
		}

		protected virtual Size GetNodeTextBoxSize(GraphicTreeNode node, Graphics g)
		{
			return new Size(TextRenderer.MeasureText(g, node.Text, this.GetNodeFont(node)).Width, this.ItemHeight);
		}

		#endregion

		#region Layout

		private Font GetNodeFont(GraphicTreeNode node)
		{
			return node.Font != null ? node.Font : this.Font;
		}

		/// <summary>
		/// Asks for a repaint; ignoreVisibility is set when nodes were added, removed, expanded or
		/// collapsed, so the rows and the scroll range are worked out again. May be called from any
		/// thread.
		/// </summary>
		public void RequestRedraw(bool ignoreVisibility)
		{
			if (ignoreVisibility)
			{
				lock (this.layoutLock)
				{
					this.layoutDirty = true;
					// Text widths are measured again, the texts or fonts may have changed.
					this.textWidths.Clear();
				}
			}
			if (!this.IsHandleCreated || this.IsDisposed)
				return;
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(this.UpdateView));
				return;
			}
			this.UpdateView();
		}

		private void UpdateView()
		{
			if (this.IsDisposed)
				return;
			bool dirty;
			lock (this.layoutLock)
			{
				dirty = this.layoutDirty;
			}
			if (dirty)
				this.UpdateScrollSize();
			this.Invalidate();
		}

		/// <summary>
		/// Sets the scroll range to the widest shown node and the height of all rows.
		/// </summary>
		private void UpdateScrollSize()
		{
			List<GraphicTreeNode> shown = this.GetRows();
			int width = 0;
			foreach (GraphicTreeNode node in shown)
			{
				Rectangle r = this.GetNodeRect(node);
				width = Math.Max(width, r.Right - this.AutoScrollPosition.X);
			}
			this.shownRowCount = shown.Count;
			this.AutoScrollMinSize = new Size(width, shown.Count * this.ItemHeight);
		}

		private List<GraphicTreeNode> GetRows()
		{
			lock (this.layoutLock)
			{
				this.EnsureLayout();
				return new List<GraphicTreeNode>(this.rows);
			}
		}

		/// <summary>
		/// Builds the rows again when a change was requested or the number of top level nodes
		/// changed (the invisible root is never expanded, so adding to it requests nothing).
		/// </summary>
		private void EnsureLayout()
		{
			lock (this.layoutLock)
			{
				if (!this.layoutDirty && this.builtTopLevelCount == this.root.Nodes.Count)
					return;
				this.rows.Clear();
				this.rowIndex.Clear();
				this.AddRows(this.root);
				this.builtTopLevelCount = this.root.Nodes.Count;
				this.layoutDirty = false;
			}
		}

		private void AddRows(GraphicTreeNode parent)
		{
			GraphicTreeNodeCollection nodes = parent.Nodes;
			for (int i = 0; i < nodes.Count; i++)
			{
				GraphicTreeNode node = nodes[i];
				this.rowIndex[node] = this.rows.Count;
				this.rows.Add(node);
				if (node.IsExpanded)
					this.AddRows(node);
			}
		}

		private int GetRow(GraphicTreeNode node)
		{
			lock (this.layoutLock)
			{
				this.EnsureLayout();
				int row;
				return this.rowIndex.TryGetValue(node, out row) ? row : -1;
			}
		}

		private int GetTextWidth(GraphicTreeNode node)
		{
			lock (this.layoutLock)
			{
				int width;
				if (!this.textWidths.TryGetValue(node, out width))
				{
					using (Bitmap bmp = new Bitmap(1, 1))
					using (Graphics g = Graphics.FromImage(bmp))
					{
						width = this.GetNodeTextBoxSize(node, g).Width;
					}
					this.textWidths[node] = width;
				}
				return width;
			}
		}

		/// <summary>
		/// The area of a shown node in client coordinates: its image square and its text, right of
		/// the expand box. Empty when the node is under a collapsed parent.
		/// </summary>
		public Rectangle GetNodeRect(GraphicTreeNode node)
		{
			int row = this.GetRow(node);
			if (row < 0)
				return Rectangle.Empty;
			Point offset = this.AutoScrollPosition;
			int x = offset.X + node.Level * this.Indent;
			int y = offset.Y + row * this.ItemHeight;
			return new Rectangle(x, y, this.ItemHeight + this.GetTextWidth(node), this.ItemHeight);
		}

		/// <summary>
		/// True when the node is shown (all its parents expanded) and its row is at least partly
		/// inside the client area.
		/// </summary>
		public bool IsNodeVisible(GraphicTreeNode node)
		{
			if (node == null || node.TreeView != this)
				return false;
			int row = this.GetRow(node);
			if (row < 0)
				return false;
			int y = this.AutoScrollPosition.Y + row * this.ItemHeight;
			return y + this.ItemHeight > 0 && y < this.ClientSize.Height;
		}

		/// <summary>
		/// The shown node whose row holds the point (client coordinates), or null.
		/// </summary>
		public GraphicTreeNode GetNodeAt(Point location)
		{
			int row = (location.Y - this.AutoScrollPosition.Y) / this.ItemHeight;
			if (location.Y - this.AutoScrollPosition.Y < 0)
				return null;
			List<GraphicTreeNode> shown = this.GetRows();
			return row < shown.Count ? shown[row] : null;
		}

		private void ScrollToNode(GraphicTreeNode node)
		{
			int row = this.GetRow(node);
			if (row < 0)
				return;
			int top = row * this.ItemHeight;
			int scrolled = -this.AutoScrollPosition.Y;
			if (top < scrolled)
				this.AutoScrollPosition = new Point(-this.AutoScrollPosition.X, top);
			else if (top + this.ItemHeight > scrolled + this.ClientSize.Height)
				this.AutoScrollPosition = new Point(-this.AutoScrollPosition.X, top + this.ItemHeight - this.ClientSize.Height);
			this.Invalidate();
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Nodes may have been added or removed under a collapsed parent, which requests no
			// new layout, so the rows are built again for every paint.
			lock (this.layoutLock)
			{
				this.layoutDirty = true;
			}
			List<GraphicTreeNode> shown = this.GetRows();
			if (shown.Count != this.shownRowCount)
				this.BeginInvoke(new MethodInvoker(this.UpdateScrollSize));
			int scrollY = this.AutoScrollPosition.Y;
			int first = Math.Max(0, (e.ClipRectangle.Top - scrollY) / this.ItemHeight);
			int last = Math.Min(shown.Count - 1, (e.ClipRectangle.Bottom - scrollY) / this.ItemHeight);
			for (int i = first; i <= last; i++)
			{
				GraphicTreeNode node = shown[i];
				Rectangle bounds = this.GetNodeRect(node);
				bool selected = node.IsSelected;

				Color back = selected ? this.SelectionBackColor : node.BackColor;
				if (back != Color.Empty)
				{
					using (SolidBrush brush = new SolidBrush(back))
						e.Graphics.FillRectangle(brush, new Rectangle(0, bounds.Y, this.ClientSize.Width, this.ItemHeight));
				}

				if (node.Nodes.Count > 0)
					this.DrawExpandBox(e.Graphics, node, bounds);

				if (node.Image != null)
				{
					Padding pad = node.ImagePadding;
					e.Graphics.DrawImage(node.Image, new Rectangle(bounds.X + pad.Left, bounds.Y + pad.Top,
						this.ItemHeight - pad.Horizontal, this.ItemHeight - pad.Vertical));
				}

				Rectangle textBox = new Rectangle(bounds.X + this.ItemHeight, bounds.Y, bounds.Width - this.ItemHeight, this.ItemHeight);
				this.OnDrawNodeText(node, e, selected ? this.SelectionForeColor : node.ForeColor, textBox);

				this.OnDrawNode(new GraphicTreeDrawNodeEventArgs(node, bounds, e.Graphics));
			}
		}

		private void DrawExpandBox(Graphics g, GraphicTreeNode node, Rectangle bounds)
		{
			int size = Math.Min(9, Math.Min(this.Indent, this.ItemHeight));
			Rectangle box = new Rectangle(bounds.X - this.Indent + (this.Indent - size) / 2, bounds.Y + (this.ItemHeight - size) / 2, size - 1, size - 1);
			g.FillRectangle(SystemBrushes.Window, box);
			g.DrawRectangle(SystemPens.ControlDark, box);
			int mid = box.Y + box.Height / 2;
			g.DrawLine(SystemPens.ControlText, box.X + 2, mid, box.Right - 2, mid);
			if (!node.IsExpanded)
			{
				int center = box.X + box.Width / 2;
				g.DrawLine(SystemPens.ControlText, center, box.Y + 2, center, box.Bottom - 2);
			}
		}

		#endregion

		#region Mouse and keyboard

		private bool IsInExpandBox(GraphicTreeNode node, Point location)
		{
			Rectangle bounds = this.GetNodeRect(node);
			return node.Nodes.Count > 0 && location.X >= bounds.X - this.Indent && location.X < bounds.X;
		}

		private void ClearSelection(GraphicTreeNode except)
		{
			foreach (GraphicTreeNode node in this.Selection)
			{
				if (node != except)
					node.Deselect();
			}
		}

		private void SelectRange(GraphicTreeNode from, GraphicTreeNode to)
		{
			List<GraphicTreeNode> shown = this.GetRows();
			int a = shown.IndexOf(from);
			int b = shown.IndexOf(to);
			if (a < 0) a = b;
			for (int i = Math.Min(a, b); i <= Math.Max(a, b); i++)
			{
				if (!shown[i].IsSelected)
					shown[i].Select();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Focus();
			this.narrowSelectionOnUp = false;
			GraphicTreeNode node = this.GetNodeAt(e.Location);
			this.mouseDownNode = node;
			this.mouseDownLocation = e.Location;
			if (node != null)
			{
				if (e.Button == MouseButtons.Left && this.IsInExpandBox(node, e.Location))
				{
					node.Toggle();
					this.mouseDownNode = null;
				}
				else if ((Control.ModifierKeys & Keys.Control) == Keys.Control && e.Button == MouseButtons.Left)
				{
					node.ToggleSelection();
					this.anchorNode = node;
				}
				else if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift && e.Button == MouseButtons.Left)
				{
					this.ClearSelection(null);
					this.SelectRange(this.anchorNode != null ? this.anchorNode : node, node);
				}
				else if (!node.IsSelected)
				{
					this.ClearSelection(node);
					node.Select();
					this.anchorNode = node;
				}
				else
				{
					// A press on a node that is already selected keeps the selection, so it can be
					// dragged; a plain click narrows it to that node on release.
					this.narrowSelectionOnUp = e.Button == MouseButtons.Left;
					this.anchorNode = node;
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			GraphicTreeNode node = this.GetNodeAt(e.Location);
			if (node != null && node == this.mouseDownNode)
			{
				if (this.narrowSelectionOnUp)
					this.ClearSelection(node);

				if (e.Button == MouseButtons.Right)
				{
					if (node.ContextMenuStrip != null)
						node.ContextMenuStrip.Show(this, e.Location);
					else if (node.ContextMenu != null)
						node.ContextMenu.Show(this, e.Location);
				}
				this.OnNodeMouseClick(new GraphicTreeNodeMouseClickEventArgs(node, e.Button, 1, e.X, e.Y));
			}
			this.narrowSelectionOnUp = false;
			this.mouseDownNode = null;
			base.OnMouseUp(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			GraphicTreeNode node = this.GetNodeAt(e.Location);
			if (node != null && !this.IsInExpandBox(node, e.Location))
			{
				if (e.Button == MouseButtons.Left)
					node.Toggle();
				this.OnNodeMouseDoubleClick(new GraphicTreeNodeMouseClickEventArgs(node, e.Button, 2, e.X, e.Y));
			}
			base.OnMouseDoubleClick(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && this.mouseDownNode != null && this.Selection.Count > 0)
			{
				Size drag = SystemInformation.DragSize;
				if (Math.Abs(e.X - this.mouseDownLocation.X) >= drag.Width || Math.Abs(e.Y - this.mouseDownLocation.Y) >= drag.Height)
				{
					GraphicTreeNode dragged = this.mouseDownNode;
					this.mouseDownNode = null;
					this.narrowSelectionOnUp = false;
					this.DoDragDrop(new GraphicTreeDragNodeEventArgs(dragged, this.Selection, e), DragDropEffects.Copy | DragDropEffects.Link);
				}
			}

			GraphicTreeNode node = this.GetNodeAt(e.Location);
			if (node != this.hoverNode)
			{
				this.hoverNode = node;
				if (node != null)
				{
					this.OnShowNodeToolTip(node);
					this.OnNodeMouseHover(new GraphicTreeNodeMouseHoverEventArgs(node));
				}
				else
					this.NodesToolTip.SetToolTip(this, null);
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			this.hoverNode = null;
			base.OnMouseLeave(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Up and Down move the selection (Shift extends it from the anchor), Right expands or goes
		/// to the first child, Left collapses or goes to the parent.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			GraphicTreeNode current = this.anchorNode != null && this.anchorNode.TreeView == this ? this.anchorNode : null;
			if (current == null && this.Nodes.Count > 0)
				current = this.Nodes[0];
			GraphicTreeNode target = null;
			if (current != null)
			{
				switch (e.KeyCode)
				{
					case Keys.Down:
						target = current.IsSelected ? current.NextVisibleNode : current;
						break;
					case Keys.Up:
						target = current.IsSelected ? current.PreviousVisibleNode : current;
						break;
					case Keys.Right:
						if (current.Nodes.Count > 0 && !current.IsExpanded)
							current.Expand();
						else if (current.IsExpanded)
							target = current.FirstNode;
						break;
					case Keys.Left:
						if (current.IsExpanded)
							current.Collapse();
						else if (current.Parent != null && !current.Parent.IsRoot)
							target = current.Parent;
						break;
				}
			}
			if (target != null)
			{
				if (e.Shift && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
				{
					target.Select();
				}
				else
				{
					this.ClearSelection(target);
					target.Select();
				}
				this.anchorNode = target;
				this.ScrollToNode(target);
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.nodesToolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
