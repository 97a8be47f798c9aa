/*
 * Builds server-relative paths under a folder named after the product with every space removed;
 * UpdateServerDetails.GetRequest then adds the server URL and folder in front of them.
 */
using System;

namespace Dranefen.Update
{
    /// <summary>
    /// Provides convenience functions to build the latest versions repository URL.
    /// </summary>
    public static class UpdatesUrlFactory
    {
        /// <summary>
        /// The download path and file name are inserted unchanged, so any separators they contain
        /// pass through as given.
        /// </summary>
        public static string GetFileDownloadUrl(string productName, string fileDownloadPath, string filename)
        {
            return string.Format("{0}/{1}/{2}", productName.Replace(" ", string.Empty), fileDownloadPath, filename);
        }

        public static string GetUpdateInfoUrl(string productName, SerializableVersion version)
        {
            string versionString = string.Format("{0}.{1}.{2}.{3}", new object[] { version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0) });
            return string.Format("{0}/{1}", productName.Replace(" ", string.Empty), versionString);
        }

        public static string GetLatestUpdatesInfoUrl(string productName)
        {
            // Fixed file names under the product folder: "My App" gives "MyApp/LatestUpdates.xml",
            // and the next method gives "MyApp/ProgramInformation.xml".
            return string.Format("{0}/{1}", productName.Replace(" ", string.Empty), "LatestUpdates.xml");
        }

        public static string GetAllUpdatesInfoUrl(string productName)
        {
            return string.Format("{0}/{1}", productName.Replace(" ", string.Empty), "ProgramInformation.xml");
        }
    }
}
