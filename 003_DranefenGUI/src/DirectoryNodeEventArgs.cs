/*
 * Event data carrying a DirectoryNode. DirectoryNodeMouseClickEventArgs adds mouse button, click
 * count, position and wheel delta by handing them to MouseEventArgs.
 */
using System;
using System.Windows.Forms;

namespace Dranefen.GUI
{
    public sealed class DirectoryNodeEventArgs : EventArgs
    {
        DirectoryNode node;

        public DirectoryNodeEventArgs( DirectoryNode node )
        {
            this.node = node;
        }

        public DirectoryNode Node
        {
            get { return node; }
        }
    }

    public sealed class DirectoryNodeMouseClickEventArgs : MouseEventArgs
    {
        DirectoryNode node;

        /// <summary>
        /// Mouse details go straight to the MouseEventArgs base; only the node is stored here.
        /// </summary>
        public DirectoryNodeMouseClickEventArgs( DirectoryNode node, MouseButtons button, int clicks, int x, int y,
            int delta )
            : base( button, clicks, x, y, delta )
        {
            this.node = node;
        }

        public DirectoryNode Node
        {
            get { return node; }
        }
    }
}
