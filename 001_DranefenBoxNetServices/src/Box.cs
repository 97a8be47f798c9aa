/*
 * Holds three string fields that XmlSerializer fills from and writes to unqualified id, url and
 * status elements.
 */
using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	#region Box.Net Object
	/// <summary>
	/// Box.Net Object
	/// </summary>
	[Serializable]
	public class Box
	{
		#region Fields
		/// <summary>
		/// Unqualified form means these elements are read and written without a namespace prefix.
		/// </summary>
		[XmlElement("id", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Id;
		[XmlElement("url", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Url;
		[XmlElement("status", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Status;
		#endregion
	}
	#endregion
}
