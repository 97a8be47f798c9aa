using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Reply to export_tags: the account's tags.
	/// </summary>
	[Serializable]
	[XmlRoot("response")]
	public class ExportTagsResponse : ResponseBase
	{
		[XmlArray("tags", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[XmlArrayItem("tag", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Tag[] Tags;
	}
}
