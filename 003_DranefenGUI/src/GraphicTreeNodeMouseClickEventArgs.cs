namespace Dranefen.GUI
{
    /// <summary>
    /// Is user whenever a user clicks on a node.
    /// </summary>
    public delegate void GraphicTreeNodeMouseClickEventHandler(object sender, GraphicTreeNodeMouseClickEventArgs e);

    /// <summary>
    /// Mouse event data for a click on a node, with the node clicked.
    /// </summary>
    public sealed class GraphicTreeNodeMouseClickEventArgs : System.Windows.Forms.MouseEventArgs
    {
        private readonly GraphicTreeNode node;

        public GraphicTreeNodeMouseClickEventArgs(GraphicTreeNode node, System.Windows.Forms.MouseButtons button, int clicks, int x, int y)
            : base(button, clicks, x, y, 0)
        {
            this.node = node;
        }

        public GraphicTreeNode Node
        {
            get { return this.node; }
        }
    }
}
