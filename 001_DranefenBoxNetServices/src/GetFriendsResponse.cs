using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Reply to get_friends.
	/// </summary>
	[Serializable]
	[XmlRoot("response")]
	public class GetFriendsResponse : ResponseBase
	{
		[XmlElement("friends", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public FriendsContainer FriendsContainer;
	}
}
