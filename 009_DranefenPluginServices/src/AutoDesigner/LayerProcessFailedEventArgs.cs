/*
 * Adds to the layer-processing event data the exception that made processing of that layer fail.
 * Page, layer, index and surface are passed unchanged to the base constructor.
 */
using System;
using Dranefen.PluginsInterface.AutoDesigner;

namespace Dranefen.PluginServices.AutoDesigner
{
	/// <summary>
	/// Summary description for LayerProcessFailedEventArgs.
	/// </summary>
	public sealed class LayerProcessFailedEventArgs : LayerProcessEventArgs
	{
		private Exception exception;

		public LayerProcessFailedEventArgs (Exception exception, Page page, Layer layer, int layerIndex, TargetSurface resultSurface) : base(page, layer, layerIndex, resultSurface)
		{
			this.exception = exception;
		}

		public Exception Exception { get { return this.exception; }}
	}
}
