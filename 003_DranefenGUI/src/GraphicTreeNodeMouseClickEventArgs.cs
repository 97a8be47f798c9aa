namespace Dranefen.GUI
{
    /// <summary>
    /// Is user whenever a user clicks on a node.
    /// </summary>
    public delegate void GraphicTreeNodeMouseClickEventHandler(object sender, GraphicTreeNodeMouseClickEventArgs e);
}
