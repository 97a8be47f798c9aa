using System;
using System.Xml.Serialization;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// A tag of the account, &lt;tag id="..."&gt;name&lt;/tag&gt;.
	/// </summary>
	[Serializable]
	public class Tag
	{
		[XmlAttribute("id")]
		public long Id;
		[XmlText]
		public string Name;
	}
}
