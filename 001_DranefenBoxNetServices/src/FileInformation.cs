using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// A file's details (get_file_info); times are Unix seconds.
	/// </summary>
	[Serializable]
	public class FileInformation
	{
		[XmlElement("file_id", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public long FileId;
		[XmlElement("file_name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string FileName;
		[XmlElement("folder_id", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public long FolderId;
		[XmlElement("shared", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool Shared;
		[XmlElement("shared_name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string SharedName;
		[XmlElement("size", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public long Size;
		[XmlElement("description", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Description;
		[XmlElement("sha1", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Sha1;
		[XmlElement("created", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public long Created;
		[XmlElement("updated", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public long Updated;
	}
}
