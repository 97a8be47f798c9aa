using System.Threading;

namespace Dranefen.General.Threading
{
    /// <summary>
    /// A job of the ThreadQueueManager: its work method, state and the thread that runs it.
    /// </summary>
    public sealed class QueuedThread : IQueuedThread
    {
        private QueuedThreadStart _method;
        private ThreadPriority _priority;
        private bool _isBackground;
        private QueuedThreadState _state;
        private Thread _thread;

        public QueuedThread(QueuedThreadStart method, ThreadPriority priority, bool isBackground, QueuedThreadState state)
        {
            _method = method;
            _priority = priority;
            _isBackground = isBackground;
            _state = state;
        }

        public QueuedThreadState State { get { return _state; } }

        public QueuedThreadStart InternalWorkingMethod { get { return _method; } }

        public ThreadPriority Priority { get { return _priority; } }

        public bool IsBackgroundThread { get { return _isBackground; } }

        /// <summary>
        /// The thread running the job, set by the manager when it starts it.
        /// </summary>
        public Thread InternalThread { get { return _thread; } set { _thread = value; } }

        public Thread Instance { get { return _thread; } }
    }
}
