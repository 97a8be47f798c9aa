/*
 * Drag data given to DoDragDrop and then to SelectionDropped. It holds the tree's live selection
 * list, which the tree clears right after the event, and the mouse move that crossed the drag
 * threshold.
 */
using System;
using System.Windows.Forms;

namespace Dranefen.GUI
{
	partial class ImageFoldersTreeView
	{
		public class SelectionDropEventArgs : EventArgs
		{
			ImagesFolderNodeSelectionList _droppedNodes;
			private MouseEventArgs _startDragMouseEventArgs;

			public SelectionDropEventArgs(ImagesFolderNodeSelectionList droppedNodes, MouseEventArgs startDragMouseArgs)
			{
				this._droppedNodes = droppedNodes;
				this._startDragMouseEventArgs = startDragMouseArgs;
			}

			/// <summary>
			/// Gets the dropped nodes
			/// </summary>
			public ImagesFolderNodeSelectionList DroppedNodes { get { return this._droppedNodes; } }

			public MouseEventArgs StartDragMouseArgs { get { return this._startDragMouseEventArgs; } }
		}
	}
}
