/*
 * Asks for an Item by Guid or by key. The unused identifier stays null or Guid.Empty, and the
 * handler sets Item.
 */
using System;

namespace Dranefen.PluginsInterface.AutoDesigner {
	public sealed class ItemRequestEventArgs : EventArgs {
		private string key;
		private Guid itemGuid;
		private Item item;

		public ItemRequestEventArgs(Guid itemGuid) {
			this.itemGuid = itemGuid;
		}

		public ItemRequestEventArgs(string key) {
			this.key = key;
		}

		public string Key {
			get { return key; }
		}

		public Guid ItemGuid {
			get { return itemGuid; }
		}

		public Item Item {
			get { return item; }
			set { item = value; }
		}
	}
}
