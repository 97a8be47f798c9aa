using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Reply to public_share: the public name the item is reached by.
	/// </summary>
	[Serializable]
	[XmlRoot("response")]
	public class PublicShareResponse : ResponseBase
	{
		[XmlElement("public_name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string PublicName;
	}
}
