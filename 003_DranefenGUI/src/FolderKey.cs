using System;
using System.Security.Cryptography;
using System.Text;

namespace Dranefen.Common
{
	/// <summary>
	/// Key of one cached folder: its path and the file patterns it was listed with. Two keys are
	/// equal when both match; the cache file of a key is named after a hash of both.
	/// </summary>
	public sealed class FolderKey
	{
		private readonly string path;
		private readonly string[] patterns;
		private readonly string text;

		public FolderKey(string path, string[] patterns)
		{
			this.path = path;
			this.patterns = patterns != null ? patterns : new string[0];
			this.text = path + "|" + String.Join(";", this.patterns);
		}

		public string Path
		{
			get { return this.path; }
		}

		public string[] Patterns
		{
			get { return this.patterns; }
		}

		/// <summary>
		/// The cache file name of this key: the MD5 of path and patterns in hex, with ".xml".
		/// </summary>
		public string GetName()
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(this.text));
				StringBuilder name = new StringBuilder(hash.Length * 2 + 4);
				foreach (byte b in hash)
					name.Append(b.ToString("x2"));
				return name.Append(".xml").ToString();
			}
		}

		public override int GetHashCode()
		{
			return this.text.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			FolderKey other = obj as FolderKey;
			return other != null && other.text == this.text;
		}

		public override string ToString()
		{
			return this.text;
		}
	}
}
