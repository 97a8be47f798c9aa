/*
 * Plugs the extended folder record into the base cache: it hands back one shared
 * ExtendedFolderData serializer and builds an ExtendedFolderData object for each path and pattern
 * set.
 */
using System.Xml.Serialization;

namespace Dranefen.GUI
{
	public sealed class ExtendedCachedFoldersCollection : CachedFoldersCollection
	{
		private XmlSerializer serializer = new XmlSerializer(typeof(ExtendedFolderData));

		public ExtendedCachedFoldersCollection(string cacheFolder) : base(cacheFolder)
		{
		}

		protected override XmlSerializer GetSerializer()
		{
			return serializer;
		}

		protected override FolderData GetCachedFolder(string path, string[] patterns)
		{
			return new ExtendedFolderData(path, patterns);
		}
	}
}
