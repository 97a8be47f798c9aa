/*
 * Carries the ExaminedFile an event refers to. SearchLauncher raises FoundMatch with it for each
 * matched file, and SearchProgressEventArgs builds on it.
 */
using System;

namespace Dranefen.PluginsInterface.Searching
{
    /// <summary>
    /// SearchResultEventArgs
    /// </summary>
    public class SearchResultEventArgs : EventArgs
    {
        private ExaminedFile currentFile;
        /// <summary>
        /// SearchResultEventArgs
        /// </summary>
        public SearchResultEventArgs(ExaminedFile currentFile)
        {
            // The file is stored as given, with no null check.
            this.currentFile = currentFile;
        }

        /// <summary>
        /// CurrentFile
        /// </summary>
        public ExaminedFile CurrentFile
        {
            get { return currentFile; }
        }
    }
}
