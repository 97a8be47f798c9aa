namespace Dranefen.PluginsInterface.AutoDesigner
{
	public partial class Page
	{
		/// <summary>
		/// An untitled page of no type with no layers.
		/// </summary>
		public Page() : this(null, null, false, false, new LayersContainer(), false)
		{
		}

		/// <summary>
		/// A page that is not flipped and not invalidated on configuration changes.
		/// </summary>
		public Page(PageType type, string title, LayersContainer layers) : this(type, title, false, false, layers, false)
		{
		}
	}
}
