using System;
using System.Collections.Generic;
using System.IO;

namespace Dranefen.General
{
	/// <summary>
	/// Watches folders (with their subfolders) for files and folders being created, deleted,
	/// renamed or changed, and reports every change through one static event that names the
	/// watched folder it happened under.
	/// </summary>
	public static class FileSystemWatchers
	{
		private static readonly Dictionary<string, FileSystemWatcher> watchers = new Dictionary<string, FileSystemWatcher>();
		private static readonly object raising = new object();

		/// <summary>
		/// Raised on a watcher thread for each change; Path is the folder as it was passed to Add.
		/// </summary>
		public static event EventHandler<ContentChangedEventArgs> FileSystemContentChanged;

		/// <summary>
		/// Starts watching a folder; a folder already watched or missing is left alone.
		/// </summary>
		public static void Add(string path)
		{
			lock (watchers)
			{
				if (watchers.ContainsKey(path) || !Directory.Exists(path))
					return;
				FileSystemWatcher watcher = new FileSystemWatcher(path);
				watcher.IncludeSubdirectories = true;
				watcher.NotifyFilter = NotifyFilters.DirectoryName | NotifyFilters.FileName | NotifyFilters.LastWrite;
				FileSystemEventHandler handler = delegate(object sender, FileSystemEventArgs e) { OnContentChanged(path, e); };
				watcher.Created += handler;
				watcher.Deleted += handler;
				watcher.Changed += handler;
				watcher.Renamed += delegate(object sender, RenamedEventArgs e) { OnContentChanged(path, e); };
				watcher.EnableRaisingEvents = true;
				watchers.Add(path, watcher);
			}
		}

		/// <summary>
		/// Stops watching a folder.
		/// </summary>
		public static void Remove(string path)
		{
			lock (watchers)
			{
				FileSystemWatcher watcher;
				if (watchers.TryGetValue(path, out watcher))
				{
					watcher.EnableRaisingEvents = false;
					watcher.Dispose();
					watchers.Remove(path);
				}
			}
		}

		private static void OnContentChanged(string path, FileSystemEventArgs e)
		{
			// Mono raises the events of one change on several pool threads at once; they are handed
			// on one at a time, as .NET raises them (a root's refresh timer swap is not thread-safe).
			lock (raising)
			{
				EventHandler<ContentChangedEventArgs> handler = FileSystemContentChanged;
				if (handler != null)
					handler(null, new ContentChangedEventArgs(path, e));
			}
		}
	}
}
