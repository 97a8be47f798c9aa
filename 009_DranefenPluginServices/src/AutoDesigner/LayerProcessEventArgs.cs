/*
 * Holds the data for one layer-processing event: the page, the layer, that layer's index and the
 * resulting surface. The constructor sets all four, and each is exposed read-only.
 */
using System;
using Dranefen.PluginsInterface.AutoDesigner;

namespace Dranefen.PluginServices.AutoDesigner
{
	/// <summary>
	/// Summary description for LayerProcessEventArgs.
	/// </summary>
	public class LayerProcessEventArgs : EventArgs
	{
		private TargetSurface resultSurface;
		private Page page;
		private Layer layer;
		private int index;

		/// <summary>
		/// The surface arrives as resultBitmap and is read back through ResultSurface. layerIndex
		/// is stored as given.
		/// </summary>
		public LayerProcessEventArgs(Page page, Layer layer, int layerIndex, TargetSurface resultBitmap)
		{
			this.page = page;
			this.layer = layer;
			this.index = layerIndex;
			this.resultSurface = resultBitmap;
		}

		public TargetSurface ResultSurface { get { return this.resultSurface; }}

		public Page Page { get { return this.page; }}

		public Layer Layer { get { return this.layer; }}

		public int Index { get { return this.index; }}
	}
}
