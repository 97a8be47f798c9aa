using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Reply to get_file_info.
	/// </summary>
	[Serializable]
	[XmlRoot("response")]
	public class GetFileInfoResponse : ResponseBase
	{
		[XmlElement("info", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public FileInformation Info;
	}
}
