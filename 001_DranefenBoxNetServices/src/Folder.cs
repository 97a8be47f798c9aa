using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// A folder of the account tree, &lt;folder id="" name=""&gt;&lt;folders&gt;...&lt;/folders&gt;&lt;/folder&gt;.
	/// </summary>
	[Serializable]
	public class Folder
	{
		[XmlAttribute("id")]
		public string Id;
		[XmlAttribute("name")]
		public string Name;
		[XmlArray("folders", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[XmlArrayItem("folder", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Folder[] Folders;

		/// <summary>
		/// The sub-folder of that name (case-insensitively, as the service compares names), looked
		/// for among the direct sub-folders only or, when recursive, through the whole branch
		/// (breadth first); null when there is none.
		/// </summary>
		public Folder GetFolder(string name, bool recursive)
		{
			if (Folders == null)
				return null;
			foreach (Folder folder in Folders)
			{
				if (string.Equals(folder.Name, name, StringComparison.OrdinalIgnoreCase))
					return folder;
			}
			if (recursive)
			{
				foreach (Folder folder in Folders)
				{
					Folder found = folder.GetFolder(name, true);
					if (found != null)
						return found;
				}
			}
			return null;
		}
	}
}
