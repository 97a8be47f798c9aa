/*
 * Shows a drop-down of folder results under a FolderSuggestControl, driven entirely by that
 * control's events. SearchStarted clears the items and shows the spinner, each FolderFound adds
 * one clickable entry, and SearchFinished writes a count or hides the list. The three search
 * handlers first move onto the UI thread. Clicking an entry, or the cancel button, which removes
 * every entry the same way, takes entries out of the list and re-raises FolderClicked for each
 * one. Height is recomputed after every change, and with a debugger attached a timer shows the
 * cache hit rate each second.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WCFL;
using Dranefen.GUI.Components;

namespace Dranefen.GUI.Controls
{
    /// <summary>
    /// A control that displays classic search resuls, includes a FolderSuggestResult control for specific results
    /// </summary>
    public partial class FolderSuggestResultsList : UserControl
    {
        #region Properties
        public event EventHandler<FolderSuggestEventArgs> FolderClicked;
        protected void OnFolderClicked(object sender, FolderSuggestEventArgs e)
        {
            if (FolderClicked != null)
                FolderClicked(sender, e);
        }

        private void HandleDisposed(object sender, EventArgs e)
        {
            DisposeTimer();
        }

        /// <summary>
        /// The timer exists only when a debugger was attached at construction, so the same check
        /// guards its disposal.
        /// </summary>
        private void DisposeTimer()
        {
            if (Debugger.IsAttached)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }

        private void suggestControl_SearchStopped(object sender, EventArgs e)
        {
            // Hides the list and drops all result items when the search is stopped from the
            // suggest box; disposing an item takes it out of the list.
            Visible = false;
            while (itemsList.Controls.Count > 0)
                itemsList.Controls[0].Dispose();
        }

        public int MaxItems
        {
            get { return _maxItems; }
            // Setting either bound resizes the list at once.
            set { _maxItems = value; AdjustSize(); }
        }

        public int MinItems
        {
            get { return _minItems; }
            set { _minItems = value; AdjustSize(); }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            suggestControl.StopSearch();
        }
        #endregion
        /// <summary>
        /// Row-count bounds used by AdjustSize; while searching, _searching makes the cancel button
        /// hide itself instead of the whole list.
        /// </summary>
        private int _maxItems = 10;
        private int _minItems = 5;
        bool _searching;
        System.Threading.Timer _timer;
        private FolderSuggestControl suggestControl;

        public FolderSuggestResultsList(FolderSuggestControl suggestControl)
        {
            InitializeComponent();
            this.Disposed += HandleDisposed;

            this.suggestControl = suggestControl;
            this.suggestControl.LocationChanged += new EventHandler(suggestControl_LocationChanged);
            this.suggestControl.SearchStarted += new EventHandler<FolderSearchStartedEventArgs>(suggestControl_SearchStarted);
            this.suggestControl.FolderFound += new EventHandler<FolderSuggestEventArgs>(suggestControl_FolderFound);
            this.suggestControl.SearchFinished += new EventHandler<FolderSearchFinishedEventArgs>(suggestControl_SearchFinished);
            this.suggestControl.SearchStopped += new EventHandler(suggestControl_SearchStopped);
            // A control that has just been constructed has no Parent, so this call changes nothing
            // until RefreshLocation runs again after the list is added to a form.
            RefreshLocation();
            AdjustSize();
            // Stays hidden until the first search starts.
            Visible = false;
            if (Debugger.IsAttached)
            {
                // Fires on a thread-pool thread immediately and then every 1000 ms.
                _timer = new System.Threading.Timer(new System.Threading.TimerCallback(UpdateCacheStats), null, 0, 1000);
                lbCacheStats.Visible = true;
            }
        }



        /// <summary>
        /// Resize and relocate the list
        /// </summary>
        public void RefreshLocation()
        {
            if (Parent != null)
            {
                const int topOffset = 0;
                Point whereBelow = suggestControl.PointToScreen(new Point(0, 0));
                // Places the list directly under the suggest box: a box at screen (100, 200) with
                // height 22 gives screen (100, 222), converted into the parent's client
                // coordinates.
                this.Location = Parent.PointToClient(new Point(whereBelow.X - topOffset, whereBelow.Y + suggestControl.Height));
            }
        }

        private void suggestControl_LocationChanged(object sender, EventArgs e)
        {
            RefreshLocation();
        }

        private void suggestControl_SearchFinished(object sender, FolderSearchFinishedEventArgs e)
        {
            // Search events may arrive off the UI thread; BeginInvoke queues the same handler on
            // the UI thread and returns without waiting.
            if (this.InvokeRequired)
            {
                BeginInvoke(new EventHandler<FolderSearchFinishedEventArgs>(suggestControl_SearchFinished), sender, e);
                return;
            }
            OnSearchFinished(e.TotalFound);
        }

        private void suggestControl_SearchStarted(object sender, FolderSearchStartedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new EventHandler<FolderSearchStartedEventArgs>(suggestControl_SearchStarted), sender, e);
                return;
            }
            OnSearchStarted();
        }

        private void suggestControl_FolderFound(object sender, FolderSuggestEventArgs e)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new EventHandler<FolderSuggestEventArgs>(suggestControl_FolderFound), sender, e);
                return;
            }
            OnFolderFound(e.Folder);
        }

        private void AdjustSize()
        {
            // Fallback row height while the list is empty; with no items the height is the header
            // plus the bottom margin plus 5 * 20 pixels.
            int itemHeight = 20;
            if (itemsList.Controls.Count > 0)
            {
                itemHeight = itemsList.Controls[0].Height; // this is our ListItem's height
            }
            this.Width = suggestControl.Width;  // to align our suggest box's borders
            int headerHeight = header.Height;

            // The list shows between MinItems and MaxItems rows: with the defaults (max 10, min 5)
            // and 32-pixel items, 3 results give 5 * 32, 7 give 7 * 32 and 20 give 10 * 32 pixels.
            // Add the header height and the bottom margin.
            this.Height = headerHeight + this.Margin.Bottom + Math.Max(
                Math.Min(itemsList.Controls.Count, _maxItems) * itemHeight,
                _minItems * itemHeight);
        }

        void resultControl_FolderClicked(object sender, FolderSuggestEventArgs e)
        {
            FolderSuggestResultControl control = sender as FolderSuggestResultControl;
            RemoveFolderFromList(e.Folder, control);
        }
        // remove path from the list and calls the FolderClicked event
        private void RemoveFolderFromList(string path, FolderSuggestResultControl control)
        {
            this.SuspendLayout();
            // The entry is only detached here, not disposed, and the event afterwards names it as
            // sender.
            itemsList.Controls.Remove(control);
            AdjustSize();
            ResumeLayout(true);
            OnFolderClicked(control, new FolderSuggestEventArgs(path));
        }

        private void statusIcon_Click(object sender, EventArgs e)
        {
            // During a search only the cancel button is hidden, so results can keep arriving;
            // otherwise the whole list closes.
            if (_searching)
                topLeftBox.Visible = false;
            else
                Hide();

            // Entries are copied first because RemoveFolderFromList changes itemsList.Controls,
            // which cannot be changed while it is being enumerated.
            List<FolderSuggestResultControl> list = new List<FolderSuggestResultControl>();
            foreach (FolderSuggestResultControl control in itemsList.Controls)
            {
                list.Add(control);
            }

            foreach (FolderSuggestResultControl control2 in list)
            {
                // Each removed entry raises FolderClicked, so cancelling notifies listeners once
                // per entry.
                RemoveFolderFromList(control2.Folder, control2);
            }
        }

        protected virtual void OnSearchFinished(int totalFound)
        {
            this.SuspendLayout();
            _searching = false;
            int c = CountResults();
            topLeftBox.Visible = c > 0;
            loadingIcon.Visible = false;
            // No entries left but totalFound above zero means results came in and were all
            // removed, so the list is hidden rather than reporting no folders.
            if (c == 0)
            {
                if (totalFound > 0)
                    Hide();
                else
                    headerText.Text = "No folders found!";
            }
            else
            {
                // Three entries give "Found 3 folders" and one gives "Found 1 folder".
                headerText.Text = string.Format("Found {0} folder{1}", c, c > 1 ? "s" : string.Empty);
            }
            AdjustSize();
            this.ResumeLayout(true);
        }

        private bool ContainsResults()
        {
            return itemsList.Controls.Count > 0;
        }

        private int CountResults()
        {
            return itemsList.Controls.Count;
        }

        protected virtual void OnSearchStarted()
        {
            this.SuspendLayout();
            _searching = true;
            while (itemsList.Controls.Count > 0)
                itemsList.Controls[0].Dispose();
            topLeftBox.Visible = false;
            loadingIcon.Visible = true;
            headerText.Text = "Searching ...";
            Visible = true;
            AdjustSize();
            ResumeLayout(true);
        }

        protected virtual void OnFolderFound(string folder)
        {
            this.SuspendLayout();
            FolderSuggestResultControl fsrc = GetFolderResultControl(folder);
            // The full path becomes the control's name, so entries can be found by path.
            fsrc.Name = folder;
            topLeftBox.Visible = true;
            fsrc.FolderClicked += new EventHandler<FolderSuggestEventArgs>(resultControl_FolderClicked);
            itemsList.Controls.Add(fsrc);
            AdjustSize();
            // Subclasses hook here after the entry is added and the list resized.
            OnFolderAdded(fsrc);
            ResumeLayout(true);
        }

        private delegate void TimerCallback(object state);
        private void UpdateCacheStats(Object state)
        {
            if (Disposing || IsDisposed)
                return;
            if (this.InvokeRequired)
            {
                // Invoke blocks the timer thread until the UI thread has updated the label.
                this.Invoke(new TimerCallback(UpdateCacheStats), state);
                return;
            }
            int cnt = FolderCacheCollectionPart.HitCount + FolderCacheCollectionPart.MissCount;
            // With 30 hits and 10 misses, cnt is 40 and the label reads "Caching 75%"; before any
            // lookup it reads the warming text.
            lbCacheStats.Text = cnt > 0 ? string.Format("Caching {0}%", FolderCacheCollectionPart.HitCount * 100.0f / cnt) : "Cache warming ...";
        }

        protected virtual void OnFolderAdded(FolderSuggestResultControl control)
        {
        }

        /// <summary>
        /// Subclasses can override this to supply a different entry control for each found folder.
        /// </summary>
        protected virtual FolderSuggestResultControl GetFolderResultControl(string folder)
        {
            return new FolderSuggestResultControl(folder);
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is not handled here; the Disposed handler wired in the constructor
            // releases it.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
    }
}
