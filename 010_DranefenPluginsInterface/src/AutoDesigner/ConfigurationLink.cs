/*
 * A configuration that stands for another layer's configuration.
 */
using System;

namespace Dranefen.PluginsInterface.AutoDesigner {
	public class ConfigurationLink : ItemConfiguration {
		private Layer ownerLayer;

		public ConfigurationLink(Layer ownerLayer) {
			if (ownerLayer == null)
				throw new ArgumentNullException("\"Owner layer can not be null");
			this.ownerLayer = ownerLayer;
		}

		/// <summary>
		/// Zwraca konfigurację warstwy, na którą wskazuje ten obiekt.
		/// </summary>
		public ItemConfiguration Link {
			// Read on every access, so it follows later reassignments of that layer's
			// Configuration.
			get { return ownerLayer.Configuration; }
		}

		/// <summary>
		/// The clone points at the same layer; the target configuration is not copied.
		/// </summary>
		public override ItemConfiguration Clone() {
			return new ConfigurationLink(this.ownerLayer);
		}
	}
}
