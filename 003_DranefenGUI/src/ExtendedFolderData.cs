/*
 * Extends the cached folder record with an expanded flag and three bitmaps, written after the base
 * fields as four child elements. Expansion changes count as modifications by comparison with the
 * last loaded value, while image changes set the base Modified flag directly. WriteXml emits all
 * four elements, empty for a missing image, and ReadXml reads them back in the same order.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Dranefen.General;

namespace Dranefen.GUI
{
	public sealed class ExtendedFolderData : FolderData, IXmlSerializable
	{
		/// <summary>
		/// Expanded state as last read by ReadXml; it stays false for new objects and is the
		/// baseline that Modified compares against.
		/// </summary>
		private bool wasExpanded;
		private bool isExpanded;
		private Bitmap smallImage;
		private Bitmap mediumImage;
		private Bitmap largeImage;

		public ExtendedFolderData()
		{
		}

		public ExtendedFolderData(string path, string[] patterns)
			: base(path, patterns)
		{
		}

		public bool IsExpanded
		{
			get { return isExpanded; }
			set
			{
				if (isExpanded != value)
				{
					isExpanded = value;
				}
			}
		}

		public override bool Modified
		{
			get
			{
				if (base.Modified)
				{
					return true;
				}
				// Toggling back to the loaded value clears the change: loaded true, then set
				// false, gives true; setting true again gives false if the base record is
				// unmodified.
				return (wasExpanded != isExpanded);
			}
		}

		public Bitmap SmallImage
		{
			get { return smallImage; }
			set
			{
				// This is a reference comparison, so assigning a different Bitmap with identical
				// pixels still marks the record modified.
				if (smallImage != value) Modified = true;
				smallImage = value;
			}
		}
		public Bitmap MediumImage
		{
			get { return mediumImage; }
			set
			{
				if (mediumImage != value) Modified = true;
				mediumImage = value;
			}
		}
		public Bitmap LargeImage
		{
			get { return largeImage; }
			set
			{
				if (largeImage != value) Modified = true;
				largeImage = value;
			}
		}

		public override XmlSchema GetSchema()
		{
			return null;
		}

		public override void ReadXml(XmlReader reader)
		{
			string nstr = string.Empty;
			

			
			base.
				ReadXml(reader);

			bool
				l_isExpanded;
			// Both fields take the parsed value, so a freshly read record does not count as
			// modified by expansion.
			isExpanded = l_isExpanded = bool.Parse(reader.ReadElementString(r.fs(-1841979522)));
			wasExpanded = l_isExpanded;

			
			nstr = reader.ReadElementString(r.fs(-1841979635));
			// An empty element stands for no image.
			if (string.IsNullOrEmpty(nstr))
			{
				smallImage = null;
			}
			else
			{
				smallImage = Base64Encoding.FromBase64<Bitmap>(nstr);
			}

			
			nstr = reader.ReadElementString(r.fs(-1841979620));
			if (string.IsNullOrEmpty(nstr))
			{
				mediumImage = null;
			}
			else
			{
				mediumImage = Base64Encoding.FromBase64<Bitmap>(nstr);
			}

			
			nstr = reader.ReadElementString(r.fs(-1841979606));
			if (string.IsNullOrEmpty(nstr))
			{
				largeImage = null;
			}
			else
			{
				largeImage = Base64Encoding.FromBase64<Bitmap>(nstr);
			}
		}
		
		public override void WriteXml(XmlWriter writer)
		{
			base.
				WriteXml(writer);

			// bool.ToString writes True or False, which bool.Parse in ReadXml accepts.
			writer.WriteElementString(r.fs(-1841979522), isExpanded.ToString());
			
			if (smallImage != null)
			{
				writer.WriteElementString(r.fs(-1841979635), Base64Encoding.ToBase64<Bitmap>(smallImage));
			}
			else
			{
				// An empty element is still written, so ReadXml finds all four elements in
				// sequence.
				writer.WriteElementString(r.fs(-1841979635), string.Empty);
			}
			
			if (mediumImage != null)
			{
				writer.WriteElementString(r.fs(-1841979620), Base64Encoding.ToBase64<Bitmap>(mediumImage));
			}
			else
			{
				writer.WriteElementString(r.fs(-1841979620), string.Empty);
			}

			if (largeImage != null)
			{
				writer.WriteElementString(r.fs(-1841979606), Base64Encoding.ToBase64<Bitmap>(largeImage));
			}
			else
			{
				writer.WriteElementString(r.fs(-1841979606), string.Empty);
			}
		}
	}
}
