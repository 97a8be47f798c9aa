/*
 * Ordered child list owned by one GraphicTreeNode. Every attach writes the node's parent and
 * treeView fields to the owner and the owner's view. Every detach first deselects the node's
 * subtree, then nulls those fields. A redraw is requested through the owner's EmitChanged(true)
 * only while the owner is expanded, except in Clear, which always requests one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dranefen.GUI
{
	public sealed class GraphicTreeNodeCollection : ICollection
	{
		GraphicTreeNode owner;
		private List<GraphicTreeNode> list = new List<GraphicTreeNode>();

		public GraphicTreeNodeCollection(GraphicTreeNode owner)
		{
			this.owner = owner;
		}
		
		public GraphicTreeNode Owner { get { return owner; } }
		
		public int Count { get { return list.Count; } }
		
		public bool IsSynchronized { get { return false; } }
		
		public object SyncRoot { get { return this; } }
		
		public GraphicTreeNode this[int index]
		{
			get { return list[index]; }
			set {
				GraphicTreeNode old = list[index];
				// The outgoing node and its subtree are deselected while still attached, so the
				// view can raise selection events for them.
				old.Deselect(true);
				value.parent = Owner;
				value.treeView = Owner.TreeView;
				list[index] = value;
				old.parent = null;
				old.treeView = null;
				if(value.parent != null)
					if(value.parent.IsExpanded) Changed();
			}
		}
		
		public GraphicTreeNode Add(string text)
		{
			GraphicTreeNode node = new GraphicTreeNode(text);
			Add(node);
			return node;
		}
		
		public int Add(GraphicTreeNode node)
		{
			list.Add(node);
			node.parent = Owner;
			node.treeView = Owner.TreeView;
			if(node.parent != null) {
				if(node.parent.IsExpanded) Changed();
			}
			// This reports the node's position via IndexOf, which is the last slot for a node not
			// already in this list.
			return node.Index;
		}
		
		public void AddRange(GraphicTreeNode[] nodes)
		{
			foreach (GraphicTreeNode node in nodes) Add(node);
		}
		
		public void Clear()
		{
			foreach (GraphicTreeNode node in list) node.Deselect(true);
			list.Clear();
			Changed();
		}
		
		public bool Contains(GraphicTreeNode node) { return list.Contains(node); }
		
		/// <summary>
		/// Copies element by element, so any Array whose element type accepts GraphicTreeNode
		/// works.
		/// </summary>
		public void CopyTo(Array array, int index) { for(int i = 0; i < list.Count; i++) array.SetValue(list[i], i + index); }
		
		public void CopyTo(GraphicTreeNode[] dest, int index) { if(list.Count > 0) this.list.CopyTo(0, dest, index, list.Count); }
		
		public IEnumerator GetEnumerator() { return this.list.GetEnumerator(); }
		
		public int IndexOf(GraphicTreeNode node) { return list.IndexOf(node); }
		
		public GraphicTreeNode Insert(int index, string text)
		{
			GraphicTreeNode node = new GraphicTreeNode(Owner, text);
			Insert(index, node);
			return node;
		}
		public void Insert(int index, GraphicTreeNode node)
		{
			node.parent = Owner;
			node.treeView = Owner.TreeView;
			list.Insert(index, node);
			if(node.parent != null)
				if(node.parent.IsExpanded) Changed();
		}
		
		public void Remove(GraphicTreeNode node) { Remove(node, false); }
		
		public void Remove(GraphicTreeNode node, bool includeChildren)
		{
			// Descendants are removed back to front so the indices still to be visited stay valid
			// as the list shrinks.
			if(includeChildren) for(int i = node.Nodes.Count - 1; i >= 0; i--) node.Nodes.Remove(node.Nodes[i], true);
			node.Deselect(true);
			list.Remove(node);
			// The redraw check runs before parent is nulled, since afterwards the owner can no
			// longer be reached through the node.
			if(node.parent != null)
				if(node.parent.IsExpanded) Changed();
			node.parent = null;
			node.treeView = null;
		}
		
		public void RemoveAt(int index)
		{
			// Only the upper bound is checked here; a negative index is rejected by
			// List<T>.RemoveAt with the same exception type.
			if(index >= list.Count) throw new ArgumentOutOfRangeException();
			GraphicTreeNode node = list[index];
			node.Deselect(true);
			list.RemoveAt(index);
			if(node.parent != null)
				if(node.parent.IsExpanded) Changed();
			node.parent = null;
			node.treeView = null;
		}
		internal void Changed() { owner.EmitChanged(true); }
	}
}
