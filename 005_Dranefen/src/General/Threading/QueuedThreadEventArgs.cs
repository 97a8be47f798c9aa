/*
 * Event data carrying the queued thread an event concerns, fixed at construction.
 */
using System;

namespace Dranefen.General.Threading
{
    public class QueuedThreadEventArgs : EventArgs
    {
        private IQueuedThread thread;
        public QueuedThreadEventArgs(IQueuedThread thread) { this.thread = thread; }
        public IQueuedThread Thread { get { return thread; } }
    }
}
