namespace Dranefen.GUI
{
    /// <summary>
    /// An event that represents an action. It can be cancelled.
    /// </summary>
    public delegate void GraphicTreeViewCancelEventHandler(object sender, GraphicTreeViewCancelEventArgs e);
}
