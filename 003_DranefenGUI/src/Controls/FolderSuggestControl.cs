using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Dranefen.GUI.Controls;

namespace WCFL
{
    /// <summary>
    /// A text box that suggests folders: each change of its text starts a search, on a worker
    /// thread, for folders whose name contains the text, in and below the pinned folders. The
    /// search reports itself through SearchStarted, FolderFound (once per folder, on the worker
    /// thread), SearchFinished and, when it is stopped early, SearchStopped.
    /// </summary>
    public class FolderSuggestControl : TextBox
    {
        private string[] pinnedFolders = new string[0];
        private Thread searchThread;
        private volatile bool stopRequested;
        private readonly object searchLock = new object();

        public event EventHandler<FolderSearchStartedEventArgs> SearchStarted;
        public event EventHandler<FolderSuggestEventArgs> FolderFound;
        public event EventHandler<FolderSearchFinishedEventArgs> SearchFinished;
        public event EventHandler SearchStopped;

        /// <summary>
        /// The folders searched, each with all its subfolders.
        /// </summary>
        [Browsable(false)]
        public string[] PinnedFolders
        {
            get { return this.pinnedFolders; }
            set { this.pinnedFolders = value != null ? value : new string[0]; }
        }

        /// <summary>
        /// True while a search runs.
        /// </summary>
        [Browsable(false)]
        public bool IsSearching
        {
            get
            {
                Thread thread = this.searchThread;
                return thread != null && thread.IsAlive;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.StopSearch();
            if (this.Text.Trim().Length > 0)
                this.StartSearch(this.Text.Trim());
        }

        /// <summary>
        /// Starts a new search for the text (a running one is stopped first).
        /// </summary>
        public void StartSearch(string text)
        {
            lock (this.searchLock)
            {
                this.StopSearch();
                this.stopRequested = false;
                FolderSearchStartedEventArgs started = new FolderSearchStartedEventArgs();
                started.PinnedFolders = (string[])this.pinnedFolders.Clone();
                if (this.SearchStarted != null)
                    this.SearchStarted(this, started);
                string[] roots = started.PinnedFolders;
                this.searchThread = new Thread(delegate() { this.Search(roots, text); });
                this.searchThread.IsBackground = true;
                this.searchThread.Start();
            }
        }

        /// <summary>
        /// Stops a running search; SearchStopped is raised when one was running.
        /// </summary>
        public void StopSearch()
        {
            Thread thread = this.searchThread;
            if (thread == null)
                return;
            this.searchThread = null;
            bool running = thread.IsAlive;
            this.stopRequested = true;
            if (thread != Thread.CurrentThread)
                thread.Join();
            if (running && this.SearchStopped != null)
                this.SearchStopped(this, EventArgs.Empty);
        }

        /// <summary>
        /// Walks the folders breadth first, so folders near the pinned ones are found first.
        /// </summary>
        private void Search(string[] roots, string text)
        {
            int found = 0;
            Queue<string> folders = new Queue<string>();
            foreach (string root in roots)
            {
                if (Directory.Exists(root))
                    folders.Enqueue(root);
            }
            while (folders.Count > 0)
            {
                string folder = folders.Dequeue();
                foreach (string sub in FolderCacheCollectionPart.GetSubFolders(folder))
                {
                    if (this.stopRequested)
                        return;
                    if (Path.GetFileName(sub).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        found++;
                        if (this.FolderFound != null)
                            this.FolderFound(this, new FolderSuggestEventArgs(sub));
                    }
                    folders.Enqueue(sub);
                }
            }
            if (!this.stopRequested && this.SearchFinished != null)
                this.SearchFinished(this, new FolderSearchFinishedEventArgs(found));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.stopRequested = true;
                this.searchThread = null;
            }
            base.Dispose(disposing);
        }
    }
}
