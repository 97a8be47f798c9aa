using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Reply to get_ticket.
	/// </summary>
	[Serializable]
	[XmlRoot("response")]
	public class GetTicketResponse : ResponseBase
	{
		[XmlElement("ticket", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Ticket;
	}
}
