/*
 * Asks for an ItemConfiguration by Guid or by string key. Only the chosen constructor's field is
 * set; the other keeps null or Guid.Empty.
 */
using System;

namespace Dranefen.PluginsInterface.AutoDesigner {
	public sealed class ItemConfigRequestEventArgs : EventArgs {
		private string key;
		private Guid itemConfigGuid;
		private ItemConfiguration itemConfiguration;

		public ItemConfigRequestEventArgs(Guid itemConfigGuid) {
			this.itemConfigGuid = itemConfigGuid;
		}

		public ItemConfigRequestEventArgs(string key) {
			this.key = key;
		}

		public string Key {
			get { return key; }
		}

		public Guid ItemConfigGuid {
			get { return itemConfigGuid; }
		}

		/// <summary>
		/// Writable so the handler can return the requested configuration.
		/// </summary>
		public ItemConfiguration ItemConfig {
			get { return itemConfiguration; }
			set { itemConfiguration = value; }
		}
	}
}
