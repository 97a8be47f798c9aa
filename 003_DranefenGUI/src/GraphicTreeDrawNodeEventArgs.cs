/*
 * Bundles a tree node with the rectangle and Graphics surface used to draw it, all set once in the
 * constructor.
 */
using System;
using System.Drawing;

namespace Dranefen.GUI
{
	public sealed class GraphicTreeDrawNodeEventArgs : EventArgs
	{
		#region Fields

		private readonly GraphicTreeNode node;
		/// <summary>
		/// Rectangle is a struct, so this holds a copy, while the Graphics is shared by reference.
		/// </summary>
		private readonly Rectangle bounds;
		private readonly Graphics g;

		#endregion

		#region Constructors

		public GraphicTreeDrawNodeEventArgs(GraphicTreeNode node, Rectangle bounds, Graphics g)
		{
			this.g = g;
			this.bounds = bounds;
			this.node = node;
		}
		
		#endregion

		#region Properties

		public GraphicTreeNode Node
		{
			get { return this.node; }
		}

		public Rectangle Bounds
		{
			get { return this.bounds; }
		}

		public Graphics Graphics
		{
			get { return this.g; }
		}

		#endregion
	}
}
