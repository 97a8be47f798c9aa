using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Reply to get_account_tree.
	/// </summary>
	[Serializable]
	[XmlRoot("response")]
	public class GetAccountTreeResponse : ResponseBase
	{
		[XmlElement("tree", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public FolderTree Tree;
	}
}
