/*
 * Carries the node being dragged, the selection collection and the mouse event for a drag, all
 * fixed at construction and read-only.
 */
using System;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	public sealed class GraphicTreeDragNodeEventArgs : EventArgs
	{
		#region Fields
		
		private readonly GraphicTreeNode node;
		private readonly MouseEventArgs margs;
		private readonly GraphicTreeNodeSelectionCollection collection;
		#endregion

		#region Constructors

		/// <summary>
		/// The arguments are stored as given, with no null checks.
		/// </summary>
		public GraphicTreeDragNodeEventArgs(GraphicTreeNode node, GraphicTreeNodeSelectionCollection collection, MouseEventArgs mevent)
		{
			this.node = node;
			this.collection = collection;
			this.margs = mevent;
		}
		#endregion

		#region Properties

		public MouseEventArgs MouseEventArgs
		{
			get { return margs; }
		}

		public GraphicTreeNodeSelectionCollection Collection
		{
			get { return this.collection; }
		}

		public GraphicTreeNode Node
		{
			get { return this.node; }
		}

		#endregion
	}
}
