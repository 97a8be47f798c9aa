using System;

namespace Dranefen.GUI
{
	/// <summary>
	/// Asks handlers for the folder data of a node; a handler that has it (e.g. from a cache) sets
	/// FolderData, otherwise the node reads its folder from disk.
	/// </summary>
	public sealed class FolderDataEventArgs : EventArgs
	{
		private readonly BaseFolderTreeNode node;
		private FolderData folderData;

		public FolderDataEventArgs(BaseFolderTreeNode node)
		{
			this.node = node;
		}

		public BaseFolderTreeNode Node
		{
			get { return this.node; }
		}

		public FolderData FolderData
		{
			get { return this.folderData; }
			set { this.folderData = value; }
		}
	}
}
