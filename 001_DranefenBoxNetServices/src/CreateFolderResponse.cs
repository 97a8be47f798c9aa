using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Reply to create_folder: the folder made.
	/// </summary>
	[Serializable]
	[XmlRoot("response")]
	public class CreateFolderResponse : ResponseBase
	{
		[XmlElement("folder", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public SoapFolder Folder;
	}
}
