using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml;

namespace Dranefen.Thumbnails
{
	/// <summary>
	/// Stores preview records keyed by each record's hash code, so keys depend on path, size and
	/// frame.
	/// </summary>
	public class ThumbnailCollectionData : IXmlSerializable
	{
		public Dictionary<int,ThumbnailData> Data = new Dictionary<int,ThumbnailData>();

		public ThumbnailCollectionData()
		{
		}
		/// <summary>
		///This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should 
		///return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is 
		///required, apply the XmlSchemaProviderAttribute to the class.
		/// </summary>
		/// <returns></returns>
		public XmlSchema GetSchema()
		{
			return null;
		}
		/// <summary>
		/// Reads child elements until the enclosing end element. A second record with the same hash
		/// makes Add throw.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			XmlSerializer ser = new XmlSerializer(typeof(ThumbnailData));
			bool isEmpty = reader.IsEmptyElement;
			reader.Read();
			if (isEmpty)
				return;
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				ThumbnailData user = (ThumbnailData)ser.Deserialize(reader);
				reader.MoveToContent();
				Data.Add(user.GetHashCode(), user);
			}
			reader.ReadEndElement();
		}
		public void WriteXml(XmlWriter writer)
		{
            XmlSerializer ser = new XmlSerializer(typeof(ThumbnailData));
			foreach( KeyValuePair<int, ThumbnailData> pair in  Data)
			{
				// The empty namespace mapping keeps xmlns attributes off each written record.
				XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
				ns.Add(String.Empty, String.Empty);
				ser.Serialize(writer, pair.Value,ns);
			}
			ser = null;
		}
	}
}
