using System;
using System.Collections;
using System.Collections.Generic;

namespace Dranefen.GUI
{
	partial class ImageFoldersTreeView
	{
		/// <summary>
		/// Private editing side of the selection; outside code can read the selection but only the
		/// tree and its nodes change it.
		/// </summary>
		private interface IImagesFolderNodeSelectionList
		{
			void Clear();
			void Add(ImagesFolderNode node);
			void Remove(ImagesFolderNode node);
		}

		/// <summary>
		/// Holds selected nodes in the order they were picked. Contains and Remove compare by
		/// reference, and adding a duplicate does nothing.
		/// </summary>
		public class ImagesFolderNodeSelectionList : IEnumerable<ImagesFolderNode>, IImagesFolderNodeSelectionList
		{
			private List<ImagesFolderNode> _items = new List<ImagesFolderNode>();

			/// <summary>
			/// Constructor
			/// </summary>
			public ImagesFolderNodeSelectionList()
			{
			}

			/// <summary>
			/// Gets the node at the meditated location
			/// </summary>
			/// <param name="index"></param>
			/// <returns></returns>
			public ImagesFolderNode this[int index]
			{
				get
				{
					return this._items[index];
				}
			}

			/// <summary>
			/// Gets the count of items in this list
			/// </summary>
			public int Count { get { return this._items.Count; } }

			/// <summary>
			/// Determines of this list constains a meditated item
			/// </summary>
			/// <param name="node">The node to test</param>
			/// <returns></returns>
			public bool Contains(ImagesFolderNode node)
			{
				return this._items.Contains(node);
			}

			#region IEnumerable<ImagesFolderNode> Members

			IEnumerator<ImagesFolderNode> IEnumerable<ImagesFolderNode>.GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			#endregion

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this._items.GetEnumerator();
			}

			#endregion

			#region IImagesFolderNodeSelectionList Members

			void IImagesFolderNodeSelectionList.Clear()
			{
				this._items.Clear();
			}

			/// <summary>
			/// The duplicate check keeps each node in the list once even when range and include
			/// selection visit it again.
			/// </summary>
			void IImagesFolderNodeSelectionList.Add(ImagesFolderNode node)
			{
				if(!this.Contains(node))
					this._items.Add(node);
			}

			void IImagesFolderNodeSelectionList.Remove(ImagesFolderNode node)
			{
				if(this.Contains(node))
					this._items.Remove(node);
			}

			#endregion
		}
	}
}
