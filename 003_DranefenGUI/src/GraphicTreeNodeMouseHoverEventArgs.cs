namespace Dranefen.GUI
{
    /// <summary>
    /// Is used if a user hovers over a node.
    /// </summary>
    public delegate void GraphicTreeNodeMouseHoverEventHandler(object sender, GraphicTreeNodeMouseHoverEventArgs e);

    /// <summary>
    /// Event data for the node the mouse came to rest over.
    /// </summary>
    public sealed class GraphicTreeNodeMouseHoverEventArgs : System.EventArgs
    {
        private readonly GraphicTreeNode node;

        public GraphicTreeNodeMouseHoverEventArgs(GraphicTreeNode node)
        {
            this.node = node;
        }

        public GraphicTreeNode Node
        {
            get { return this.node; }
        }
    }
}
