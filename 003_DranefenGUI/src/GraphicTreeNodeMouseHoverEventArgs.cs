namespace Dranefen.GUI
{
    /// <summary>
    /// Is used if a user hovers over a node.
    /// </summary>
    public delegate void GraphicTreeNodeMouseHoverEventHandler(object sender, GraphicTreeNodeMouseHoverEventArgs e);
}
