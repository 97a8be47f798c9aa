using System;
using Dranefen.General.Compression;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.IO;

namespace Dranefen.Update
{
    /// <summary>
    /// Represents an individual version file.
    /// </summary>
    [Serializable]
    public sealed class VersionFile : IRestorable, IVersionComparable, IComparable
    {
        /// <summary>
        /// Parameter that can be used in local file paths to specify that the file should be written in the application folder.
        /// </summary>
        public const string ApplicationFolderParameter = "%APPLICATION_FOLDER%";

        /// <summary>
        /// Parameter that can be used in local file paths to specify that the file should be written in the configuration folder.
        /// </summary>
        public const string ConfigurationFolderParameter = "%CONFIGURATION_FOLDER%";

        /// <summary>
        /// Whether the file is currently compressed.
        /// </summary>
        [XmlElement("Compressed")]
        public bool Compressed = false;

        /// <summary>
        /// Versions CompressionMethod.
        /// </summary>
        [XmlElement("CompressionMethod")]
        public CompressionMethod CompressionMethod;

        /// <summary>
        /// The name of the file.
        /// </summary>
        [XmlElement("Name")]
        public String Name = String.Empty;

        /// <summary>
        /// The file size, in bytes.
        /// </summary>
        [XmlElement("Size")]
        public long Size = 0;

        /// <summary>
        /// The MD5 hashsum.
        /// </summary>
        [XmlElement("MD5Hash")]
        public String MD5Hash = String.Empty;

        /// <summary>
        /// The local file path where the file should be stored.
        /// </summary>
        [XmlElement("LocalPath")]
        public String LocalPath = String.Empty;

        /// <summary>
        /// The download path where the file can be located.
        /// </summary>
        [XmlElement("DownloadPath")]
        public String DownloadPath = String.Empty;

        /// <summary>
        /// The version of the file.
        /// </summary>
        [XmlElement("Version")]
        public SerializableVersion Version = SerializableVersion.Empty;

        /// <summary>
        /// Last modified date of file.
        /// </summary>
        [XmlElement("Modified")]
        public DateTime Modified = DateTime.MinValue;

        /// <summary>
        /// Default constructor for serialization.
        /// </summary>
        public VersionFile() {} // For serialization

        /// <summary>
        /// Creates a new version file.
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="downloadPath"></param>
        /// <param name="compressed"></param>
        /// <param name="name"></param>
        /// <param name="size"></param>
        /// <param name="md5Hash"></param>
        /// <param name="version"></param>
        public VersionFile(String localPath, String downloadPath, bool compressed, CompressionMethod compressionMethod, String name, long size, String md5Hash, SerializableVersion version, DateTime modified)
        {
            Name = name;
            Compressed = compressed;
            LocalPath = localPath;
            DownloadPath = downloadPath;
            Size = size;
            MD5Hash = md5Hash;
            Version = version;
            Modified = modified;
            CompressionMethod = compressionMethod;
        }

        /// <summary>
        /// The full name of the file (LocalPath + Name).
        /// </summary>
        [XmlIgnore]
        public String FullName { get { return Path.Combine(LocalPath, Name); } }

        /// <summary>
        /// Identifies the item as a file when items of different kinds are compared generically.
        /// </summary>
        String IVersionComparable.Type { get { return "File"; } }

        /// <summary>
        /// The file is keyed by its combined local path and name, so two entries with the same name
        /// in different folders count as different items.
        /// </summary>
        String IVersionComparable.Id { get { return this.FullName; } }

        /// <summary>
        /// Two files count as the same version only when their MD5 strings match, so size, date and
        /// version number play no part here.
        /// </summary>
        int IVersionComparable.CompareVersionTo(IVersionComparable e)
        {
            if (e is VersionFile)
                return this.MD5Hash.CompareTo((e as VersionFile).MD5Hash);

            throw new ArgumentException(@"Cannot compare to non-VersionFile object");
        }

        /// <summary>
        /// Orders files by full path, which gives a stable sort when listing or matching files
        /// between versions.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is VersionFile)
                return this.FullName.CompareTo((obj as VersionFile).FullName);

            throw new ArgumentException(@"Cannot compare to non-VersionFile object");
        }

        // Restoreable
        private bool m_BackupCreated = false;
        private System.IO.MemoryStream m_BackupStream = null;

        /// <summary>
        /// A backup is taken at most once; later calls do nothing until RemoveBackup clears the
        /// flag.
        /// </summary>
        void IRestorable.Backup(VersionObjectState state)
        {
            if (!m_BackupCreated)
            {
                try
                {
                    // Only an existing file that is about to be overwritten or removed has content
                    // worth keeping. If it is missing, no backup is marked and a later Restore
                    // does nothing.
                    if (state == VersionObjectState.Deleted || state == VersionObjectState.Updated)
                    {
                        if (System.IO.File.Exists(FullName))
                        {
                            // The whole file is held in memory, so a very large file costs that
                            // much memory until RemoveBackup.
                            m_BackupStream = new System.IO.MemoryStream();

                            System.IO.FileStream fsStream = new System.IO.FileStream(FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                            byte[] buffer = new byte[16384];
                            int readBytes = 0;

                            while ((readBytes = fsStream.Read(buffer, 0, (int)16384)) > 0)
                                m_BackupStream.Write(buffer, 0, readBytes);

                            fsStream.Close();

                            m_BackupCreated = true;
                        }
                    }
                    else if (state == VersionObjectState.Added)
                    {
                        // An added file has nothing to save, but the flag is still set so that
                        // Restore knows to delete it.
                        m_BackupCreated = true;
                    }
                }
                catch
                {
                    // Any read failure leaves the item with no backup, so Restore will skip it
                    // rather than write partial content.
                    m_BackupCreated = false;
                    m_BackupStream = null;
                }
            }
        }

        /// <summary>
        /// Restore depends on the same state that was passed to Backup; a different state takes the
        /// wrong branch.
        /// </summary>
        void IRestorable.Restore(VersionObjectState state)
        {
            if (m_BackupCreated)
            {
                if (state == VersionObjectState.Updated || state == VersionObjectState.Deleted)
                {
                    // FileMode.Create truncates or recreates the file, so the saved bytes replace
                    // whatever the update wrote.
                    System.IO.FileStream fsStream = new System.IO.FileStream(FullName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
                    byte[] buffer = new byte[16384];
                    int readBytes = 0;

                    // The stream position sits at the end after Backup wrote to it, so it must be
                    // rewound before copying.
                    m_BackupStream.Seek(0, System.IO.SeekOrigin.Begin);
                    while ((readBytes = m_BackupStream.Read(buffer, 0, (int)16384)) > 0)
                        fsStream.Write(buffer, 0, readBytes);

                    fsStream.Close();
                }
                else if (state == VersionObjectState.Added && System.IO.File.Exists(FullName))
                {
                    // Rolling back an addition means removing the file the update created.
                    System.IO.File.Delete(FullName);
                }
            }
        }

        /// <summary>
        /// Releases the buffered copy; after this, Restore has nothing to act on.
        /// </summary>
        void IRestorable.RemoveBackup(VersionObjectState state)
        {
            if (m_BackupCreated)
            {
                if (m_BackupStream != null)
                    m_BackupStream.Dispose();
                m_BackupCreated = false;
            }
        }
    }
}
