using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// The account a token signs in (the user element of the sign-in replies).
	/// </summary>
	[Serializable]
	public class User
	{
		[XmlElement("login", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Login;
		[XmlElement("email", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Email;
	}
}
