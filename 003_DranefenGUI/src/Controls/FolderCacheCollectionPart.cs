using System;
using System.Collections.Generic;
using System.IO;

namespace WCFL
{
    /// <summary>
    /// The cached subfolder lists of the folders searched so far. A list is read again when its
    /// folder's last write time changed; HitCount and MissCount count the lookups answered from
    /// the cache and from disk.
    /// </summary>
    public static class FolderCacheCollectionPart
    {
        private sealed class Entry
        {
            public DateTime LastWriteTime;
            public string[] SubFolders;
        }

        private static readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
        private static int hitCount;
        private static int missCount;

        public static int HitCount
        {
            get { return hitCount; }
        }

        public static int MissCount
        {
            get { return missCount; }
        }

        /// <summary>
        /// The subfolders (full paths) of a folder; a folder that cannot be read has none.
        /// </summary>
        public static string[] GetSubFolders(string folder)
        {
            DateTime lastWrite;
            try
            {
                lastWrite = Directory.GetLastWriteTime(folder);
            }
            catch (IOException)
            {
                return new string[0];
            }
            lock (entries)
            {
                Entry entry;
                if (entries.TryGetValue(folder, out entry) && entry.LastWriteTime == lastWrite)
                {
                    hitCount++;
                    return entry.SubFolders;
                }
                missCount++;
                entry = new Entry();
                entry.LastWriteTime = lastWrite;
                try
                {
                    entry.SubFolders = Directory.GetDirectories(folder);
                    Array.Sort(entry.SubFolders, StringComparer.CurrentCultureIgnoreCase);
                }
                catch (Exception e)
                {
                    if (!(e is IOException || e is UnauthorizedAccessException))
                        throw;
                    entry.SubFolders = new string[0];
                }
                entries[folder] = entry;
                return entry.SubFolders;
            }
        }
    }
}
