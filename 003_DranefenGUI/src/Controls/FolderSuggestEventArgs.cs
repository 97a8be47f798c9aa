using System;

namespace Dranefen.GUI.Controls
{
    /// <summary>
    /// A folder found by a folder search, or the one the user picked from the results.
    /// </summary>
    public class FolderSuggestEventArgs : EventArgs
    {
        private readonly string folder;

        public FolderSuggestEventArgs(string folder)
        {
            this.folder = folder;
        }

        public string Folder
        {
            get { return this.folder; }
        }
    }
}
