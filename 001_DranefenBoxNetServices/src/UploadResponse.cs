using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Reply to a file upload: the files stored.
	/// </summary>
	[Serializable]
	[XmlRoot("response")]
	public class UploadResponse : ResponseBase
	{
		[XmlArray("files", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[XmlArrayItem("file", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public UploadedFile[] Files;
	}
}
