/*
 * Event data naming a graphic tree node and, optionally, the action taken on it.
 */
using System;

namespace Dranefen.GUI
{
    public sealed class GraphicTreeViewEventArgs : EventArgs
    {
        private GraphicTreeViewAction action;
        private GraphicTreeNode node;

        /// <summary>
        /// Leaves action at the enum's default value, so Action reports that default when this
        /// constructor is used.
        /// </summary>
        public GraphicTreeViewEventArgs(GraphicTreeNode node)
        {
            this.node = node;
        }

        public GraphicTreeViewEventArgs(GraphicTreeNode node, GraphicTreeViewAction action)
            : this(node)
        {
            this.action = action;
        }

        public GraphicTreeViewAction Action
        {
            get { return action; }
        }

        public GraphicTreeNode Node
        {
            get { return node; }
        }
    }
}
