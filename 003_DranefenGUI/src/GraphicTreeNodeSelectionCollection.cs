using System.Collections;
using System.Collections.Generic;

namespace Dranefen.GUI
{
	/// <summary>
	/// The selected nodes of a GraphicTreeView in the order they were selected. The nodes add and
	/// remove themselves through List when they are selected or deselected.
	/// </summary>
	public sealed class GraphicTreeNodeSelectionCollection : IEnumerable<GraphicTreeNode>
	{
		private readonly List<GraphicTreeNode> list = new List<GraphicTreeNode>();

		internal List<GraphicTreeNode> List
		{
			get { return this.list; }
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public GraphicTreeNode this[int index]
		{
			get { return this.list[index]; }
		}

		public bool Contains(GraphicTreeNode node)
		{
			return this.list.Contains(node);
		}

		public IEnumerator<GraphicTreeNode> GetEnumerator()
		{
			// A copy, so handlers may change the selection while it is enumerated.
			return new List<GraphicTreeNode>(this.list).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
