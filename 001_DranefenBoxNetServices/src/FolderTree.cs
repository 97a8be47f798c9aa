using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// The tree that get_account_tree lists: the requested folder and its sub-folders.
	/// </summary>
	[Serializable]
	public class FolderTree
	{
		[XmlElement("folder", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Folder Root;

		/// <summary>
		/// A sub-folder of the listed folder by name (see Folder.GetFolder); null when missing.
		/// </summary>
		public Folder GetFolder(string name, bool recursive)
		{
			return Root == null ? null : Root.GetFolder(name, recursive);
		}
	}
}
