namespace Dranefen.GUI
{
	/// <summary>
	/// An action of the GraphicTreeview.
	/// </summary>
	public enum GraphicTreeViewAction
	{
		/// <summary>
		/// Unknown is 0, the value of any unset action field.
		/// </summary>
		Unknown,
		Collapse,
		Expand,
		Select,
		Deselect,
		NodeContextMenuStripShow,
		GeneralContextMenuStripShow
	}
}
