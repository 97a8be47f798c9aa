namespace Dranefen.GUI
{
    /// <summary>
    /// Is called whenever a node has to be drawn by the GraphicTreeview.
    /// </summary>
    public delegate void GraphicTreeDrawNodeEventHandler(object sender, GraphicTreeDrawNodeEventArgs e);
}
