using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// A friend of the account (get_friends).
	/// </summary>
	[Serializable]
	public class Friend
	{
		[XmlElement("name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name;
		[XmlElement("email", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Email;
		[XmlElement("accepted", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool Accepted;
	}
}
