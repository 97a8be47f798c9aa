using System;

namespace Dranefen.GUI.Controls
{
    /// <summary>
    /// Raised when a folder search has walked all its folders, with the number of folders found.
    /// </summary>
    public class FolderSearchFinishedEventArgs : EventArgs
    {
        private readonly int totalFound;

        public FolderSearchFinishedEventArgs(int totalFound)
        {
            this.totalFound = totalFound;
        }

        public int TotalFound
        {
            get { return this.totalFound; }
        }
    }
}
