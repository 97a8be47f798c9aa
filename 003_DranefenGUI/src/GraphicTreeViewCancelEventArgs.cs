/*
 * Event data for a cancellable action on a graphic tree node: it carries the node and the action
 * kind, and the inherited Cancel flag starts from the value the raiser passes.
 */
using System;
using System.ComponentModel;

namespace Dranefen.GUI
{
    public sealed class GraphicTreeViewCancelEventArgs : CancelEventArgs
    {
        private GraphicTreeViewAction action;
        private GraphicTreeNode node;

        public GraphicTreeViewCancelEventArgs(GraphicTreeNode node, bool cancel, GraphicTreeViewAction action)
            : base(cancel)
        {
            this.node = node;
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
