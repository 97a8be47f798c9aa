using System;
using System.Collections.Generic;
using System.IO;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Mirrors the local folders of a set of files below a remote folder. The folder that all of
	/// them share stands for the remote root; every folder below it gets a remote folder of the
	/// same name at the same place, e.g. files in C:\Photos\a and C:\Photos\a\b go to root/ and
	/// root/b/, files in C:\Photos\a and C:\Photos\c to root/a/ and root/c/.
	/// </summary>
	public class TreeEngine
	{
		private static readonly char[] Separators = new char[] { '\\', '/' };

		private BoxNetConnector _connector;
		private string _rootId;

		public TreeEngine(BoxNetConnector connector, string rootId)
		{
			_connector = connector;
			_rootId = rootId;
		}

		/// <summary>
		/// Creates the remote folders that the files' folders need and returns, for each file's
		/// folder as Path.GetDirectoryName gives it, the remote folder to upload it to.
		/// </summary>
		public Dictionary<string, SoapFolder> EnsureDownloadTargetFolders(string[] files)
		{
			Dictionary<string, SoapFolder> targets = new Dictionary<string, SoapFolder>();
			List<string> directories = new List<string>();
			foreach (string file in files)
			{
				string directory = Path.GetDirectoryName(file) ?? string.Empty;
				if (!directories.Contains(directory))
					directories.Add(directory);
			}
			if (directories.Count == 0)
				return targets;

			// the leading folder names that all the folders share
			string[] common = directories[0].Split(Separators, StringSplitOptions.RemoveEmptyEntries);
			int commonLength = common.Length;
			foreach (string directory in directories)
			{
				string[] names = directory.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
				int i = 0;
				while (i < commonLength && i < names.Length && string.Equals(names[i], common[i], StringComparison.OrdinalIgnoreCase))
					i++;
				commonLength = i;
			}

			// remote folders by their path below the root ("" is the root itself)
			Dictionary<string, SoapFolder> remote = new Dictionary<string, SoapFolder>(StringComparer.OrdinalIgnoreCase);
			SoapFolder root = new SoapFolder();
			root.FolderId = _rootId;
			remote[string.Empty] = root;

			foreach (string directory in directories)
			{
				string[] names = directory.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
				SoapFolder parent = root;
				string path = string.Empty;
				for (int i = commonLength; i < names.Length; i++)
				{
					// a drive ("C:") becomes a folder named after its letter
					string name = names[i].TrimEnd(':');
					path += "/" + name;
					SoapFolder folder;
					if (!remote.TryGetValue(path, out folder))
					{
						folder = _connector.CreateFolder(parent.FolderId, name, 0);
						remote[path] = folder;
					}
					parent = folder;
				}
				targets[directory] = parent;
			}
			return targets;
		}
	}
}
