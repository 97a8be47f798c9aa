namespace Dranefen.GUI.Controls
{
    using System;

    /// <summary>
    /// Folder path will be passed included.
    /// </summary>
    public class FolderSearchStartedEventArgs : EventArgs
    {
        /// <summary>
        /// A public field that stays null unless the raiser assigns an array.
        /// </summary>
        public string[] PinnedFolders;
    }
}
