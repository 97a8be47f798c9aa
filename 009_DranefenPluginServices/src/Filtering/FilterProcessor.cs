using System;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Drawing.Imaging;

using Dranefen.Imaging;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.PluginServices.Filtering
{
    /// <summary>
    /// Provides core functions for processing imaging with multi-threading support.
    /// </summary>
    public sealed class FilterProcessor
    {
        private object filterLock = new object();
        private object processLock = new object();
        private object abortLock = new object();
        private object postProcessLock = new object();
        
        private ManualResetEvent resetEvent = new ManualResetEvent(false);
        
        private EventHandler<ProgressEventArgs> filterProgress;
        private EventHandler filterCompleted;
        private EventHandler filterStarted;
        private EventHandler filterInitializing;
        private EventHandler filterAborted;
        private EventHandler filterFinalizing;

        // Bitmap being processed and auto-backup flag
        private Bitmap bitmap = null;
        private bool autoBackup = false;
        private bool multiThreadOnWait = false;
        private int threadCount = 0;
        private int activeThreads = 1;
        private int updateInterval = 250;
        private Timer timer;

        // The current state of the filter
        private volatile ProcessStates state = ProcessStates.Idle;

        // Threading
        private bool updateProgress = true;
        private Thread[] threads;
        private ThreadPriority priority = ThreadPriority.Normal;
        private FilterProcessStates processState;
        private ProcessorThreadAndEvents[] processInfo;

        /// <summary>
        /// Actual process states are stored here
        /// </summary>
        private FilterProcessState currentProcessState;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the FilterProcessor class.
        /// </summary>
        public FilterProcessor()
        {
            SetupDefaultThreadCount();
        }

        /// <summary>
        /// Initializes a new instance of the FilterProcessor class using a managed <see cref="Bitmap"/> object.
        /// </summary>
        public FilterProcessor(Bitmap image)
        {
            SetupDefaultThreadCount();
            bitmap = image;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Loads the specified image.
        /// </summary>
        /// <param name="image"></param>
        public void LoadImage(Bitmap image)
        {
            bitmap = image;
        }
        #endregion

        #region Public Events
        /// <summary>
        /// Raised when the filter is reporting progress.
        /// </summary>
        public event EventHandler<ProgressEventArgs> FilterProgress
        {
            add
            {
                // Adds the handler without a lock. The loop retries whenever another thread
                // changed the delegate between the read and the CompareExchange, so concurrent
                // subscribers are never lost.
                EventHandler<ProgressEventArgs> handler = filterProgress;
                EventHandler<ProgressEventArgs> snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>)System.Delegate.Combine(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterProgress, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));
            }

            remove
            {
                // Removes the handler with the same compare-and-swap retry used for subscribing.
                EventHandler<ProgressEventArgs> handler = filterProgress;
                EventHandler<ProgressEventArgs> snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler<ProgressEventArgs> updated = (EventHandler<ProgressEventArgs>)System.Delegate.Remove(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterProgress, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));            
            }
        }

        /// <summary>
        /// Raised when the filter has completed processing.
        /// </summary>
        public event EventHandler FilterCompleted
        {
            add
            {
                EventHandler handler = filterCompleted;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterCompleted, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));
            }

            remove
            {
                EventHandler handler = filterCompleted;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterCompleted, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));            
            }
        }
       
        /// <summary>
        /// Raised when the filter has started.
        /// </summary>
        public event EventHandler FilterStarted
        {
            add
            {
                EventHandler handler = filterStarted;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterStarted, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));
            }

            remove
            {
                EventHandler handler = filterStarted;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterStarted, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));            
            }
        }

        /// <summary>
        /// Raised when the filter is initializing settings and variables.
        /// </summary>
        public event EventHandler FilterInitializing
        {
            add
            {
                EventHandler handler = filterInitializing;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterInitializing, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));
            }

            remove
            {
                EventHandler handler = filterInitializing;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterInitializing, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));            
            }
        }

        /// <summary>
        /// Raised after the filter has been aborted.
        /// </summary>
        public event EventHandler FilterAborted
        {
            add
            {
                EventHandler handler = filterAborted;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterAborted, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));
            }

            remove
            {
                EventHandler handler = filterAborted;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterAborted, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));            
            }
        }

        /// <summary>
        /// Raised when the filter is finalizing settings and variables.
        /// </summary>
        public event EventHandler FilterFinalizing
        {
            add
            {
                EventHandler handler = filterFinalizing;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterFinalizing, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));
            }

            remove
            {
                EventHandler handler = filterFinalizing;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(snapshot, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref filterFinalizing, updated, snapshot);
                }
                while (!object.ReferenceEquals(handler, snapshot));            
            }
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// Raises the <see cref="FilterProcessor.FilterProgress"/> event.
        /// </summary>
        /// <param name="e"></param>
        private void OnFilterProgress(object sender, ProgressEventArgs e)
        {
            if (filterProgress != null)
            {
                this.filterProgress(sender, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="FilterProcessor.FilterStarted"/> event.
        /// </summary>
        /// <param name="e"></param>
        private void OnFilterStarted(object sender, EventArgs e)
        {
            if (filterStarted != null)
            {
                this.filterStarted(sender, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="FilterProcessor.FilterInitializing"/> event.
        /// </summary>
        /// <param name="e"></param>
        private void OnFilterInitializing(object sender, EventArgs e)
        {
            if (filterInitializing != null)
            {
                this.filterInitializing(sender, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="FilterProcessor.FilterCompleted"/> event.
        /// </summary>
        /// <param name="e"></param>
        private void OnFilterProcessed(object sender, EventArgs e)
        {
            if (filterCompleted != null)
            {
                this.filterCompleted(sender, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="FilterProcessor.FilterAborted"/> event.
        /// </summary>
        /// <param name="e"></param>
        private void OnFilterAborted(object sender, EventArgs e)
        {
            if (filterAborted != null)
            {
                this.filterAborted(sender, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="FilterProcessor.FilterFinalizing"/> event.
        /// </summary>
        /// <param name="e"></param>
        private void OnFilterFinalizing(object sender, EventArgs e)
        {
            if (filterFinalizing != null)
            {
                // This event is always raised with the processor as sender, whatever sender is
                // passed in.
                this.filterFinalizing(this, e);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the result of the filter operation.
        /// </summary>
        public Bitmap Bitmap
        {
            get
            {
                return this.bitmap;
            }
        }

        /// <summary>
        /// Gets/Sets whether the image should automatically be restore if
        /// the process has been aborted.
        /// </summary>
        public bool AutoBackup
        {
            get
            {
                return this.autoBackup;
            }

            set
            {
                // AutoBackup may be changed only while Idle; otherwise an exception is thrown.
                if (this.state == ProcessStates.Idle)
                {
                    autoBackup = value;
                    return;
                }
                throw new Exception("Unable to change value while process is working.");
            }
        }

        /// <summary>
        /// Gets/Sets whether the filter should process using multiple threads when request to
        /// wait for completion.
        /// </summary>
        public bool EnableMultiThreadingOnWait
        {
            get
            {
                return this.multiThreadOnWait;
            }

            set
            {
                this.multiThreadOnWait = value;
            }
        }

        /// <summary>
        /// Gets/Sets the interval between progress checks.
        /// </summary>
        public int UpdateInterval
        {
            get
            {
                return this.updateInterval;
            }

            set
            {
                this.updateInterval = value;
            }
        }

        /// <summary>
        /// Gets the current state of the processor.
        /// </summary>
        public ProcessStates FilterState
        {
            get
            {
                return this.state;
            }
        }

        /// <summary>
        /// Gets/Sets the total number of threads that can be used for processing images.
        /// </summary>
        public int TotalThreads
        {
            get
            {
                return this.threadCount;
            }

            set
            {
                // The thread count is fixed while a run is in progress because the bands and
                // thread arrays are sized from it.
                if (this.state == ProcessStates.Idle)
                {
                    this.threadCount = value;
                    return;
                }
                throw new Exception("Unable to change value while process is working.");
            }
        }

        /// <summary>
        /// Gets/Sets the thread priority if the processor is processing.
        /// </summary>
        public ThreadPriority Priority
        {
            get
            {
                return this.priority;
            }

            set
            {
                this.priority = value;
                // A priority change during a run is applied immediately to the threads that
                // already exist.
                if (state != ProcessStates.Idle)
                {
                    if (threads != null)
                    {
                        for (int i = 0; i < threads.Length; i++)
                        {
                            if (threads[i] != null)
                            {
                                threads[i].Priority = this.priority;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets/Sets whether the progress of the processor should be reported or not.
        /// </summary>
        public bool UpdateProgress
        {
            get
            {
                return this.updateProgress;
            }

            set
            {
                this.updateProgress = value;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Sets the default number of threads from the number of processors.
        /// </summary>
        private void SetupDefaultThreadCount()
        {
            try
            {
                // The default equals the processor count, kept between 1 and 32.
                this.threadCount = Math.Min(Math.Max(Environment.ProcessorCount, 1), 32);
            }
            catch
            {
                this.threadCount = 1;
            }
        }

        /// <summary>
        /// Used to copy an image to another image provide the destination.
        /// </summary>
        private void ClonePixels(Surface source, Surface dest)
        {
            // Nothing is copied unless both surfaces exist and are Ready.
            if (source != null && source.Ready)
            {
                if (dest != null && dest.Ready)
                {
                    dest.DrawSurface(source);
                }
            }
        }

        /// <summary>
        /// Called by the default FilterProcessor class to start the filter.
        /// </summary>
        /// <param name="partDetails"></param>
        private void ProcessMultiThread(object partDetails)
        {
            try
            {
                // A worker started after an Abort, or after the run finished, does nothing.
                if (this.state != ProcessStates.Running)
                {
                    return;
                }

                FilterProcessorDetails details = (FilterProcessorDetails)partDetails;
                details.Info.FilterProcessor.Process(details.Info.Source, details.Info.Dest, details.Info.Parameters, details.Args, details.Details);
                // Marks this band done before checking all bands. Each worker signals its own ID,
                // so slots never collide.
                this.processState.Signal(details.Details.ID);
                // Under postProcessLock, the worker that sees every band finished runs
                // FilterFinished and raises FilterCompleted.
                lock (this.postProcessLock)
                {
                    bool allFinished = true;
                    for (int i = 0; i < this.processState.Count; i++)
                    {
                        allFinished &= this.processState.Status(i);
                    }

                    if (allFinished == true)
                    {
                        FilterFinished(details);
                        OnFilterProcessed(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception exception)
            {
                // ThreadAbortException is what Abort itself raises in the workers, so it is
                // excluded here to avoid aborting again from a thread that is already being torn
                // down. Any other failure in a band aborts the whole run.
                if (!(exception is ThreadAbortException)) this.Abort();
            }
        }

        /// <summary>
        /// Aborts the current filter from processing.
        /// </summary>
        public void Abort()
        {
            object syncLock = this.abortLock;
            // Only a Running processor can move to Aborting, and the check and the change happen
            // together under abortLock. It is not processLock, which a waiting Apply holds while
            // a failing band calls Abort.
            lock (syncLock)
            {
                // Already idle, cannot cancel
                if (this.state != ProcessStates.Running)
                {
                    return;
                }
                this.state = ProcessStates.Aborting;
            }

            // Stop timer
            if (this.timer != null) this.timer.Dispose();

            // Stop the threads
            if (this.threads != null)
            {
                // Every worker is asked to abort before any is joined, so the threads wind down
                // together rather than one at a time.
                for (int i = 0; i < this.activeThreads; i++)
                {
                    // Abort can be reached from a worker through the catch in ProcessMultiThread,
                    // so the current thread is never aborted or joined on itself.
                    if (this.threads[i] != Thread.CurrentThread)
                    {
                        if (this.threads[i] != null && this.threads[i].IsAlive == true)
                        {
                            this.threads[i].Abort();
                        }
                    }
                }
                // Join blocks until each aborted worker has actually exited, so the restore and
                // cleanup below never race with a band still writing pixels.
                for (int i = 0; i < this.activeThreads; i++)
                {
                    if (this.threads[i] != Thread.CurrentThread)
                    {
                        if (this.threads[i] != null && this.threads[i].IsAlive == true)
                        {
                            this.threads[i].Join();
                        }
                    }
                }
            }

            // De-init variables
            if (this.threads != null)
            {
                for (int i = 0; i < this.activeThreads; i++)
                {
                    this.threads[i] = null;
                }
                this.threads = null;
            }

            // Restore the image
            if (this.autoBackup) ClonePixels(this.currentProcessState.Info.Source, this.currentProcessState.Info.Dest);

            // Run the processor cleanup routine
            this.FilterFinished(this.currentProcessState);

            // Set the waitable handle back to signaled and reset state
            this.resetEvent.Set();
            // The state becomes Idle before FilterAborted is raised, so handlers may change
            // Idle-only settings or start a new Apply.
            this.state = ProcessStates.Idle;

            // Notify of aborting
            this.OnFilterAborted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called by all threads when they are completed
        /// </summary>
        private void FilterFinished(FilterProcessState details)
        {
            object syncLock = this.filterLock;
            // FilterFinished is guarded by filterLock because both the last worker and Abort can
            // reach it.
            lock (syncLock)
            {
                if (this.timer != null) this.timer.Dispose();
                OnFilterFinalizing(this, EventArgs.Empty);
                // PostProcess receives the same source, destination, parameters and arguments that
                // PreProcess received.
                details.Info.FilterProcessor.PostProcess(details.Info.Source, details.Info.Dest, details.Info.Parameters, details.Args);

                // Cleanup objects
                if (details.Info.Source != null) details.Info.Source.Dispose();
                if (details.Info.Dest != null) details.Info.Dest.ReleaseSurface();

                // Set state
                this.resetEvent.Set();
                this.state = ProcessStates.Idle;
            }
        }

        /// <summary>
        /// Applys the filter logic and processes the image
        /// </summary>
        /// <param name="filter"></param>
        public void Apply(FilteringPluginBase filter, PluginParameters parameters, bool wait)
        {
            // With no region given, the whole bitmap is filtered.
            Apply(filter, parameters, new Rectangle[] { new Rectangle(0, 0, this.bitmap.Width, this.bitmap.Height) }, wait);
        }

        /// <summary>
        /// Applys the filter logic and processes the image
        /// </summary>
        /// <param name="filter"></param>
        public void Apply(FilteringPluginBase filter, PluginParameters parameters, Rectangle bounds, bool wait)
        {
            Apply(filter, parameters, new Rectangle[] { bounds }, wait);
        }

        /// <summary>
        /// Applys the filter logic and processes the image
        /// </summary>
        /// <param name="filter"></param>
        public void Apply(FilteringPluginBase filter, PluginParameters parameters, Rectangle[] filterBounds, bool wait)
        {
            object syncLock = this.processLock;
            lock (syncLock)
            {
                try
                {
                    // Already running
                    if (this.state == ProcessStates.Running)
                    {
                        // A new Apply cancels a run still in progress, raising FilterAborted and
                        // restoring the image if AutoBackup is set.
                        this.Abort();
                    }

                    // Setup
                    this.state = ProcessStates.Running;
                    this.OnFilterStarted(this, EventArgs.Empty);

                    // Select the bounds
                    //  BUGFIX: 05.18.2006 - If the function doesnt support multiple regions, go ahead and default the
                    //                       bounds to the entire image surface.
                    if (filter.SupportsRegionFiltering == false || filterBounds == null || filterBounds.Length == 0)
                    {
                        filterBounds = new Rectangle[] { new Rectangle(0, 0, this.bitmap.Width, this.bitmap.Height) };
                    }

                    // Determine processing technique
                    bool isLarge = ((this.bitmap.Width >= 32) && (this.bitmap.Height >= 32));
                    // Bands are used only for images at least 32×32 and filters marked
                    // MultiThreaded. A waiting call additionally needs EnableMultiThreadingOnWait
                    // and more than one configured thread; a non-waiting call always bands when
                    // the first two conditions hold.
                    bool useTiling = (((isLarge == true) && (filter.MultiThreaded == true)) &&
                                     (((wait == true)
                            ? ((this.multiThreadOnWait == true) && (this.threadCount > 1))
                            : true) == true));

                    // Thread count fix
                    this.activeThreads = (useTiling == true) ? this.threadCount : 1;
                    // When the caller waits and only one thread would be used, the filter runs
                    // directly on the calling thread. No worker threads and no FilterProcessStates
                    // are created in that case.
                    bool noWait = (wait == true && this.activeThreads == 1);

                    // Fix boundries in case they are too large
                    ImagingHelpers.FixImageBoundries(this.bitmap, filterBounds);

                    // Select the default parameters if none were given
                    if (parameters == null)
                    {
                        // The cast requires every filter without explicit parameters to derive
                        // from ParameterizedPluginBase; otherwise it throws InvalidCastException.
                        parameters = ((ParameterizedPluginBase)filter).DefaultParameters;
                    }

                    // Setup process
                    Surface surface = new Surface(this.bitmap, ImagingHelpers.GetBoundingBox(filterBounds));
                    // The read-only copy is taken before PreProcess, so it holds the original
                    // pixels, and the abort restore depends on it.
                    Surface template = (filter.RequiresSourceCopy == true) ? surface.CloneAsReadOnly() : null;
                    ProcessArguments args = new ProcessArguments(filterBounds, this.activeThreads);
                    FilterProcessorInfo processorInfo = new FilterProcessorInfo(template, surface, filter, parameters);
                    this.currentProcessState = new FilterProcessState(processorInfo, args);

                    // Get total size of all regions
                    long totalPixels = 0;
                    // The sum of all region areas is the denominator for progress. It is counted
                    // before bands are split, so it covers every band.
                    for (int i = 0; i < filterBounds.Length; i++)
                    {
                        totalPixels += (filterBounds[i].Width * filterBounds[i].Height);
                    }

                    // Stop any previous progress timer
                    if (this.timer != null) this.timer.Dispose();

                    // Setup threads and process information
                    if (noWait == false)
                    {
                        // Per-band completion flags are created fresh for each run and sized to
                        // the number of threads.
                        this.processState = new FilterProcessStates(this.activeThreads);
                        this.threads = new Thread[this.activeThreads];
                    }
                    if (useTiling)
                    {
                        this.processInfo = new ProcessorThreadAndEvents[this.activeThreads];
                        for (int v = 0; v < this.activeThreads; v++)
                        {
                            // Setup processor thread settings
                            this.processInfo[v] = new ProcessorThreadAndEvents(filterBounds.Length, v);
                            for (int i = 0; i < filterBounds.Length; i++)
                            {
                                int height = filterBounds[i].Height;
                                // Splits each region into horizontal bands of height /
                                // activeThreads rows, with band v starting at Top + v * that step.
                                // The last band runs to Bottom and so takes the remainder. For
                                // example, a region with Top 0, height 100 and 3 threads gives
                                // bands 0–33, 33–66 and 66–100. Each bottom is exclusive and
                                // equals the next band's top, so no row is skipped or done twice.
                                this.processInfo[v].PartTop[i] = filterBounds[i].Top + ((v) * (height / this.activeThreads));
                                if (v == (this.activeThreads - 1))
                                {
                                    this.processInfo[v].PartBottom[i] = filterBounds[i].Bottom;
                                }
                                else
                                {
                                    this.processInfo[v].PartBottom[i] = filterBounds[i].Top + ((v + 1) * (height / this.activeThreads));
                                }
                                // Each band gets its own thread, whose priority follows the
                                // current Priority setting.
                                this.threads[v] = new Thread(new ParameterizedThreadStart(this.ProcessMultiThread));
                                this.threads[v].Priority = this.priority;
                            }
                        }
                    }
                    else
                    {
                        // Setup processor thread settings
                        this.processInfo = new ProcessorThreadAndEvents[1];
                        // The single-part path covers each region whole, from Top to Bottom.
                        this.processInfo[0] = new ProcessorThreadAndEvents(filterBounds.Length, 0);
                        for (int i = 0; i < filterBounds.Length; i++)
                        {
                            this.processInfo[0].PartTop[i] = filterBounds[i].Top;
                            this.processInfo[0].PartBottom[i] = filterBounds[i].Bottom;
                        }
                        if (noWait == false)
                        {
                            this.threads = new Thread[1];
                            this.threads[0] = new Thread(new ParameterizedThreadStart(this.ProcessMultiThread));
                            this.threads[0].Priority = this.priority;
                        }
                    }

                    // Filter pre-process stage
                    this.OnFilterInitializing(this, EventArgs.Empty);
                    filter.PreProcess(template, surface, parameters, args);

                    // set a progress timer
                    if (this.updateProgress == true)
                    {
                        // The timer receives totalPixels as its state and fires immediately, then
                        // every updateInterval milliseconds. Each tick sums the per-band
                        // CompletedPixels against that total. For example, with two bands at 3000
                        // and 2000 pixels out of 10000, the tick reports 5000 of 10000.
                        this.timer = new Timer(delegate(object e)
                        {
                            long done = 0;
                            for (int i = 0; i < activeThreads; i++)
                            {
                                done += processInfo[i].CompletedPixels;
                            }
                            this.OnFilterProgress(this, new ProgressEventArgs(done, (long)e));
                        }, totalPixels, 0, this.updateInterval);
                    }

                    // Run the filter on worker threads unless it runs in the current thread
                    if (noWait == false)
                    {
                        // Start the filter
                        if (wait) resetEvent.Reset();
                        // A band that fails at once aborts the run and clears this.threads while
                        // the rest are still being started; those return as soon as they start.
                        Thread[] startingThreads = (Thread[])this.threads.Clone();
                        for (int i = 0; i < this.activeThreads; i++)
                        {
                            // Each thread receives its band limits together with the shared
                            // surfaces, parameters and arguments.
                            startingThreads[i].Start(new FilterProcessorDetails(this.processInfo[i], processorInfo, this.currentProcessState.Args));
                        }

                        // Stop execution if we're waiting
                        if (wait == true)
                        {
                            // Blocks until FilterFinished or Abort sets the event.
                            resetEvent.WaitOne();
                        }
                    }
                    else
                    {
                        // Start in the current thread
                        filter.Process(template, surface, parameters, currentProcessState.Args, processInfo[0]);

                        // Cleanup the process
                        FilterFinished(this.currentProcessState);
                        OnFilterProcessed(this, EventArgs.Empty);
                    }
                }
                catch (Exception exception)
                {
                    // A failure on this thread ends the run here: the timer and the surfaces are
                    // released and the processor is Idle again, so the next Apply has no run left
                    // to abort. An abort of this thread (a waiting caller) leaves running bands
                    // their surfaces.
                    if (!(exception is ThreadAbortException))
                    {
                        if (this.timer != null) this.timer.Dispose();
                        if (this.currentProcessState != null)
                        {
                            if (this.currentProcessState.Info.Source != null) this.currentProcessState.Info.Source.Dispose();
                            if (this.currentProcessState.Info.Dest != null) this.currentProcessState.Info.Dest.ReleaseSurface();
                        }
                        this.state = ProcessStates.Idle;
                    }
                    throw;
                }
                finally
                {
                    // Whatever the outcome, the event is left unsignaled for the next run.
                    this.resetEvent.Reset();
                }
            }            
        }

        /// <summary>
        /// Applys the filter to a bitmap and does not return until complete
        /// </summary>
        public static void Apply(Bitmap bitmap, FilteringPluginBase filter, PluginParameters parameters)
        {
            // The static overloads always run synchronously on the calling thread as one part,
            // with no events, progress or abort support.
            FilterProcessor.Apply(bitmap, filter, parameters, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
        }

        /// <summary>
        /// Applys the filter to a bitmap and does not return until complete
        /// </summary>
        public static void Apply(Bitmap bitmap, FilteringPluginBase filter, PluginParameters parameters, Rectangle filterBounds)
        {
            FilterProcessor.Apply(bitmap, filter, parameters, new Rectangle[] { filterBounds });
        }

        /// <summary>
        /// Applys the filter to a bitmap and does not return until complete
        /// </summary>
        public static void Apply(Bitmap bitmap, FilteringPluginBase filter, PluginParameters parameters, Rectangle[] filterBounds)
        {
            // Select the bounds
            //  BUGFIX: 05.18.2006 - If the function doesnt support multiple regions, go ahead and default the
            //                       bounds to the entire image surface.
            if (filter.SupportsRegionFiltering == false || filterBounds == null || filterBounds.Length == 0)
            {
                filterBounds = new Rectangle[] { new Rectangle(0, 0, bitmap.Width, bitmap.Height) };
            }

            // Fix boundries in case they are too large
            ImagingHelpers.FixImageBoundries(bitmap, filterBounds);

            // Select the default parameters if none were given
            if (parameters == null)
            {
                parameters = ((ParameterizedPluginBase)filter).DefaultParameters;
            }

            // Setup process
            ProcessArguments args = new ProcessArguments(filterBounds, 1);
            Surface surface = new Surface(bitmap, ImagingHelpers.GetBoundingBox(filterBounds));
            Surface template = (filter.RequiresSourceCopy == true) ? surface.CloneAsReadOnly() : null;

            // Setup process information
            ProcessorThreadAndEvents details = new ProcessorThreadAndEvents(filterBounds.Length, 0);
            for (int i = 0; i < filterBounds.Length; i++)
            {
                details.PartTop[i] = filterBounds[i].Top;
                details.PartBottom[i] = filterBounds[i].Bottom;
            }

            // Filter pre-process stage
            filter.PreProcess(template, surface, parameters, args);
            filter.Process(template, surface, parameters, args, details);
            filter.PostProcess(template, surface, parameters, args);

            // Cleanup objects
            if (template != null) template.Dispose();
            if (surface != null) surface.ReleaseSurface();
        }
        #endregion
    }
    #region Internal Classes
    /// <summary>
    /// Holds the surfaces, filter and parameters shared by every band of one run.
    /// </summary>
    internal class FilterProcessorInfo
    {
        private Surface source;
        private Surface dest;
        private FilteringPluginBase filterProcessor;
        private PluginParameters parameters;

        public FilterProcessorInfo(Surface s, Surface d, FilteringPluginBase f, PluginParameters p)
        {
            this.source = s;
            this.dest = d;
            this.filterProcessor = f;
            this.parameters = p;
        }

        /// <summary>
        /// Gets the surface used to provide readonly data.
        /// </summary>
        public Surface Source
        {
            get
            {
                return this.source;
            }
        }

        /// <summary>
        /// Gets the actual surface where changes are written.
        /// </summary>
        public Surface Dest
        {
            get
            {
                return this.dest;
            }
        }

        /// <summary>
        /// Gets/Sets the current filter processor responsible for filtering imaging data.
        /// </summary>
        public FilteringPluginBase FilterProcessor
        {
            get
            {
                return this.filterProcessor;
            }

            set
            {
                this.filterProcessor = value;
            }
        }

        /// <summary>
        /// Returns the parameters used to configure the filter.
        /// </summary>
        public PluginParameters Parameters
        {
            get
            {
                return this.parameters;
            }
        }
    }

    /// <summary>
    /// One completion flag per band, indexed by band ID. Count is set at construction and by
    /// Count_Reset.
    /// </summary>
    internal class FilterProcessStates
    {
        private int count;
        private bool[] states;

        public FilterProcessStates(int count)
        {
            this.count = count;
            this.states = new bool[count];
        }

        /// <summary>
        /// Returns the maximum number of processes that are running.
        /// </summary>
        public int Count
        {
            get
            {
                return this.count;
            }
        }

        /// <summary>
        /// Resets the count.
        /// </summary>
        public void Count_Reset(int count)
        {
            this.count = count;
        }

        /// <summary>
        /// Signals that a process has exited and no longer requires waiting for.
        /// </summary>
        /// <param name="id"></param>
        public void Signal(int id)
        {
            // The ID must be below the size given to the constructor.
            states[id] = true;
        }

        /// <summary>
        /// Returns the status of the process thread.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Status(int id)
        {
            return this.states[id];
        }
    }

    internal class FilterProcessState
    {
        private FilterProcessorInfo info;
        private ProcessArguments args;

        public FilterProcessState(FilterProcessorInfo info, ProcessArguments args)
        {
            this.info = info;
            this.args = args;
        }

        public ProcessArguments Args
        {
            get
            {
                return this.args;
            }
        }

        public FilterProcessorInfo Info
        {
            get
            {
                return this.info;
            }
        }
    }

    /// <summary>
    /// Adds one band's part details to the shared run state handed to a worker thread.
    /// </summary>
    internal class FilterProcessorDetails : FilterProcessState
    {
        private ProcessorThreadAndEvents details;

        public FilterProcessorDetails(ProcessorThreadAndEvents details, FilterProcessorInfo info, ProcessArguments args) : base(info, args)
        {
            this.details = details;
        }

        public ProcessorThreadAndEvents Details
        {
            get
            {
                return this.details;
            }

            set
            {
                this.details = value;
            }
        }
    }

    /// <summary>
    /// Describes one band: its top and bottom rows in each region, plus the pixels it has finished
    /// so far.
    /// </summary>
    internal sealed class ProcessorThreadAndEvents : Dranefen.PluginsInterface.Filtering.IProcessedPartDetails
    {
        private long completedPixels;
        private int id;
        private int[] top;
        private int[] bottom;

        /// <summary>
        /// Both arrays are sized by the first argument, which every caller passes as the number of
        /// regions, so index i matches filterBounds[i].
        /// </summary>
        public ProcessorThreadAndEvents(int threadCount, int id)
        {
            this.top = new int[threadCount];
            this.bottom = new int[threadCount];
            this.id = id;
        }

        /// <summary>
        /// Gets the total number of pixels completed for all regions.
        /// </summary>
        public long CompletedPixels
        {
            get
            {
                return this.completedPixels;
            }

            // Written by the filter as it works and read by the progress timer on another thread.
            set
            {
                this.completedPixels = value;
            }
        }

        /// <summary>
        /// Each process handles a set of regions.
        /// </summary>
        public int[] PartTop
        {
            get
            {
                return this.top;
            }
        }

        /// <summary>
        /// Each process handles a set of regions.
        /// </summary>
        public int[] PartBottom
        {
            get
            {
                return this.bottom;
            }
        }

        /// <summary>
        /// Gets/Sets the unique identifier for this thread part.
        /// </summary>
        public int ID
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
            }
        }
    }
    #endregion
}
