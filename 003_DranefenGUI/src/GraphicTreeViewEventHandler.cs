namespace Dranefen.GUI
{
    /// <summary>
    /// Event handler that indicats some sort of visual event.
    /// </summary>
    public delegate void GraphicTreeViewEventHandler(object sender, GraphicTreeViewEventArgs e);
}
