using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Reply to register_new_user: the new account's token and user.
	/// </summary>
	[Serializable]
	[XmlRoot("response")]
	public class RegisterNewUserResponse : ResponseBase
	{
		[XmlElement("auth_token", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string AuthToken;
		[XmlElement("user", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public User User;
	}
}
