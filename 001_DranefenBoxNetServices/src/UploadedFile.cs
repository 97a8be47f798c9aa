using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// A file the upload stored, as the upload reply lists it.
	/// </summary>
	[Serializable]
	public class UploadedFile
	{
		[XmlAttribute("id")]
		public long Id;
		[XmlAttribute("file_name")]
		public string FileName;
	}
}
