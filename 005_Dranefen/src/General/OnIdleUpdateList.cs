using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
 
namespace Dranefen.General
{
    /// <summary>
    /// Object that will automatically trigger an event 
    /// after a certain amount of idle time.
    /// </summary>
    public sealed class OnIdleUpdateList<T> : IEnumerable<T>
    {
        /// <summary>
        /// The timer is a System.Timers.Timer with no synchronizing object, so Update and Cancelled
        /// are raised on a thread-pool thread. Handlers that touch controls must marshal back to
        /// the UI thread.
        /// </summary>
        private System.Timers.Timer timer;
        private List<T> items = new List<T>();
        private int lastupdate;
        private int interval = 500;
        public OnIdleUpdateList()
        {
            timer = new System.Timers.Timer();
            timer.Interval = interval;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
        }

        /// <summary>
        /// Gets or sets the interval that has to pass before triggering the Update event.
        /// </summary>
        public int Interval
        {
            get { return interval; }
            set { interval = value; timer.Interval = value; }
        }

        /// <summary>
        /// Returns the number of items currently added, but not triggered by the update event.
        /// </summary>
        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// The timer ticks every Interval ms, but Update fires only once more than Interval ms have
        /// passed since the last Add. With 500 ms, adds at 0 and 400 skip the tick at 500 (diff
        /// 100) and fire at 1000 (diff 600).
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            int ticks = Environment.TickCount;
            int diff = ticks - lastupdate;
            if (diff > Interval)
            {
                timer.Stop();
                List<T> batch;
                lock (items)
                    batch = new List<T>(items);
                OnUpdate(this, EventArgs.Empty);
                // The batch is removed after the handlers return, so handlers can still enumerate
                // it; items added meanwhile stay for the next Update.
                lock (items)
                    foreach (T done in batch)
                        items.Remove(done);
            }
        }

        private void startTimer()
        {
            if (!timer.Enabled)
                timer.Start();
        }

        private void stopTimer()
        {
            if (timer.Enabled)
                timer.Stop();
        }

        /// <summary>
        /// Adds a new item, which will be triggered by the event later.
        /// </summary>
        public void Add(T item)
        {
            // A duplicate is not stored twice, but it still restarts the idle countdown.
            lock (items)
            {
                if (!items.Contains(item))
                    items.Add(item);
                lastupdate = Environment.TickCount;
            }
            if (!timer.Enabled)
                startTimer();
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        public void Remove(T item)
        {
            lock (items)
                if (items.Contains(item))
                    items.Remove(item);
        }

        public void Clear()
        {
            lock (items)
                items.Clear();
        }
        public void Cancel()
        {
            stopTimer();
            // Cancelled is raised before clearing, so handlers still see the pending items.
            OnCancelled(this, EventArgs.Empty);
             lock (items)
                 items.Clear();
        }
        /// <summary>
        /// Items are kept after this Update; call Clear to drop them.
        /// </summary>
        public void UpdateNow()
        {
            stopTimer();
            OnUpdate(this, EventArgs.Empty);
        }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public event EventHandler Update;
        private void OnUpdate(object sender, EventArgs e)
        {
            if (Update != null)
                Update(sender, e);
        }
        public event EventHandler Cancelled;
        private void OnCancelled(object sender, EventArgs e)
        {
            if (Cancelled != null)
                Cancelled(sender, e);
        }

        #region IEnumerable<T> Members

        /// <summary>
        /// Returns an enumerator over a copy, so Add or Remove during enumeration does not
        /// invalidate it.
        /// </summary>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            List<T> ret;
            lock (items)
                ret = new List<T>(items);
            return ret.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            List<T> ret;
            lock (items)
                ret = new List<T>(items);
            return ret.GetEnumerator();
        }

        #endregion
    }
}
