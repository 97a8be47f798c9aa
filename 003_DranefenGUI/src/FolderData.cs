using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Dranefen.Common;

namespace Dranefen.GUI
{
	/// <summary>
	/// What a folder holds: the files matching its patterns and its subfolders (full paths), read
	/// from disk together with the folder's last write time. It is saved to and read from one XML
	/// cache file; derived classes add their own elements after these.
	/// </summary>
	public class FolderData : IXmlSerializable
	{
		private string path;
		private string[] patterns = new string[0];
		private List<string> files = new List<string>();
		private List<string> subFolders = new List<string>();
		private DateTime lastSavedWriteTime;
		private bool modified;

		public FolderData()
		{
		}

		/// <summary>
		/// Reads the folder from disk; the new data counts as modified until it is saved.
		/// </summary>
		public FolderData(string path, string[] patterns)
		{
			this.path = path;
			this.patterns = patterns != null ? patterns : new string[0];
			DirectoryInfo info = new DirectoryInfo(path);
			this.lastSavedWriteTime = info.LastWriteTime;
			this.files = Dranefen.General.Files.ListFilesRaw(path, this.patterns, SearchOption.TopDirectoryOnly);
			string[] folders = Directory.GetDirectories(path);
			Array.Sort(folders, StringComparer.CurrentCultureIgnoreCase);
			this.subFolders = new List<string>(folders);
			this.modified = true;
		}

		public string Path
		{
			get { return this.path; }
		}

		public string[] Patterns
		{
			get { return this.patterns; }
		}

		public List<string> Files
		{
			get { return this.files; }
		}

		public List<string> SubFolders
		{
			get { return this.subFolders; }
		}

		/// <summary>
		/// The folder's last write time when it was read.
		/// </summary>
		public DateTime LastSavedWriteTime
		{
			get { return this.lastSavedWriteTime; }
		}

		/// <summary>
		/// True while the data holds changes that are not in its cache file.
		/// </summary>
		public virtual bool Modified
		{
			get { return this.modified; }
			protected set { this.modified = value; }
		}

		/// <summary>
		/// Writes the data to the file (replacing it); afterwards it is no longer modified.
		/// </summary>
		public void Serialize(string path)
		{
			XmlSerializer serializer = new XmlSerializer(this.GetType());
			using (FileStream stream = File.Create(path))
			{
				serializer.Serialize(stream, this);
			}
			this.modified = false;
		}

		/// <summary>
		/// Reads the data of a key from its cache file with the given serializer. A file that
		/// holds another folder throws, like a file that cannot be read.
		/// </summary>
		public static FolderData Deserialize(string path, FolderKey key, XmlSerializer serializer)
		{
			FolderData data;
			using (FileStream stream = File.OpenRead(path))
			{
				data = (FolderData)serializer.Deserialize(stream);
			}
			if (data.path != key.Path || String.Join(";", data.patterns) != String.Join(";", key.Patterns))
				throw new InvalidDataException("The cache file " + path + " does not hold " + key);
			return data;
		}

		#region IXmlSerializable

		public virtual XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads the start of the data element and the base elements; the reader is left on the
		/// element that follows them, where derived classes read on.
		/// </summary>
		public virtual void ReadXml(XmlReader reader)
		{
			reader.ReadStartElement();
			this.path = reader.ReadElementString("Path");
			string patternsText = reader.ReadElementString("Patterns");
			this.patterns = patternsText.Length == 0 ? new string[0] : patternsText.Split(';');
			this.lastSavedWriteTime = new DateTime(Int64.Parse(reader.ReadElementString("LastWriteTime"), CultureInfo.InvariantCulture), DateTimeKind.Local);
			this.files = ReadList(reader, "Files", "File");
			this.subFolders = ReadList(reader, "SubFolders", "Folder");
			this.modified = false;
		}

		public virtual void WriteXml(XmlWriter writer)
		{
			writer.WriteElementString("Path", this.path);
			writer.WriteElementString("Patterns", String.Join(";", this.patterns));
			writer.WriteElementString("LastWriteTime", this.lastSavedWriteTime.Ticks.ToString(CultureInfo.InvariantCulture));
			WriteList(writer, "Files", "File", this.files);
			WriteList(writer, "SubFolders", "Folder", this.subFolders);
		}

		private static List<string> ReadList(XmlReader reader, string listName, string itemName)
		{
			List<string> list = new List<string>();
			reader.MoveToContent();
			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement(listName);
				return list;
			}
			reader.ReadStartElement(listName);
			reader.MoveToContent();
			while (reader.IsStartElement(itemName))
			{
				list.Add(reader.ReadElementString(itemName));
				reader.MoveToContent();
			}
			reader.ReadEndElement();
			return list;
		}

		private static void WriteList(XmlWriter writer, string listName, string itemName, List<string> items)
		{
			writer.WriteStartElement(listName);
			foreach (string item in items)
				writer.WriteElementString(itemName, item);
			writer.WriteEndElement();
		}

		#endregion
	}
}
