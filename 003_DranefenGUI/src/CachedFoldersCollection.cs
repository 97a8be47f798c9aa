/*
 * Caches per-folder FolderData in memory and as serialized files under a cache folder, keyed by
 * path and search patterns. GetFolder canonicalizes the key and uses the in-memory or on-disk copy
 * while its saved write time matches the directory's LastWriteTime; otherwise it rebuilds,
 * reserializes and re-adds the data. A shared lockRoot guards both dictionaries, and each
 * FolderKey instance doubles as a lock so that one thread at a time scans a given folder. SaveAll
 * writes modified entries back, and RemoveInvalidFolders drops entries whose directories are gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Threading;
using Dranefen.Common;
using Dranefen.General;

namespace Dranefen.GUI
{
    #region class CachedFoldersCollection
    public class CachedFoldersCollection
    {
        string cacheFolder;
        XmlSerializer serializer = new XmlSerializer(typeof(FolderData));
        object lockRoot = new object();

        Dictionary<FolderKey, FolderData> folders = new Dictionary<FolderKey, FolderData>();
        /// <summary>
        /// Maps a key's hash code to the first FolderKey instance seen with it, so equal
        /// path/pattern pairs share one object that can serve as a lock.
        /// </summary>
        Dictionary<int, FolderKey> keys = new Dictionary<int, FolderKey>(); // hashkey, key to prevent double instances of same path-keys
        public CachedFoldersCollection(string cacheFolder)
        {
            this.cacheFolder = cacheFolder;
        }

        /// <summary>
        /// Runs the rebuild sequence without locking: it builds fresh data, drops any old entry and
        /// its file, writes the new file and adds the entry. The folder argument is overwritten.
        /// </summary>
        FolderData GetCachedFolder(string path, string[] patterns, FolderKey key, string fullPath, FolderData folder)
        {
            folder = this.GetCachedFolder(path, patterns);
            this.SaveItem(key, fullPath);

            folder.Serialize(fullPath);

            this.AddItem(key, folder);

            return folder;
        }

        /// <summary>
        /// Drops the entry and its cache file, named by key.GetName() under the cache folder.
        /// </summary>
        void DeleteCachedFolder(FolderKey key)
        {
            this.SaveItem(key, Path.Combine(this.cacheFolder, key.GetName()));
        }

        void AddItem(FolderKey key, FolderData item)
        {
            // The first entry for a key wins; later adds for the same key are ignored.
            if (!this.folders.ContainsKey(key))
            {
                this.folders.Add(key, item);
            }
        }

        #region public member

        internal FolderData GetFolder(string path, string[] patterns)
        {
            FolderKey key = null;
            string fullPath = null;
            FolderData folder = null;
            bool countNotLockAnymore = false;
            try
            {
                // Entered by hand rather than with a lock statement, because the rebuild branch
                // releases lockRoot partway through.
                Monitor.Enter(this.lockRoot);
                key = this.SetKey(path, patterns);
                fullPath = Path.Combine(this.cacheFolder, key.GetName());
                DirectoryInfo info = new DirectoryInfo(path);
                if (info.Exists)
                {
                    // lookup collection
                    bool isModified = false;
                    // A cached entry is stale when its recorded write time differs from the
                    // directory's current one. A missing, unreadable or stale file likewise forces
                    // a rebuild.
                    if (this.folders.ContainsKey(key))
                    {
                        folder = this.folders[key];
                        if (folder.LastSavedWriteTime != info.LastWriteTime)
                        {
                            isModified = true;
                        }
                    }
                    else
                    {
                        try
                        {
                            folder = FolderData.Deserialize(fullPath, key, this.GetSerializer());
                            if (folder.LastSavedWriteTime != info.LastWriteTime)
                            {
                                isModified = true;
                            }
                            else
                            {
                                this.AddItem(key, folder);
                            }
                        }
                        catch (Exception)
                        {
                            isModified = true;
                        }
                    }

                    if (isModified)
                    {
                        //unlock
                        Monitor.Exit(lockRoot);
                        // Records that lockRoot was released here, so the finally block does not
                        // exit it a second time.
                        countNotLockAnymore = true;

                        // lock serialized folder. It is possible, that the folder is serialized (but not cached) twice.
                        // This can depend on the priority and speed of the processes. It is not a failure in logic but we should prevent this.
                        lock (key)
                        {
                            // Scanning happens outside lockRoot so other folders stay available;
                            // the per-key lock keeps two threads from scanning the same folder
                            // together.
                            folder = this.GetCachedFolder(path, patterns);
                        }

                        lock (this.lockRoot)
                        {
                            // Back under lockRoot, the old entry and its file are removed before
                            // the fresh data is written and cached.
                            this.SaveItem(key, fullPath);
                            folder.Serialize(fullPath);
                            this.AddItem(key, folder);
                        }
                    }
                }
                else
                {
                    // A directory that no longer exists loses its cache entry and file, and the
                    // caller gets null.
                    this.SaveItem(key, fullPath);
                    return null;
                }
            }
            catch (Exception)
            {
                
            }
            finally
            {
                try
                {
                    if (!countNotLockAnymore)
                    {
                        Monitor.Exit(lockRoot);
                    }
                }
                catch
                {
                }
            }

            // Any exception is swallowed, so the result may be null or whatever folder had been
            // found before the failure.
            return folder;
        }

        FolderKey SetKey(string path, string[] patterns)
        {
            FolderKey key = null;
            key = new FolderKey(path, patterns);
            // search in keys collection for right key
            int hashcode = key.GetHashCode();
            // A new instance is kept only the first time its hash code is seen; after that the
            // stored instance is returned, so callers lock on one shared object.
            if (!this.keys.ContainsKey(hashcode))
            {
                this.keys.Add(hashcode, key);
            }
            else
            {
                key = this.keys[hashcode]; // use existing key
            }
            return key;
        }

        /// <summary>
        /// Override point for building fresh folder data; the base version constructs a FolderData
        /// from the path and patterns.
        /// </summary>
        protected virtual FolderData GetCachedFolder(string path, string[] patterns)
        {
            return new FolderData(path, patterns);
        }
        /// <summary>
        /// Override point for the serializer handed to FolderData.Deserialize.
        /// </summary>
        protected virtual XmlSerializer GetSerializer()
        {
            return this.serializer;
        }

        void SaveItem(FolderKey key, string path)
        {
            // Removes the in-memory entry, its key mapping and the file at path. When no entry
            // exists for the key, nothing happens and the file stays.
            if (this.folders.ContainsKey(key))
            {
                this.folders.Remove(key);
                this.keys.Remove(key.GetHashCode()); // remove key reference

                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }


        internal void SaveAll()
        {
            // lock complete folder
            lock (this.lockRoot)
            {
                foreach (KeyValuePair<FolderKey, FolderData> item in this.folders)
                {
                    if (item.Key != null)
                    {
                        // lock item!
                        lock (item.Key)
                        {
                            // Only entries flagged Modified are written. Each is written under its
                            // key lock, the same lock GetFolder holds while scanning that folder.
                            if (item.Value.Modified)
                            {
                                item.Value.Serialize(Path.Combine(this.cacheFolder, item.Key.GetName()));
                            }
                        }
                    }
                }
            }
        }

        internal void RemoveInvalidFolders()
        {
            lock (this.lockRoot)
            {
                // Keys are collected first and removed after the loop, because removing from a
                // Dictionary while enumerating it throws.
                List<FolderKey> keys = new List<FolderKey>();
                foreach (KeyValuePair<FolderKey, FolderData> item in this.folders)
                {
                    if (item.Key != null)
                    {
                        // lock item!
                        lock (item.Key)
                        {
                            DirectoryInfo info = new DirectoryInfo(item.Key.Path);

                            if (!info.Exists)
                            {
                                keys.Add(item.Key);
                            }
                        }
                    }
                }

                foreach (FolderKey key in keys)
                {
                    this.DeleteCachedFolder(key);
                }
            }
        }

        #endregion
    }
    #endregion  
}
