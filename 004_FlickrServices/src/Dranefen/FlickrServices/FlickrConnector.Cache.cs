using System;
using System.IO;
using System.Threading;
using Dranefen.General;
using Dranefen.GlobalConfiguration;

namespace Dranefen.FlickrServices
{
    public sealed partial class FlickrConnector
    {
        /// <summary>
        /// The download cache shared by all connectors: one file per item (CacheItem's XML) in the
        /// caching folder, found again by the item's address. Items written in an earlier run are
        /// read back when the folder is opened; expired ones are deleted then or when asked for.
        /// </summary>
        public static class Cache
        {
            private static readonly object sync = new object();
            private static string folder;
            private static CacheItemCollection items;

            /// <summary>
            /// The caching folder; setting another folder opens that one instead.
            /// </summary>
            internal static string Folder
            {
                get
                {
                    lock (sync)
                    {
                        EnsureOpen();
                        return folder;
                    }
                }
                set
                {
                    lock (sync)
                    {
                        if (items == null || !string.Equals(Path.GetFullPath(value), folder, StringComparison.OrdinalIgnoreCase))
                            Open(Path.GetFullPath(value));
                    }
                }
            }

            /// <summary>
            /// Stores the item under the entity key on a pool thread. An item already held for the
            /// same address and key is kept unless overwrite is set; otherwise it is replaced.
            /// </summary>
            public static void StoreAsync(CacheItem item, bool overwrite, string key)
            {
                ThreadPool.QueueUserWorkItem(delegate { Store(item, overwrite, key); });
            }

            /// <summary>
            /// Whether an unexpired item for the address is held under the key; an expired one is
            /// dismissed.
            /// </summary>
            public static bool IsItemInCache(string url, string key)
            {
                lock (sync)
                {
                    EnsureOpen();
                    if (!items.Contains(url))
                        return false;
                    CacheItem item = items.GetItem(url);
                    if (item.EntityKey != key)
                        return false;
                    if (item.ExpirationDate <= DateTime.Now)
                    {
                        Dismiss(item);
                        return false;
                    }
                    return true;
                }
            }

            /// <summary>
            /// The item held for the address, or null.
            /// </summary>
            public static CacheItem GetItem(string url)
            {
                lock (sync)
                {
                    EnsureOpen();
                    return items.Contains(url) ? items.GetItem(url) : null;
                }
            }

            /// <summary>
            /// Removes the item and deletes its file; null is ignored.
            /// </summary>
            public static void DismissItem(CacheItem item)
            {
                if (item == null)
                    return;
                lock (sync)
                {
                    EnsureOpen();
                    Dismiss(item);
                }
            }

            private static void Store(CacheItem item, bool overwrite, string key)
            {
                lock (sync)
                {
                    EnsureOpen();
                    if (items.Contains(item.Url))
                    {
                        CacheItem held = items.GetItem(item.Url);
                        if (!overwrite && held.EntityKey == key)
                            return;
                        Dismiss(held);
                    }
                    item.SetIdentity(key, GuidGenerator.GetString(32));
                    items.Add(item, overwrite);
                }
            }

            private static void Dismiss(CacheItem item)
            {
                items.Remove(item);
                if (item.CacheFilename != null)
                    File.Delete(Path.Combine(folder, item.CacheFilename));
            }

            private static void EnsureOpen()
            {
                if (items == null)
                    Open(Path.Combine(Globals.CustomLocalAppData, "FlickrCache"));
            }

            private static void Open(string path)
            {
                Directory.CreateDirectory(path);
                folder = path;
                items = new CacheItemCollection(path);
                foreach (string file in Directory.GetFiles(path, "*" + Tools.CacheFileExtension))
                {
                    CacheItem item = CacheItem.Deserialize(file);
                    if (item == null || item.ExpirationDate <= DateTime.Now)
                        File.Delete(file);
                    else
                        items.Add(item, false);
                }
            }
        }
    }
}
