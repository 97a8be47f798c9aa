using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// A folder as create_folder returns it.
	/// </summary>
	[Serializable]
	public class SoapFolder
	{
		[XmlElement("folder_id", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string FolderId;
	}
}
