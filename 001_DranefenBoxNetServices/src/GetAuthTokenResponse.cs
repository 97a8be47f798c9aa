using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Reply to get_auth_token: the token and the account it signs in.
	/// </summary>
	[Serializable]
	[XmlRoot("response")]
	public class GetAuthTokenResponse : ResponseBase
	{
		[XmlElement("auth_token", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string AuthToken;
		[XmlElement("user", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public User User;
	}
}
