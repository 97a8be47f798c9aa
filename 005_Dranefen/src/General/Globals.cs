using System;
using System.IO;

namespace Dranefen.General
{
    /// <summary>
    /// The application's data folders (created when first asked for).
    /// </summary>
    public static class Globals
    {
        private const string FolderName = "Dranefen";

        /// <summary>
        /// Per-user roaming data folder (settings, accounts).
        /// </summary>
        public static string CustomRoamingAppData
        {
            get { return GetFolder(Environment.SpecialFolder.ApplicationData); }
        }

        /// <summary>
        /// Per-user local data folder (caches).
        /// </summary>
        public static string CustomLocalAppData
        {
            get { return GetFolder(Environment.SpecialFolder.LocalApplicationData); }
        }

        private static string GetFolder(Environment.SpecialFolder root)
        {
            string path = Path.Combine(Environment.GetFolderPath(root), FolderName);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
