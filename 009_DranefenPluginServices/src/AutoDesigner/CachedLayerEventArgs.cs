/*
 * Carries one layer to event handlers and lets a handler return a previously cached target surface
 * through the settable CachedResult, which stays null unless some handler assigns it.
 */
using System;
using Dranefen.PluginsInterface.AutoDesigner;

namespace Dranefen.PluginServices.AutoDesigner
{
	/// <summary>
	/// Summary description for CachedLayerEventArgs.
	/// </summary>
	public sealed class CachedLayerEventArgs : EventArgs
	{
		private TargetSurface cachedResult;
		private Layer layer;

		public CachedLayerEventArgs(Layer layer)
		{
			this.layer = layer;
		}

		public TargetSurface CachedResult { get { return this.cachedResult; } set { this.cachedResult = value; } }

		public Layer Layer { get { return this.layer; } }
	}
}
