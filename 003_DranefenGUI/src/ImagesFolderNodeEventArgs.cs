/*
 * Event data for node mouse events, carrying the row hit and the original mouse arguments. The
 * double-click variant adds CancelCollapse, which OnMouseDoubleClick checks before toggling the
 * node.
 */
using System;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	partial class ImageFoldersTreeView
	{
		public class ImagesFolderNodeEventArgs : EventArgs
		{
			private ImagesFolderNode _node;
			private MouseEventArgs _mouseEventArgs;
			public ImagesFolderNodeEventArgs(ImagesFolderNode node, MouseEventArgs mouseEventArgs)
			{
				this._node = node;
				this._mouseEventArgs = mouseEventArgs;
			}

			public ImagesFolderNode Node { get { return this._node; } }
			public MouseEventArgs MouseEventArgs { get { return this._mouseEventArgs; } }
		}

		public partial class ImagesFolderDoubleClickNodeEventArgs : ImagesFolderNodeEventArgs
		{
			/// <summary>
			/// Set to true to keep the node from collapsing or expanding
			/// </summary>
			public bool CancelCollapse;
		}
	}
}
