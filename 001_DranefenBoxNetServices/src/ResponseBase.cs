using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// A REST reply, &lt;response&gt;&lt;status&gt;..&lt;/status&gt;...&lt;/response&gt;; the
	/// commands that only report success read just the status.
	/// </summary>
	[Serializable]
	[XmlRoot("response")]
	public class ResponseBase
	{
		[XmlElement("status", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Status;
	}
}
