using System.Collections.Generic;

namespace Dranefen.Update
{
    /// <summary>
    /// What UpdateManager applies: the target version and its items compared with the installed
    /// version. An item only in the target is Added, one in both with other content (MD5 hash for
    /// files, data for registry values) is Updated, one in both with the same content is
    /// Unchanged, and one only in the installed version is Deleted.
    /// </summary>
    public sealed class UpdateSession
    {
        private ProductVersion currentVersion;
        private ProductVersion targetVersion;
        private ApplicationLocations applicationDetails;
        private List<UpdateEntry> items = new List<UpdateEntry>();

        /// <param name="configurationFolder">The folder %CONFIGURATION_FOLDER% stands for in
        /// the local paths of files; %APPLICATION_FOLDER% stands for the application's startup
        /// path.</param>
        public UpdateSession(ProductVersion currentVersion, ProductVersion targetVersion, ApplicationLocations applicationDetails, string configurationFolder)
        {
            this.currentVersion = currentVersion;
            this.targetVersion = targetVersion;
            this.applicationDetails = applicationDetails;

            ExpandLocalPaths(currentVersion.Content.Files, configurationFolder);
            ExpandLocalPaths(targetVersion.Content.Files, configurationFolder);

            Compare(new List<IVersionComparable>(currentVersion.Content.Files), new List<IVersionComparable>(targetVersion.Content.Files));
            Compare(new List<IVersionComparable>(currentVersion.Content.Registry), new List<IVersionComparable>(targetVersion.Content.Registry));
        }

        private void ExpandLocalPaths(VersionFile[] files, string configurationFolder)
        {
            foreach (VersionFile file in files)
            {
                file.LocalPath = file.LocalPath
                    .Replace(VersionFile.ApplicationFolderParameter, applicationDetails.StartupPath)
                    .Replace(VersionFile.ConfigurationFolderParameter, configurationFolder);
            }
        }

        private void Compare(List<IVersionComparable> current, List<IVersionComparable> target)
        {
            foreach (IVersionComparable item in target)
            {
                IVersionComparable installed = current.Find(delegate(IVersionComparable c) { return c.Id == item.Id; });
                if (installed == null)
                    items.Add(new UpdateEntry(item, VersionObjectState.Added));
                else
                    items.Add(new UpdateEntry(item, item.CompareVersionTo(installed) == 0 ? VersionObjectState.Unchanged : VersionObjectState.Updated));
            }
            foreach (IVersionComparable item in current)
            {
                if (!target.Exists(delegate(IVersionComparable t) { return t.Id == item.Id; }))
                    items.Add(new UpdateEntry(item, VersionObjectState.Deleted));
            }
        }

        /// <summary>
        /// The version being installed, with its pre- and post-process commands.
        /// </summary>
        public ProductVersion GetUpdateInfo()
        {
            return targetVersion;
        }

        public IList<UpdateEntry> GetUpdateItems()
        {
            return items;
        }

        public ApplicationLocations GetApplicationDetails()
        {
            return applicationDetails;
        }

        /// <summary>
        /// The product's name as the update server's folders use it (UpdatesUrlFactory drops the
        /// spaces).
        /// </summary>
        public string GetSettings()
        {
            return targetVersion.ProductName;
        }
    }
}
