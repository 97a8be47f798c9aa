/*
 * Hands a layer and its result surface to handlers that may store them in a cache. A handler
 * reports success by setting Saved, which starts false and stays false if no handler sets it.
 */
using System;
using Dranefen.PluginsInterface.AutoDesigner;

namespace Dranefen.PluginServices.AutoDesigner
{
	/// <summary>
	/// Summary description for SaveLayerCacheEventArgs.
	/// </summary>
	public sealed class SaveLayerCacheEventArgs : EventArgs
	{
		private TargetSurface resultSurface;
		private bool saved = false;
		private Layer layer;

		public SaveLayerCacheEventArgs(Layer layer, TargetSurface result)
		{
			this.layer = layer;
			this.resultSurface = result;
		}

		public TargetSurface ResultSurface { get { return this.resultSurface; }}

		public bool Saved { get { return this.saved; } set { this.saved = value; }}

		public Layer Layer { get { return this.layer; }}
	}
}
