/*
 * Carries the Point Delta passed to ItemConfigurationEditor.LayerDragged during a drag.
 */
using System;

namespace Dranefen.PluginsInterface.AutoDesigner {
	public class LayerDraggedEvent : EventArgs{		
		public System.Drawing.Point Delta;

		public LayerDraggedEvent(System.Drawing.Point delta) {
			this.Delta = delta;
		}

	}
}
