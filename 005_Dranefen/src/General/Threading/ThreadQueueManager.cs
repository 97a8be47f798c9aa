/*
 * Runs queued jobs, each on its own new thread, keeping at most a set number running and holding
 * the rest in a FIFO queue that may have a length limit. EnqueueThread either starts a job at once
 * or queues it. When a worker finishes, FinalizeThreadRun updates the bookkeeping, and the worker
 * then starts the next queued job through DequeueAndStartThread. The lists and the auto-start flag
 * are shared across threads and guarded by _lockObject. Abort clears the queue and stops running
 * jobs either softly, by setting each job's flag and polling with a timer, or by calling Abort on
 * each job's Instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;

namespace Dranefen.General.Threading {
    public sealed class ThreadQueueManager {
        #region Privates
        /// <summary>
        /// Guards the three job lists, the abort timer and the auto-start flag; Abort also uses it
        /// with Monitor.Wait as a timed pause that releases it.
        /// </summary>
        private readonly Object _lockObject = new Object();
        private readonly Object _lockObject2 = new Object();
        private QueuedThreadExceptionHandler _ThreadThrewException;
        private QueuedThreadHandler _ThreadStarted;
        private QueuedThreadHandler _ThreadCompleted;
        private QueuedThreadHandler _ThreadAbortInitiated;
        private QueuedThreadHandler _ThreadAborted;
        private EventHandler _AllThreadsCompleted;
        private EventHandler _AllThreadsAborted;
        /// <summary>
        /// Jobs an Abort call targeted whose end has not yet been seen; emptying it is what raises
        /// AllThreadsAborted.
        /// </summary>
        private ArrayList _abortedThreads = new ArrayList(10);
        private ManualResetEvent _threadWaitHandle = new ManualResetEvent(false);
        /// <summary>
        /// Manual-reset event that WaitUntilAllThreadsCompleted resets and blocks on; it is set
        /// once no job is running or queued.
        /// </summary>
        private ManualResetEvent _QueueEmptyWaitHandle = new ManualResetEvent(false);
        /// <summary>
        /// Created by a soft Abort to poll every second for ended threads; its own callback
        /// disposes it.
        /// </summary>
        private Timer _timerAborter;
        private Queue<QueuedThread> _queuedThreads;
        private volatile Int32 _maxRunningThreads = 10;
        private volatile Int32 _queueMaxLength = 100;
        /// <summary>
        /// Jobs whose threads were started and not yet removed; FinalizeThreadRun, a waiting Abort
        /// and the timer take entries out.
        /// </summary>
        private ArrayList _runningThreads;
        /// <summary>
        /// When false, new jobs only queue and finishing workers start nothing until
        /// ResumeAutoThreadStart.
        /// </summary>
        private volatile Boolean _autoThreadStart;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts queued work at once on at most maximumRunningThreads threads, with no cap on the
        /// queue.
        /// </summary>
        public ThreadQueueManager(Int32 maximumRunningThreads) : this(maximumRunningThreads, 0, true) {
        }

        public ThreadQueueManager(Int32 maximumRunningThreads, Int32 QueueLength, Boolean autoThreadStart) {
            _maxRunningThreads = maximumRunningThreads;
            _queueMaxLength = QueueLength;
            // A positive length also presizes the queue; zero or less means default capacity and
            // no length limit.
            if(QueueLength > 0) _queuedThreads = new Queue<QueuedThread>(QueueLength);
            else _queuedThreads = new Queue<QueuedThread>();
            _runningThreads = new ArrayList(_maxRunningThreads);
            _autoThreadStart = autoThreadStart;
        }
        #endregion

        #region Events with raisers
        /// <summary>
        /// Subscription is lock-free: each pass combines the current delegate with value and swaps
        /// it in only if no other thread changed the field meanwhile, retrying otherwise; every
        /// event below uses the same pattern.
        /// </summary>
        public event QueuedThreadExceptionHandler ThreadThrewException {
            add {
                QueuedThreadExceptionHandler initialHandler = this._ThreadThrewException;
                QueuedThreadExceptionHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    QueuedThreadExceptionHandler newHandler = (QueuedThreadExceptionHandler)Delegate.Combine(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<QueuedThreadExceptionHandler>(ref this._ThreadThrewException, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
            remove {
                QueuedThreadExceptionHandler initialHandler = this._ThreadThrewException;
                QueuedThreadExceptionHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    QueuedThreadExceptionHandler newHandler = (QueuedThreadExceptionHandler)Delegate.Remove(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<QueuedThreadExceptionHandler>(ref this._ThreadThrewException, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
        }
        private void OnThreadThrewException(object sender, QueuedThreadExceptionEventArgs e) {
            if(this._ThreadThrewException != null) this._ThreadThrewException(sender, e);
        }

        public event QueuedThreadHandler ThreadStarted {
            add {
                QueuedThreadHandler initialHandler = this._ThreadStarted;
                QueuedThreadHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    QueuedThreadHandler newHandler = (QueuedThreadHandler)Delegate.Combine(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<QueuedThreadHandler>(ref this._ThreadStarted, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
            remove {
                QueuedThreadHandler initialHandler = this._ThreadStarted;
                QueuedThreadHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    QueuedThreadHandler newHandler = (QueuedThreadHandler)Delegate.Remove(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<QueuedThreadHandler>(ref this._ThreadStarted, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
        }
        /// <summary>
        /// Handlers run synchronously on the worker thread before the job's method; if one throws,
        /// StartThread reports it through ThreadThrewException and the job's method is skipped.
        /// </summary>
        private void OnThreadStarted(object sender, QueuedThreadEventArgs e) {
            if(this._ThreadStarted != null) this._ThreadStarted(sender, e);
        }

        public event QueuedThreadHandler ThreadCompleted {
            add {
                QueuedThreadHandler initialHandler = this._ThreadCompleted;
                QueuedThreadHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    QueuedThreadHandler newHandler = (QueuedThreadHandler)Delegate.Combine(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<QueuedThreadHandler>(ref this._ThreadCompleted, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
            remove {
                QueuedThreadHandler initialHandler = this._ThreadCompleted;
                QueuedThreadHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    QueuedThreadHandler newHandler = (QueuedThreadHandler)Delegate.Remove(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<QueuedThreadHandler>(ref this._ThreadCompleted, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
        }
        private void OnThreadCompleted(object sender, QueuedThreadEventArgs e) {
            if(this._ThreadCompleted != null) this._ThreadCompleted(sender, e);
        }

        public event QueuedThreadHandler ThreadAbortInitiated {
            add {
                QueuedThreadHandler initialHandler = this._ThreadAbortInitiated;
                QueuedThreadHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    QueuedThreadHandler newHandler = (QueuedThreadHandler)Delegate.Combine(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<QueuedThreadHandler>(ref this._ThreadAbortInitiated, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
            remove {
                QueuedThreadHandler initialHandler = this._ThreadAbortInitiated;
                QueuedThreadHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    QueuedThreadHandler newHandler = (QueuedThreadHandler)Delegate.Remove(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<QueuedThreadHandler>(ref this._ThreadAbortInitiated, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
        }
        /// <summary>
        /// Raised on the thread that called Abort, once per targeted job, after its stop signal has
        /// been sent.
        /// </summary>
        private void OnThreadAbortInitiated(object sender, QueuedThreadEventArgs e) {
            if(this._ThreadAbortInitiated != null) this._ThreadAbortInitiated(sender, e);
        }

        public event QueuedThreadHandler ThreadAborted {
            add {
                QueuedThreadHandler initialHandler = this._ThreadAborted;
                QueuedThreadHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    QueuedThreadHandler newHandler = (QueuedThreadHandler)Delegate.Combine(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<QueuedThreadHandler>(ref this._ThreadAborted, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
            remove {
                QueuedThreadHandler initialHandler = this._ThreadAborted;
                QueuedThreadHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    QueuedThreadHandler newHandler = (QueuedThreadHandler)Delegate.Remove(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<QueuedThreadHandler>(ref this._ThreadAborted, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
        }
        private void OnThreadAborted(object sender, QueuedThreadEventArgs e) {
            if(this._ThreadAborted != null) this._ThreadAborted(sender, e);
        }

        public event EventHandler AllThreadsCompleted {
            add {
                EventHandler initialHandler = this._AllThreadsCompleted;
                EventHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<EventHandler>(ref this._AllThreadsCompleted, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
            remove {
                EventHandler initialHandler = this._AllThreadsCompleted;
                EventHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<EventHandler>(ref this._AllThreadsCompleted, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
        }
        /// <summary>
        /// Raised from Abort, from a finishing worker in FinalizeThreadRun or from the abort timer;
        /// in the last two cases handlers run while _lockObject is held.
        /// </summary>
        private void OnAllThreadsCompleted(object sender, System.EventArgs e) {
            if(this._AllThreadsCompleted != null) this._AllThreadsCompleted(sender, e);
        }
        public event EventHandler AllThreadsAborted {
            add {
                EventHandler initialHandler = this._AllThreadsAborted;
                EventHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<EventHandler>(ref this._AllThreadsAborted, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
            remove {
                EventHandler initialHandler = this._AllThreadsAborted;
                EventHandler comparedHandler;
                do {
                    comparedHandler = initialHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(comparedHandler, value);
                    initialHandler = Interlocked.CompareExchange<EventHandler>(ref this._AllThreadsAborted, newHandler, comparedHandler);
                } while (!(initialHandler == comparedHandler));
            }
        }
        /// <summary>
        /// Raised when the last job in _abortedThreads ends, from FinalizeThreadRun or the abort
        /// timer, with _lockObject held.
        /// </summary>
        private void OnAllThreadsAborted(object sender, System.EventArgs e) {
            if(this._AllThreadsAborted != null) this._AllThreadsAborted(sender, e);
        }

        #endregion

        #region Destructor
        /// <summary>
        /// On finalization with jobs still listed as running, stops them through their Instance
        /// without waiting, so no soft-abort timer is created here.
        /// </summary>
        ~ThreadQueueManager() {
            lock(_lockObject) {
                if(_runningThreads.Count > 0) {
                    this.Abort(AbortMethods.Aggresive, false);
                }
            }
        }
        #endregion

        #region Methods
        public void EnqueueThread(QueuedThreadStart methodToExecute, params Object[] parameters) {
            EnqueueThread(methodToExecute, ThreadPriority.Normal, parameters);
        }

        public void EnqueueThread(QueuedThreadStart methodToExecute, ThreadPriority priority, params Object[] parameters) {
            EnqueueThread(methodToExecute, priority, false, parameters);
        }

        /// <summary>
        /// Each call wraps parameters in a new QueuedThreadState, so jobs never share an abort
        /// flag.
        /// </summary>
        public void EnqueueThread(QueuedThreadStart methodToExecute, ThreadPriority priority, Boolean isBackground, params Object[] parameters) {
            lock(_lockObject) {
                QueuedThread internalThread = new QueuedThread(methodToExecute, priority, isBackground, new QueuedThreadState(parameters));

                // Queues instead of starting when auto-start is off, when jobs are already waiting
                // (so a new job cannot overtake them) or when the cap is reached; e.g. with a cap
                // of 2 and 2 running, a third job waits until one of them finishes.
                if(!_autoThreadStart || (_queuedThreads.Count > 0 || _runningThreads.Count >= _maxRunningThreads)) {

                    // A limit of zero or less accepts any number of jobs; otherwise the call throws once
                    // the queue holds _queueMaxLength items.
                    if(_queueMaxLength <= 0 || _queuedThreads.Count < _queueMaxLength) _queuedThreads.Enqueue(internalThread);
                    else {
                        // Nothing is queued or started for this job; the caller gets the
                        // exception.
                        throw new Exception(Resources.QUEUE_IS_FULL);
                    }
                } else {
                    // Reached only with an empty queue and a free slot, so starting directly keeps
                    // FIFO order.
                    this.StartThread(internalThread);
                }
            }
        }

        public void Abort(AbortMethods abortMethod) {
            Abort(abortMethod, false);
        }

        public void Abort(AbortMethods abortMethod, Boolean wait) {
            Abort(abortMethod, wait, 0);
        }

        /// <summary>
        /// Discards waiting jobs and signals every running job to stop; with wait true it blocks
        /// until all targeted threads have ended or waitTimeout ms pass, and a waitTimeout of zero
        /// or less means no limit.
        /// </summary>
        public void Abort(AbortMethods abortMethod, Boolean wait, Int32 waitTimeout) {
            ArrayList threadsToAbort;
            Int32 i;
            lock(_lockObject) {
                if(_runningThreads.Count == 0 && _queuedThreads.Count == 0) return;
                // Queued jobs are dropped for good and get no events of their own.
                _queuedThreads.Clear();
                if(_runningThreads.Count == 0) {
                    // Only queued jobs existed, so clearing them ends all work, and this is
                    // reported as AllThreadsCompleted, not AllThreadsAborted.
                    OnAllThreadsCompleted(this, System.EventArgs.Empty);
                    return;
                }
                if(abortMethod == AbortMethods.Soft) {
                    // A repeated soft abort replaces the timer; the new one fires at once and then
                    // every 1000 ms.
                    if(_timerAborter != null) _timerAborter.Dispose();
                    _timerAborter = new Timer(new TimerCallback(TimerThreadAborterCallback), null, 0, 1000);
                }
                for(i = 0; i < _runningThreads.Count; i++) {
                    // The Contains check keeps a job from being listed twice when Abort is called
                    // again before it ends.
                    if(!_abortedThreads.Contains(_runningThreads[i])) _abortedThreads.Add(_runningThreads[i]);
                }
                threadsToAbort = new ArrayList(_runningThreads.Count);
                // A snapshot, because workers remove themselves from _runningThreads once the lock
                // is released below.
                threadsToAbort.AddRange(_runningThreads);
            }
            QueuedThread internalThread;
            if(threadsToAbort != null) {
                for(i = 0; i < threadsToAbort.Count; i++) {
                    internalThread = (QueuedThread)threadsToAbort[i];
                    // Soft only sets the job's flag and relies on its method reading State.Abort
                    // and returning; any other method calls Abort on the job's Instance.
                    if(abortMethod == AbortMethods.Soft) internalThread.State.Abort = true;
                    else internalThread.Instance.Abort();
                    OnThreadAbortInitiated(this, new QueuedThreadEventArgs(internalThread));
                }
            }
            lock(_lockObject) {
                if(threadsToAbort != null) {
                    // Monitor.Wait releases _lockObject for up to 100 ms per round, letting
                    // finishing workers run FinalizeThreadRun; each round then checks every
                    // snapshot thread with IsAlive.
                    if(wait) {
                        Boolean threadsAreTerminatedTest = false;
                        Int32 waitStart = Environment.TickCount;
                        while(!threadsAreTerminatedTest) {
                            threadsAreTerminatedTest = true;
                            Monitor.Wait(_lockObject, 100);
                            for(int n = 0; n < threadsToAbort.Count; n++) {
                                internalThread = (QueuedThread)threadsToAbort[n];
                                if(internalThread.Instance.IsAlive) threadsAreTerminatedTest = false;
                            }
                            // Only a positive timeout ends the wait early; e.g. waitTimeout 500
                            // gives up after about five rounds even if a thread is still alive,
                            // and the running list is then cleared anyway.
                            if(!threadsAreTerminatedTest && waitTimeout > 0 && Environment.TickCount - waitStart >= waitTimeout) break;
                        }
                        _runningThreads.Clear();
                    }
                    threadsToAbort = null;
                }
            }
        }

        /// <summary>
        /// Running jobs continue; new jobs stay queued and finishing workers start nothing.
        /// </summary>
        public void SuspendAutoThreadStart() {
            lock(_lockObject) {
                _autoThreadStart = false;
            }
        }

        public void ResumeAutoThreadStart() {
            lock(_lockObject) {
                if(!_autoThreadStart) {
                    _autoThreadStart = true;
                    // Each call starts at most one job and only below the cap, so this just fills
                    // free slots; e.g. cap 3 with 1 running and 5 queued starts 2 and the other
                    // calls do nothing. The nested lock is reentrant for the same thread.
                    for(Int32 i = 0; i < _maxRunningThreads; i++) DequeueAndStartThread();
                }
            }
        }

        /// <summary>
        /// Returns at once when nothing is running, even if jobs wait in a suspended queue;
        /// otherwise it blocks, outside the lock and with no timeout, until FinalizeThreadRun or
        /// the abort timer sets the event.
        /// </summary>
        public void WaitUntilAllThreadsCompleted() {
            Boolean wait = false;
            lock(_lockObject) {
                if(_runningThreads.Count > 0) {
                    _QueueEmptyWaitHandle.Reset();
                    wait = true;
                }
            }
            if(wait) _QueueEmptyWaitHandle.WaitOne();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Called from each worker's finally block to drop its job from the bookkeeping and, when
        /// the last job ends, release waiters and raise the matching all-done event.
        /// </summary>
        private void FinalizeThreadRun(QueuedThread data) {
            Boolean jobsAreFinished = false;
            try {
                lock(_lockObject) {
                    if(_abortedThreads.Count > 0) {
                        // Non-empty only while an abort is pending; the job that empties it turns
                        // this finish into an abort finish.
                        if(_abortedThreads.Contains(data)) _abortedThreads.Remove(data);
                        if(_abortedThreads.Count == 0) {
                            this.OnAllThreadsAborted(this, System.EventArgs.Empty);
                            jobsAreFinished = true;
                        }
                    }
                    if(_runningThreads.Contains(data)) _runningThreads.Remove(data);
                    // After an abort, a caller of WaitUntilAllThreadsCompleted is released too.
                    if(jobsAreFinished && _runningThreads.Count == 0 && _queuedThreads.Count == 0) _QueueEmptyWaitHandle.Set();
                    // On a normal finish, the last job to end with nothing queued releases waiters
                    // and raises AllThreadsCompleted; after an abort, AllThreadsAborted was raised
                    // instead.
                    if(!jobsAreFinished && _runningThreads.Count == 0 && _queuedThreads.Count == 0) {
                        _QueueEmptyWaitHandle.Set();
                        OnAllThreadsCompleted(this, System.EventArgs.Empty);
                    }
                }
            } catch(ThreadAbortException) {
                // An abort landing during this bookkeeping reruns it, so the job is still taken
                // out of both lists.
                this.FinalizeThreadRun(data);
            }
        }

        /// <summary>
        /// Starts one queued job if auto-start is on and a slot is free; called by each worker
        /// after its job and by ResumeAutoThreadStart.
        /// </summary>
        private void DequeueAndStartThread() {
            lock(_lockObject) {
                if(_autoThreadStart && _queuedThreads.Count > 0 && _runningThreads.Count < _maxRunningThreads) {
                    QueuedThread data = _queuedThreads.Dequeue();
                    this.StartThread(data);
                }
            }
        }

        /// <summary>
        /// Callers hold _lockObject, which is why _runningThreads is changed here without taking
        /// it. Every job gets a fresh Thread; threads are never reused.
        /// </summary>
        private void StartThread(QueuedThread data) {
            Thread newThread = new Thread(delegate(Object state) {
                QueuedThread d = (QueuedThread)state;
                try {
                    try {
                        this.OnThreadStarted(this, new QueuedThreadEventArgs(d));
                        // The job's method receives its own QueuedThreadState, holding its
                        // parameters and the soft-abort flag.
                        d.InternalWorkingMethod.Invoke(d.State);
                        // A job that returns after seeing State.Abort in a soft abort also reaches
                        // this, so it reports ThreadCompleted rather than ThreadAborted.
                        this.OnThreadCompleted(this, new QueuedThreadEventArgs(d));
                    } catch(Exception ex) {
                        // A ThreadAbortException, as from an aggressive abort, is reported as
                        // ThreadAborted; any other exception, including one from a ThreadStarted
                        // handler, goes to ThreadThrewException and is not rethrown.
                        if(ex is ThreadAbortException) this.OnThreadAborted(this, new QueuedThreadEventArgs(d));
                        else this.OnThreadThrewException(this, new QueuedThreadExceptionEventArgs(d, ex));
                    }
                } finally {
                    this.FinalizeThreadRun(d);
                }
                // With Thread.Abort, the ThreadAbortException is raised again at the end of the
                // catch, so an aborted worker ends after the finally and starts no successor; any
                // other worker starts at most one queued job here.
                this.DequeueAndStartThread();

            });
            newThread.IsBackground = data.IsBackgroundThread;
            newThread.Priority = data.Priority;
            data.InternalThread = newThread;
            // Listed before Start so the cap checks see it at once and the worker's
            // FinalizeThreadRun always finds it to remove.
            _runningThreads.Add(data);
            newThread.Start(data);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Looks only at waiting jobs; running ones don't count.
        /// </summary>
        public Boolean ThreadQueueEmpty {
            get {
                lock(_lockObject) {
                    return _queuedThreads.Count == 0;
                }
            }
        }

        public Int32 RunningThreadsCount {
            get {
                lock(_lockObject) {
                    return _runningThreads.Count;
                }
            }
        }

        /// <summary>
        /// True while any job is running or waiting, including jobs held back by a suspended
        /// auto-start.
        /// </summary>
        public Boolean IsThreadsRunning {
            get {
                lock(_lockObject) {
                    return _queuedThreads.Count > 0 || _runningThreads.Count > 0;
                }
            }
        }
        #endregion

        #region Timers
        /// <summary>
        /// Timer tick after a soft abort: prunes entries whose thread is no longer alive, raises
        /// AllThreadsAborted if that empties _abortedThreads, and disposes the timer when neither
        /// pass leaves work.
        /// </summary>
        private void TimerThreadAborterCallback(object state) {
            // cat becomes false if either pruning pass leaves work behind; Receded records that
            // AllThreadsAborted fired on this tick.
            Boolean cat = true;
            Boolean Receded = false;
            lock(_lockObject) {
                if(_abortedThreads.Count > 0) {
                    for(Int32 i = 0; i < _abortedThreads.Count; i++) {
                        if(!((QueuedThread)_abortedThreads[i]).Instance.IsAlive) _abortedThreads.Remove(_abortedThreads[i]);
                    }
                    if(_abortedThreads.Count == 0) {
                        this.OnAllThreadsAborted(this, System.EventArgs.Empty);
                        Receded = true;
                    } else cat = false;
                }
                if(_runningThreads.Count > 0) {
                    for(Int32 i = 0; i < _runningThreads.Count; i++) {
                        if(!((QueuedThread)_runningThreads[i]).Instance.IsAlive) _runningThreads.Remove(_runningThreads[i]);
                    }
                    if(_runningThreads.Count == 0 && _queuedThreads.Count == 0) {
                        _QueueEmptyWaitHandle.Set();
                        // Skips AllThreadsCompleted on a tick that already reported
                        // AllThreadsAborted, so the end is announced once.
                        if(!Receded) {
                            _QueueEmptyWaitHandle.Set();
                            OnAllThreadsCompleted(this, System.EventArgs.Empty);
                        }
                    } else cat = false;
                }
                // A tick that finds both lists already emptied by FinalizeThreadRun disposes the
                // timer without raising any event.
                if(cat && _timerAborter != null) _timerAborter.Dispose();
            }

        }
        #endregion
    }
}
