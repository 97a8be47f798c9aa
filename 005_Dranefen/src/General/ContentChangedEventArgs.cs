using System;
using System.IO;

namespace Dranefen.General
{
    //=== ContentChangedEventArgs class ============================================

    // Determines whether or not the description content has changed
    public sealed class ContentChangedEventArgs : EventArgs
    {
        // Create a new instance of the doucment changed event arguments
        public ContentChangedEventArgs(string path, FileSystemEventArgs eventArgs)
        {
            // Both values are stored as given; null is not checked.
            m_Path = path;
            m_ChangeArgs = eventArgs;
        }

        // Store the value of the information here
        public string Path
        {
            get { return m_Path; }
        }

        public FileSystemEventArgs EventArgs
        {
            get { return m_ChangeArgs; }
        }

        // Store event data
        private string m_Path;
        private FileSystemEventArgs m_ChangeArgs;
    }
}
