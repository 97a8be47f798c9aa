/*
 * Renders pages of layers into bitmaps through a plugin, drawing each page's layers in parallel
 * and merging them onto the page canvas in layer order. ProcessAll queues one job per page on a
 * single-thread queue, while ProcessPage sets up one page on the caller's thread.
 * ProcessPageInternal creates the canvas and queues one job per layer; each job takes a cached
 * surface or draws the layer, then hands it to DrawItemsCache, which merges finished layers
 * strictly by index. After a page's last layer is merged, DrawItemsDone stores its bitmap and
 * raises ProcessFinished once the run's page count is reached. The layer queue, sorted list and
 * merge index are shared fields reset per page, so pages must not overlap.
 */
namespace Dranefen.PluginServices.AutoDesigner {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading;
    using Dranefen.General.Threading;
    using Dranefen.Imaging;
    using Dranefen.PluginsInterface;
    using Dranefen.PluginsInterface.AutoDesigner;

    /// <summary>
    /// Callers get results and progress only through the events. The Process methods return once
    /// work is queued; only a page without layers finishes before they return.
    /// </summary>
    public sealed class AutoDesignerProcessor {
        /// <summary>
        /// Read only when a page's layer queue is created, so a change takes effect from the next
        /// page.
        /// </summary>
        private volatile int totalThreads = 1;
        private ThreadPriority processPriority = ThreadPriority.Normal;
        private object stateLock = new object();
        private object threadsSyncObject = new object();
        private object eventLock = new object();
        /// <summary>
        /// Number of the next layer to merge; every layer numbered below it is already on the
        /// canvas.
        /// </summary>
        private volatile int lastDrawnIndex = 0;
        /// <summary>
        /// Counts pages completed in the current run, not threads; DrawItemsDone compares it with
        /// PagesCount.
        /// </summary>
        private volatile int finishedThreads = 0;
        /// <summary>
        /// Layers that have finished drawing but are still waiting to be merged, keyed by layer
        /// number so enumeration runs in ascending order.
        /// </summary>
        private SortedList<int, Worker> sortedList;
        /// <summary>
        /// A value of -1 offers every drawn layer to the cache; any other value offers only layers
        /// that took longer than this many milliseconds.
        /// </summary>
        private int cachingThresholdInMilliseconds = 250;
        private ThreadQueueManager queue;
        private ThreadQueueManager pagesQueue;
        private volatile ProcessStates state = ProcessStates.Idle;
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check. Most
        /// events fire on queue threads rather than on the caller's thread.
        /// </summary>
        public event EventHandler ProcessStarted = delegate { };
        public event EventHandler<AutoDesignerProcessFailedEventArgs> ProcessFailed = delegate { };
        public event EventHandler ProcessAborted = delegate { };
        public event EventHandler<AutoDesignerProcessEventArgs> ProcessFinished = delegate { };
        public event EventHandler<CachedLayerEventArgs> RequestLayerFromCache = delegate { };
        public event EventHandler<SaveLayerCacheEventArgs> TrySavingLayerToCache = delegate { };
        public event EventHandler<LayerProcessEventArgs> LayerProcessStarted = delegate { };
        public event EventHandler<LayerProcessFailedEventArgs> LayerProcessFailed = delegate { };
        public event EventHandler<LayerProcessEventArgs> LayerProcessAborted = delegate { };
        public event EventHandler<LayerProcessEventArgs> LayerProcessFinished = delegate { };
        public int TotalThreads {
            get {
                return totalThreads;
            }
            set {
                // Clamped to the range 1 to 32, so 0 becomes 1 and 50 becomes 32.
                totalThreads = Math.Max(Math.Min(value, 32), 1);
            }
        }
        public ThreadPriority ProcessPriority {
            get {
                return processPriority;
            }
            set {
                processPriority = value;
            }
        }
        public ProcessStates State {
            get {
                return state;
            }
        }
        public int CachingThreshold {
            get {
                return cachingThresholdInMilliseconds;
            }
            set {
                cachingThresholdInMilliseconds = value;
            }
        }
        public void ProcessAll(AutoDesignerPluginBase plugin, PagesContainer pages, PluginParameters parameters) {
            this.ProcessAll(plugin, pages, parameters, 1);
        }
        /// <summary>
        /// A run that is already going is aborted first. Calling Abort while holding stateLock
        /// works because AbortProcess takes the same lock again, and a Monitor lock can be
        /// re-entered by its owner.
        /// </summary>
        public void ProcessAll(AutoDesignerPluginBase plugin, PagesContainer pages, PluginParameters parameters, double scalingFactor) {
            lock (this.stateLock) {
                if (this.state == ProcessStates.Running) {
                    this.Abort();
                }
                this.state = ProcessStates.Running;
                if (plugin == null) {
                    throw new ArgumentNullException("plugin", "Plugin can't be null!");
                }
                if (pages == null) {
                    throw new ArgumentNullException("pages", "Pages can't be null!");
                }
                this.ProcessStarted(this, EventArgs.Empty);
                MasterProcessParameters masterParameters = new MasterProcessParameters();
                masterParameters.Plugin = plugin;
                masterParameters.Parameters = parameters;
                masterParameters.PagesCount = pages.Count;
                // Holds the template surface size scaled by scalingFactor, which sizes every page
                // canvas of the run.
                masterParameters.Process = new ProcessParameters(plugin.TemplateGlobalParameters.SurfaceSize, scalingFactor);
                try {
                    this.finishedThreads = 0;
                    // With one thread the pages run one after another in enumeration order. The
                    // loop below only queues them and returns at once.
                    this.pagesQueue = new ThreadQueueManager(1);
                    foreach (Page page in pages) {
                        this.pagesQueue.EnqueueThread(delegate(QueuedThreadState pageState) {
                            // The indices match the order of the object array built at the end of
                            // the EnqueueThread call.
                            AutoDesignerPluginBase pl = (((object[])pageState.Parameters)[0] as AutoDesignerPluginBase);
                            Page pg = (((object[])pageState.Parameters)[1] as Page);
                            PluginParameters ps = (((object[])pageState.Parameters)[2] as PluginParameters);
                            MasterProcessParameters mps = (((object[])pageState.Parameters)[3] as MasterProcessParameters);
                            try {
                                this.ProcessPageInternal(pl, pg, ps, mps);
                                // The next page starts only once this page's layers are drawn, as
                                // pages share the layer queue, the merge state and mps.
                                ThreadQueueManager layers = this.queue;
                                while (layers != null && layers.IsThreadsRunning) layers.WaitUntilAllThreadsCompleted();
                            }
                            catch (Exception ex) {
                                // A ThreadAbortException comes from the queue being aborted, so it
                                // is not reported again as a failure.
                                if (!(ex is ThreadAbortException)) {
                                    this.AbortInternal(ex, mps);
                                }
                            }

                        }, new object[] { plugin, page, parameters, masterParameters });
                    }
                }
                catch (Exception x) {
                    // Any other error while queueing pages clears the queues without raising
                    // ProcessAborted and then reports the error through ProcessFailed.
                    if (!(x is ThreadAbortException)) {
                        this.AbortProcess(false);
                        this.ProcessFailed(this, new AutoDesignerProcessFailedEventArgs(x));
                    }
                }
            }
        }
        public void ProcessPage(AutoDesignerPluginBase plugin, Page page, PluginParameters parameters) {
            this.ProcessPage(plugin, page, parameters, 1);
        }
        /// <summary>
        /// Renders a single page with the same pipeline, but runs the setup directly on the
        /// caller's thread instead of on a page queue.
        /// </summary>
        public void ProcessPage(AutoDesignerPluginBase plugin, Page page, PluginParameters parameters, double scalingFactor) {
            lock (this.stateLock) {
                if (this.state == ProcessStates.Running) {
                    this.Abort();
                }
                this.state = ProcessStates.Running;
                if (plugin == null) {
                    throw new ArgumentNullException("plugin", "Plugin can't be null!");
                }
                this.ProcessStarted(this, EventArgs.Empty);
                MasterProcessParameters masterParameters = new MasterProcessParameters();
                masterParameters.Plugin = plugin;
                masterParameters.Parameters = parameters;
                // A count of 1 makes DrawItemsDone raise ProcessFinished as soon as this page's
                // bitmap is stored.
                masterParameters.PagesCount = 1;
                masterParameters.Process = new ProcessParameters(plugin.TemplateGlobalParameters.SurfaceSize, scalingFactor);
                try {
                    this.finishedThreads = 0;
                    // Returns once the layer jobs are queued; the drawing itself finishes later on
                    // the queue threads.
                    this.ProcessPageInternal(plugin, page, parameters, masterParameters);
                }
                catch (Exception x) {
                    if (!(x is ThreadAbortException)) {
                        this.AbortProcess(false);
                        this.ProcessFailed(this, new AutoDesignerProcessFailedEventArgs(x));
                    }
                }
            }
        }
        /// <summary>
        /// Tears down both queues and the merge state and returns the processor to Idle. It does
        /// nothing unless a run is Running, so repeated or late calls are harmless and raise no
        /// event.
        /// </summary>
        private void AbortProcess(bool fireEvent) {
            lock (this.stateLock) {
                if (this.state != ProcessStates.Running) {
                    return;
                }
                // The switch to Aborting happens under the lock, so a concurrent call sees a state
                // other than Running and returns early.
                this.state = ProcessStates.Aborting;
            }
            if (this.queue != null) {
                // The layer queue is stopped before the page queue, so no layer job can outlive
                // the page job that waits on it.
                this.queue.Abort(AbortMethods.Normally, true);
                this.queue = null;
            }
            if (this.sortedList != null) {
                this.sortedList.Clear();
                this.sortedList = null;
            }
            if (this.pagesQueue != null) {
                this.pagesQueue.Abort(AbortMethods.Normally, true);
                this.pagesQueue = null;
            }
            // Reset here so that the next run starts merging at layer 0 and counting pages from
            // zero.
            this.lastDrawnIndex = 0;
            this.finishedThreads = 0;
            this.state = ProcessStates.Idle;
            if (fireEvent) {
                this.ProcessAborted(this, EventArgs.Empty);
            }
        }
        public void Abort() {
            this.AbortProcess(true);
        }
        /// <summary>
        /// Called by each layer job once its surface is ready. Under eventLock it merges every
        /// consecutive finished layer starting at lastDrawnIndex, so layers reach the canvas in
        /// number order even though they finish in any order.
        /// </summary>
        private void DrawItemsCache(Worker wrk, MasterProcessParameters mps) {
            lock (this.eventLock) {
                /// Add thread worker to the sorted list.
                /// Used for merging process.
                this.sortedList.Add(wrk.LayerNumber, wrk);
                /// Check in which order can items be drawn.
                if (wrk.LayerNumber <= this.lastDrawnIndex) {
                    // Example with layers 0, 1 and 2: if 2 finishes first it only waits in the
                    // list. When 0 finishes, 0 is drawn, the index becomes 1 and the loop stops at
                    // 2. When 1 finishes, 1 and 2 are drawn and the index reaches 3, the layer
                    // count, so the page is done.
                    List<int> drawnLayers = new List<int>();
                    foreach (KeyValuePair<int, Worker> item in this.sortedList) {
                        Worker worker = item.Value;
                        Layer layer = worker.Layer;
                        Page page = mps.Page;
                        TargetSurface surface = worker.OutputSurface;
                        /// Break if the matching index since we don't want to skip any layer
                        /// in the drawing process.
                        if (item.Value.LayerNumber > this.lastDrawnIndex) {
                            break;
                        }
                        // A null surface means the layer was hidden or its dependencies were not
                        // visible. Nothing is drawn for it, but it still counts as merged so that
                        // later layers are not blocked.
                        if (worker.OutputSurface != null) {
                            /// Draw all the cachable layers.
                            if (layer.BlendingParameters == null) {
                                // Layers without blending parameters are copied pixel for pixel at
                                // their drawing point through the canvas Graphics.
                                mps.MainCanvas.DrawImage(surface.Surface, new Rectangle(surface.DrawingPoint, surface.Surface.Size), new Rectangle(Point.Empty, surface.Surface.Size), GraphicsUnit.Pixel);
                            }
                            else {
                                // Blended layers are written straight into the canvas bitmap. Both
                                // branches therefore end up on the same image.
                                ImageBlender.Blend(surface.Surface, mps.TempSurface, surface.DrawingPoint, null, layer.BlendingParameters);
                            }
                            /// Fire drawn layer event for current layer.
                            this.LayerProcessFinished(this, new LayerProcessEventArgs(page, layer, worker.LayerNumber, worker.OutputSurface));
                            /// Should we cache this layer?
                            SaveLayerCacheEventArgs e = null;
                            // The clock started when the layer job began, so the elapsed time also
                            // includes any wait in the sorted list for earlier layers.
                            TimeSpan timeTaken = new TimeSpan(DateTime.Now.Ticks - worker.ThreadStartingTime.Ticks);
                            // With the default of 250, a layer that took 400 ms is offered to the
                            // cache and one that took 100 ms is not.
                            if (this.cachingThresholdInMilliseconds == -1 || timeTaken.TotalMilliseconds > this.cachingThresholdInMilliseconds) {
                                e = new SaveLayerCacheEventArgs(layer, worker.OutputSurface);
                                this.TrySavingLayerToCache(this, e);
                            }
                            // A freshly drawn surface that nobody saved is disposed here. Cached
                            // surfaces and saved ones stay alive because the cache still holds
                            // them.
                            if (!worker.LayerFromCache) {
                                if (e == null || !e.Saved) {
                                    worker.OutputSurface.Surface.Dispose();
                                    worker.OutputSurface = null;
                                }
                            }
                        }
                        drawnLayers.Add(worker.LayerNumber);
                        this.lastDrawnIndex++;
                    }
                    // Entries are removed after the loop because the list cannot change while it
                    // is being enumerated.
                    foreach (int i in drawnLayers) {
                        this.sortedList.Remove(i);
                    }
                    // The index only reaches the layer count after every layer has been merged, so
                    // DrawItemsDone runs once per page.
                    if (this.lastDrawnIndex == mps.Page.Layers.Count) {
                        this.DrawItemsDone(mps);
                    }
                }
            }
        }
        /// <summary>
        /// Prepares the page canvas in the shared mps and queues one job per layer. Each layer is
        /// numbered by its place in the page's layer enumeration, and that number sets the merge
        /// order.
        /// </summary>
        private void ProcessPageInternal(AutoDesignerPluginBase plugin, Page page, PluginParameters parameters, MasterProcessParameters mps) {
            /// Create new canvas.
            Bitmap canvas = new Bitmap(mps.Process.ScaledSurfaceSize.Width, mps.Process.ScaledSurfaceSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // The Graphics and the bitmap are both kept in mps so that the merge step can draw on
            // them; DrawItemsDone disposes the Graphics.
            Graphics canvasGraphics = Graphics.FromImage(canvas);
            /// Assign local properties.
            mps.MainCanvas = canvasGraphics;
            mps.TempSurface = canvas;
            mps.Page = page;
            // A page with no layers goes straight to DrawItemsDone, so its empty canvas is
            // added to Drawings and counted as finished.
            if (page.Layers != null && page.Layers.Count > 0) {
                // New merge state for this page. The previous page's state is replaced, which is
                // why page jobs wait for the layer queue to drain.
                this.sortedList = new SortedList<int, Worker>();
                this.lastDrawnIndex = 0;
                /// Create queue thread.
                this.queue = new ThreadQueueManager(this.totalThreads);
                /// Reset layers enumeration.
                IEnumerator<KeyValuePair<String, Layer>> layerEnumerator = page.Layers.GetEnumerator();
                layerEnumerator.Reset();
                /// Add all items in a queue list.
                int index = 0;
                // The index increases with every layer, including hidden ones, so layer numbers
                // run from 0 to Count - 1 without gaps.
                while (layerEnumerator.MoveNext()) {
                    Layer currentLayer = layerEnumerator.Current.Value;
                    Worker wrk = new Worker();
                    wrk.Layer = currentLayer;
                    wrk.LayerNumber = index;
                    wrk.MasterParameters = mps;
                    /// Queue layers processing.
                    this.queue.EnqueueThread(delegate(QueuedThreadState state) {
                        // The worker arrives through the queue's state object, so each job works
                        // on its own layer and not on a captured loop variable.
                        Worker proc = ((object[])state.Parameters)[0] as Worker;
                        MasterProcessParameters parameter = proc.MasterParameters;
                        try {
                            Layer lr = proc.Layer;
                            Page pg = parameter.Page;
                            ItemConfiguration con = lr.Configuration;
                            // A linked configuration is swapped for the configuration it points to
                            // before the plugin builds the per-process configuration.
                            ItemConfiguration cnf = con is ConfigurationLink ? (con as ConfigurationLink).Link : con;
                            if (lr.Visible) {
                                // Hidden layers, and layers whose dependencies are not visible,
                                // skip both the cache and drawing, so their OutputSurface stays
                                // null.
                                if (lr.DependsOn == null || lr.DependsOn.DependenciesVisible) {
                                    this.LayerProcessStarted(this, new LayerProcessEventArgs(pg, lr, proc.LayerNumber, proc.OutputSurface));
                                    /// Raise event to get cached layer.
                                    CachedLayerEventArgs e = new CachedLayerEventArgs(lr);
                                    this.RequestLayerFromCache(this, e);
                                    /// Save starting time for the item drawing.
                                    proc.ThreadStartingTime = DateTime.Now;
                                    // A cached result replaces drawing. LayerFromCache tells the
                                    // merge step not to dispose that surface.
                                    if (e.CachedResult != null) {
                                        /// There is a result, set the LayerFromCache flag.
                                        /// So we can determine whether the surface is
                                        /// from the cache or freshly drawn.
                                        proc.OutputSurface = e.CachedResult;
                                        proc.LayerFromCache = true;
                                    }
                                    else {
                                        /// Draw the layer item.
                                        proc.OutputSurface = proc.Layer.Item.Draw(pg, mps.Plugin.GetPerProcessLayerConfiguration(pg, lr, mps.Parameters, cnf, parameter.Process), mps.Plugin.TemplateGlobalParameters, parameter.Process);
                                        proc.LayerFromCache = false;
                                    }
                                }
                            }
                            // This call runs for skipped layers too, because the merge index can
                            // only advance once every layer number has been handed in.
                            this.DrawItemsCache(proc, parameter);
                        }
                        catch (Exception ex) {
                            // On a real failure the layer is reported and then the whole run is
                            // aborted. An abort only reports the layer as aborted.
                            if (!(ex is ThreadAbortException)) {
                                /// Fire exception event.
                                this.LayerProcessFailed(this, new LayerProcessFailedEventArgs(ex, parameter.Page, proc.Layer, proc.LayerNumber, proc.OutputSurface));
                                /// Abort process.
                                this.AbortInternal(ex, parameter);
                            }
                            else {
                                this.LayerProcessAborted(this, new LayerProcessEventArgs(parameter.Page, proc.Layer, proc.LayerNumber, proc.OutputSurface));
                            }
                        }
                        finally {
                            // Once the job ends, whether it drew, was skipped or failed, the
                            // layer's configuration and item are disposed if they implement
                            // IDisposable.
                            if (proc != null && proc.Layer != null) {
                                if (proc.Layer.Configuration != null && proc.Layer.Configuration is IDisposable) {
                                    (proc.Layer.Configuration as IDisposable).Dispose();
                                }
                                if (proc.Layer.Item != null && proc.Layer.Item is IDisposable) {
                                    (proc.Layer.Item as IDisposable).Dispose();
                                }
                            }
                        }
                    }, this.processPriority, new object[] { wrk });
                    ++index;
                }
            }
            else {
                // A page without layers completes at once, on the thread that called this method.
                this.DrawItemsDone(mps);
            }
        }
        /// <summary>
        /// Runs once per page after its last layer is merged. It turns the canvas into the page
        /// result and finishes the run once all pages are counted.
        /// </summary>
        private void DrawItemsDone(MasterProcessParameters mps) {
            lock (this.threadsSyncObject) {
                this.finishedThreads++;
                // Only the Graphics is disposed; the bitmap lives on as the page's entry in
                // Drawings.
                mps.MainCanvas.Dispose();
                TemplateGlobalParameters gp = mps.Plugin.TemplateGlobalParameters;
                // The bitmap's resolution is set to the template's print DPI, so that later
                // scaling or printing uses that DPI.
                mps.TempSurface.SetResolution(gp.PrintSetting.Dpi.HorizontalResolution, gp.PrintSetting.Dpi.VerticalResolution);
                mps.Drawings.Add(mps.Page, mps.TempSurface);
                // For example, with 3 pages the event fires only on the third call, and it passes
                // the drawings of all 3 pages.
                if (this.finishedThreads == mps.PagesCount) {
                    this.ProcessFinished(this, new AutoDesignerProcessEventArgs(mps.Drawings));
                    /// Set state to IDLE.
                    this.state = ProcessStates.Idle;
                }
            }
        }
        /// <summary>
        /// Called from queue threads when a page or layer fails. The abort and ProcessFailed run on
        /// a thread-pool thread, so AbortProcess does not stop the very queue thread that is
        /// calling it.
        /// </summary>
        private void AbortInternal(Exception ex, MasterProcessParameters mps) {
            object[] stateParameters = new object[] { ex, mps };

            WaitCallback cb = delegate(object state) {
                object[] parameters = (object[])state;
                this.AbortProcess(false);
                this.ProcessFailed(this, new AutoDesignerProcessFailedEventArgs(parameters[0] as Exception));
            };
            // The exception and mps go in as the work item's state; only the exception is read
            // back for ProcessFailed.
            ThreadPool.QueueUserWorkItem(cb, stateParameters);
        }
    }
}
