using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// The friends element of the get_friends reply.
	/// </summary>
	[Serializable]
	public class FriendsContainer
	{
		[XmlElement("friend", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Friend[] Friends;
	}
}
