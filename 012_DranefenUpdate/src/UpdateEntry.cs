namespace Dranefen.Update
{
    /// <summary>
    /// One item of an update session: a file or registry value of the target version (or, when
    /// deleted, of the current one) and what the update does with it.
    /// </summary>
    public sealed class UpdateEntry
    {
        private IVersionComparable target;
        private VersionObjectState state;
        private bool locked;

        public UpdateEntry(IVersionComparable target, VersionObjectState state)
        {
            this.target = target;
            this.state = state;
        }

        public IVersionComparable GetTarget()
        {
            return target;
        }

        public VersionObjectState GetState()
        {
            return state;
        }

        /// <summary>
        /// Whether the item goes through the backup folder: its local file was locked, so the new
        /// file is stored there and LoaderUpdater.exe puts it in place after the restart. Such an
        /// item has not touched the local file, so a rollback leaves it alone.
        /// </summary>
        public bool GetBackup()
        {
            return locked;
        }

        public void SetLocked(bool locked)
        {
            this.locked = locked;
        }
    }
}
