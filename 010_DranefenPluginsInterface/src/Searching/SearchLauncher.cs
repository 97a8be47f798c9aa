/*
 * Runs a multi-threaded file search. A list of ExaminedFile objects is built from paths and
 * wildcard patterns, and BeginSearch splits it into contiguous index ranges, one per worker
 * thread. Each worker passes its files through the priority-sorted provider plugins in turn.
 * Matches and per-file failures go into shared lists and are announced through events raised on
 * the worker threads, while a shared counter drives FileAnalyzed progress. Loading, clearing,
 * changing the thread count and starting a search each go through CancelSearch first, which stops
 * and joins the previous workers under lock(this).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranefen.General;
using System.Threading;
using System.IO;

namespace Dranefen.PluginsInterface.Searching
{
    public sealed class SearchLauncher
    {
        /// <summary>
        /// Files to examine, null until a LoadFiles call and again after ClearAll. Workers index
        /// into it by position, so it must not change while a search runs.
        /// </summary>
        private List<ExaminedFile> files;
        /// <summary>
        /// Shared output lists filled by the worker threads. Both are cleared in place and never
        /// replaced, so references handed out by MatchedFiles and FailedFiles stay valid across
        /// searches.
        /// </summary>
        private List<ExaminedFile> matchedFiles = new List<ExaminedFile>();
        private List<FailedToAnalyzeItem> failedFiles = new List<FailedToAnalyzeItem>();
        /// <summary>
        /// Number of worker threads BeginSearch creates; the TotalThreads setter keeps it between 1
        /// and 32.
        /// </summary>
        private int threadCount = 1;

        /// <summary>
        /// Delegate fields behind the public events below. Each event updates its field with a
        /// compare-and-swap loop, and the matching On method invokes it.
        /// </summary>
        private EventHandler<SearchProgressEventArgs> fileAnalyzed;
        private EventHandler searchStarted;
        private EventHandler searchCompleted;
        private EventHandler searchCancelled;
        private EventHandler<FailedSearchEventArgs> searchFailed;

        private EventHandler<SearchResultEventArgs> foundMatch;
        private EventHandler<FailedFileSearchEventArgs> failedToAnalyze;

        /// <summary>
        /// Count of files finished across all workers. BeginSearch resets it to 0, and it is
        /// reported with FileAnalyzed after each file.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Providers and parameters of the current search, read by every worker for each file.
        /// </summary>
        private List<ProviderInstance> currentProviderInstances = null;
        private SearchParameters currentSearchParameters = null;
        /// <summary>
        /// Set only while CancelSearch stops and joins the workers. Worker loops test it to quit
        /// early and to skip progress and completion reporting.
        /// </summary>
        private bool cancelThis = false;
        /// <summary>
        /// True from SearchStarted until completion, cancellation or the first worker failure.
        /// Workers also stop their loops when it turns false.
        /// </summary>
        private bool isRunning = false;
        /// <summary>
        /// One entry per worker of the latest search. It stays in place after the search completes
        /// and is set to null only by CancelSearch.
        /// </summary>
        private MultipleThreadVariables[] threads = null;

        /// <summary>
        /// Serializes the end-of-search decisions made on worker threads: the completion check and
        /// the single SearchFailed report.
        /// </summary>
        private object endOperationLockObject = new object();

        /// <summary>
        /// Some constructors
        /// </summary>
        public SearchLauncher() { }
        /// <summary>
        /// Each convenience constructor just loads files through the matching LoadFiles overload,
        /// so a launcher built this way is ready for BeginSearch.
        /// </summary>
        public SearchLauncher(string[] paths, string[] patterns, bool includeSubFolders)
        {
            LoadFiles(paths, patterns, includeSubFolders);
        }
        public SearchLauncher(string path, string[] patterns, bool includeSubFolders)
        {
            LoadFiles(path, patterns, includeSubFolders);
        }
        public SearchLauncher(string path, string patterns, bool includeSubFolders)
        {
            LoadFiles(path, patterns, includeSubFolders);
        }

        #region Events

        /// <summary>
        /// Add and remove use the same retry loop: take a snapshot of the delegate and build the
        /// combined or reduced delegate. The result is stored only if the field still holds the
        /// snapshot; otherwise the loop retries, so concurrent subscriptions are not lost. Raised
        /// from worker threads after each file unless the search is being cancelled.
        /// </summary>
        public event EventHandler<SearchProgressEventArgs> FileAnalyzed
        {
            add
            {
                EventHandler<SearchProgressEventArgs> zzOriginal;
                EventHandler<SearchProgressEventArgs> zzWrapper;

                do
                {
                    zzOriginal = fileAnalyzed;
                    zzWrapper = (EventHandler<SearchProgressEventArgs>)Delegate.Combine(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler<SearchProgressEventArgs>>(
                    ref fileAnalyzed,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
            remove
            {
                EventHandler<SearchProgressEventArgs> zzOriginal;
                EventHandler<SearchProgressEventArgs> zzWrapper;

                do
                {
                    zzOriginal = fileAnalyzed;
                    zzWrapper = (EventHandler<SearchProgressEventArgs>)Delegate.Remove(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler<SearchProgressEventArgs>>(
                    ref fileAnalyzed,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
        }
        /// <summary>
        /// Raised on the thread that calls BeginSearch, inside its lock, before any worker starts.
        /// </summary>
        public event EventHandler SearchStarted
        {
            add
            {
                EventHandler zzOriginal;
                EventHandler zzWrapper;

                do
                {
                    zzOriginal = searchStarted;
                    zzWrapper = (EventHandler)Delegate.Combine(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler>(
                    ref searchStarted,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
            remove
            {
                EventHandler zzOriginal;
                EventHandler zzWrapper;

                do
                {
                    zzOriginal = searchStarted;
                    zzWrapper = (EventHandler)Delegate.Remove(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler>(
                    ref searchStarted,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
        }
        /// <summary>
        /// Raised on a worker thread by a worker that finds every range marked finished.
        /// </summary>
        public event EventHandler SearchCompleted
        {
            add
            {
                EventHandler zzOriginal;
                EventHandler zzWrapper;

                do
                {
                    zzOriginal = searchCompleted;
                    zzWrapper = (EventHandler)Delegate.Combine(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler>(
                    ref searchCompleted,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
            remove
            {
                EventHandler zzOriginal;
                EventHandler zzWrapper;

                do
                {
                    zzOriginal = searchCompleted;
                    zzWrapper = (EventHandler)Delegate.Remove(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler>(
                    ref searchCompleted,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
        }
        /// <summary>
        /// Raised by CancelSearch on the caller's thread whenever a worker set exists. That
        /// includes implicit cancels from BeginSearch, LoadFiles, ClearAll or TotalThreads, even
        /// when the earlier search had already completed.
        /// </summary>
        public event EventHandler SearchCancelled
        {
            add
            {
                EventHandler zzOriginal;
                EventHandler zzWrapper;

                do
                {
                    zzOriginal = searchCancelled;
                    zzWrapper = (EventHandler)Delegate.Combine(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler>(
                    ref searchCancelled,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
            remove
            {
                EventHandler zzOriginal;
                EventHandler zzWrapper;

                do
                {
                    zzOriginal = searchCancelled;
                    zzWrapper = (EventHandler)Delegate.Remove(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler>(
                    ref searchCancelled,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
        }
        /// <summary>
        /// Raised at most once per search, after isRunning is cleared, on the worker whose loop
        /// throws something other than ThreadAbortException.
        /// </summary>
        public event EventHandler<FailedSearchEventArgs> SearchFailed
        {
            add
            {
                EventHandler<FailedSearchEventArgs> zzOriginal;
                EventHandler<FailedSearchEventArgs> zzWrapper;

                do
                {
                    zzOriginal = searchFailed;
                    zzWrapper = (EventHandler<FailedSearchEventArgs>)Delegate.Combine(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler<FailedSearchEventArgs>>(
                    ref searchFailed,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
            remove
            {
                EventHandler<FailedSearchEventArgs> zzOriginal;
                EventHandler<FailedSearchEventArgs> zzWrapper;

                do
                {
                    zzOriginal = searchFailed;
                    zzWrapper = (EventHandler<FailedSearchEventArgs>)Delegate.Remove(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler<FailedSearchEventArgs>>(
                    ref searchFailed,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
        }
        /// <summary>
        /// Raised on a worker thread for each file whose provider chain ends in a match, after the
        /// file is added to MatchedFiles.
        /// </summary>
        public event EventHandler<SearchResultEventArgs> FoundMatch
        {
            add
            {
                EventHandler<SearchResultEventArgs> zzOriginal;
                EventHandler<SearchResultEventArgs> zzWrapper;

                do
                {
                    zzOriginal = foundMatch;
                    zzWrapper = (EventHandler<SearchResultEventArgs>)Delegate.Combine(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler<SearchResultEventArgs>>(
                    ref foundMatch,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
            remove
            {
                EventHandler<SearchResultEventArgs> zzOriginal;
                EventHandler<SearchResultEventArgs> zzWrapper;

                do
                {
                    zzOriginal = foundMatch;
                    zzWrapper = (EventHandler<SearchResultEventArgs>)Delegate.Remove(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler<SearchResultEventArgs>>(
                    ref foundMatch,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
        }
        /// <summary>
        /// Raised on a worker thread when a provider throws while analyzing a file, after the
        /// failure is recorded in FailedFiles; the worker then moves on to its next file.
        /// </summary>
        public event EventHandler<FailedFileSearchEventArgs> FailedToAnalyze
        {
            add
            {
                EventHandler<FailedFileSearchEventArgs> zzOriginal;
                EventHandler<FailedFileSearchEventArgs> zzWrapper;

                do
                {
                    zzOriginal = failedToAnalyze;
                    zzWrapper = (EventHandler<FailedFileSearchEventArgs>)Delegate.Combine(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler<FailedFileSearchEventArgs>>(
                    ref failedToAnalyze,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
            remove
            {
                EventHandler<FailedFileSearchEventArgs> zzOriginal;
                EventHandler<FailedFileSearchEventArgs> zzWrapper;

                do
                {
                    zzOriginal = failedToAnalyze;
                    zzWrapper = (EventHandler<FailedFileSearchEventArgs>)Delegate.Remove(zzOriginal, value);
                } while (Interlocked.CompareExchange<EventHandler<FailedFileSearchEventArgs>>(
                    ref failedToAnalyze,
                    zzWrapper,
                    zzOriginal) != zzOriginal);
            }
        }

        /// <summary>
        /// The On methods invoke a delegate only when something is subscribed. Handlers run
        /// synchronously on the raising thread, so a slow handler delays that worker.
        /// </summary>
        void OnFileAnalyzed(object sender, SearchProgressEventArgs e)
        {
            if (fileAnalyzed != null) fileAnalyzed(sender, e);
        }
        void OnSearchStarted(object sender, EventArgs e)
        {
            if (searchStarted != null) searchStarted(sender, e);
        }
        void OnSearchCompleted(object sender, EventArgs e)
        {
            if (searchCompleted != null) searchCompleted(sender, e);
        }
        void OnSearchCancelled(object sender, EventArgs e)
        {
            if (searchCancelled != null) searchCancelled(sender, e);
        }
        void OnSearchFailed(object sender, FailedSearchEventArgs e)
        {
            if (searchFailed != null) searchFailed(sender, e);
        }
        void OnFoundMatch(object sender, SearchResultEventArgs e)
        {
            if (foundMatch != null) foundMatch(sender, e);
        }
        void OnFailedToAnalyze(object sender, FailedFileSearchEventArgs e)
        {
            if (failedToAnalyze != null) failedToAnalyze(sender, e);
        }

        #endregion

        #region FileManipulation

        /// <summary>
        /// LoadFiles
        /// </summary>
        public void LoadFiles(string path, string patterns, bool includeSubFolders)
        {
            // Patterns come as one string separated by '|', with empty pieces dropped:
            // "*.cs|*.txt||" becomes two patterns. The string must not be null, since Split is
            // called on it.
            LoadFiles(path, patterns.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries), includeSubFolders);
        }
        /// <summary>
        /// LoadFiles
        /// </summary>
        public void LoadFiles(string path, string[] patterns, bool includeSubFolders)
        {
            //load actual files into this class
            ClearAll();

            // ClearAll above has already cancelled any running search and emptied the result lists
            // before the new names are listed.
            List<string> exScrFiles = new List<string>();
            // includeSubFolders chooses between searching every directory below path and searching
            // only the top one.
            exScrFiles = Files.ListFilesRaw(path, patterns, includeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);

            files = new List<ExaminedFile>();
            foreach (string fileName in exScrFiles)
            {
                files.Add(new ExaminedFile(fileName));
            }
        }
        /// <summary>
        /// LoadFiles
        /// </summary>
        public void LoadFiles(string[] paths, string[] patterns, bool includeSubFolders)
        {
            // Runs before the old list is dropped, so no worker still reads files while it is
            // replaced.
            CancelSearch(true);
            ClearAll();

            //load actual files into this class
            List<string> tempFiles = new List<string>();
            files = new List<ExaminedFile>();
            // Results from every non-empty path are appended in order. No step here removes
            // duplicates, so overlapping paths yield repeated entries.
            foreach (string path in paths)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    tempFiles = Files.ListFilesRaw(path, patterns, includeSubFolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                    foreach (string fileName in tempFiles)
                    {
                        files.Add(new ExaminedFile(fileName));
                    }
                }
            }
        }
        /// <summary>
        /// LoadFiles
        /// </summary>
        public void LoadFiles(List<string> files)
        {
            // Taking lock(this) makes the cancel, clear and refill one step relative to
            // BeginSearch and the other locked methods.
            lock (this)
            {
                CancelSearch(true);
                ClearAll();

                //load actual files into this class
                this.files = new List<ExaminedFile>();
                // Here files is the parameter; the field is reached as this.files.
                foreach (var fileName in files)
                {
                    this.files.Add(new ExaminedFile(fileName));
                }
            }
        }

        #endregion

        #region SearchFiles

        /// <summary>
        /// Wraps one provider in a new list and calls the list overload. lock(this) is reentrant,
        /// so the nested lock in that overload does not block.
        /// </summary>
        public void BeginSearch(ProviderInstance providerInstance, SearchParameters searchParams)
        {
            lock (this)
            {
                currentProviderInstances = new List<ProviderInstance>();
                currentProviderInstances.Add(providerInstance);
                BeginSearch(currentProviderInstances, searchParams);
            }
        }
        /// <summary>
        /// BeginSearch
        /// </summary>
        public void BeginSearch(List<ProviderInstance> providerInstances, SearchParameters searchParams)
        {
            // The whole start-up runs under lock(this): the previous search is cancelled and
            // joined and the results are cleared before any new worker is created.
            lock (this)
            {
                CancelSearch(true);
                ClearSearchResults(); //just to clear foundfiles

                // With nothing loaded, the method returns after clearing results, without raising
                // SearchStarted or setting isRunning.
                if (this.files == null || this.files.Count == 0)
                    return;
                // Sorts the caller's list in place with PriorityComparer. Workers try providers in
                // this order, which matters because the chain can stop early.
                providerInstances.Sort(new PriorityComparer());

                // isRunning must be true before the workers start, since each worker loop checks
                // it on every file.
                isRunning = true;
                OnSearchStarted(this, EventArgs.Empty);

                // Reset so FileAnalyzed counts from 1 for this search.
                currentIndex = 0;

                threads = new MultipleThreadVariables[threadCount];
                this.currentProviderInstances = providerInstances;
                this.currentSearchParameters = searchParams;

                // Files are split into contiguous ranges of files.Count / threadCount, and the
                // last worker also takes the remainder. For example, 10 files on 3 threads give
                // [0,3), [3,6) and [6,10). With fewer files than threads, workload is 0, so all
                // but the last worker get empty ranges and the last one does everything.
                int workload = files.Count / threadCount;
                for (int i = 0; i < threadCount; i++)
                {
                    // Each worker receives its own MultipleThreadVariables as the start argument,
                    // which gives it its range and its finished flag.
                    var th = new MultipleThreadVariables(new Thread(new ParameterizedThreadStart((e) =>
                    {
                        try
                        {
                            MultipleThreadVariables thisThread = e as MultipleThreadVariables;
                            // Further files are skipped once cancellation starts or another worker
                            // has failed the search.
                            for (int j = thisThread.FirstIndex; j < thisThread.LastIndex && !cancelThis && isRunning; j++)
                            {
                                ExaminedFile currentFile = files[j];
                                // k is declared outside the try so the catch can name the
                                // provider. The loop increments k only after AnalyzeFile returns,
                                // so a throw leaves k at the provider that threw.
                                int k = -1;
                                try
                                {
                                    bool state = true;
                                    bool stop = false;
                                    k = 0;
                                    // Providers run in priority order until one result settles the
                                    // outcome.
                                    for (; k < currentProviderInstances.Count && !stop && !cancelThis && isRunning; k++)
                                    {
                                        bool subState = currentProviderInstances[k].Plugin.AnalyzeFile(currentFile, currentSearchParameters, currentProviderInstances[k].Parameters);
                                        // XOR stops the chain once a result settles the answer.
                                        // With MatchAll true, the first false stops it; with
                                        // MatchAll false, the first true stops it. Example: under
                                        // MatchAll, providers returning true then false stop at
                                        // the second with state false. Under match-any, false then
                                        // true stop at the second with state true.
                                        stop = currentSearchParameters.MatchAll ^ subState;
                                        state = subState;
                                    }

                                    // state holds the last provider's result, which is the
                                    // deciding one. With no providers the loop never runs and
                                    // state stays true, so every file counts as a match.
                                    if (state)
                                    {
                                        // matchedFiles and failedFiles are plain lists that
                                        // several workers add to, so each call locks the list.
                                        lock (this.matchedFiles)
                                            this.matchedFiles.Add(currentFile);
                                        OnFoundMatch(this, new SearchResultEventArgs(currentFile));
                                    }
                                }
                                catch (ThreadAbortException) { }
                                catch (Exception e1)
                                {
                                    // A provider failure is recorded per file and does not end the
                                    // search; the worker continues with its next file.
                                    var failedRecord = new FailedToAnalyzeItem(currentFile, currentProviderInstances[k].Plugin, e1);
                                    lock (failedFiles)
                                        failedFiles.Add(failedRecord);
                                    OnFailedToAnalyze(this, new FailedFileSearchEventArgs(currentProviderInstances[k].Plugin, currentFile, e1));
                                }
                                finally
                                {
                                    // Progress is reported only when not cancelling. currentIndex
                                    // is shared by all workers, so FileAnalyzed reports the total
                                    // number of files done, not this worker's position.
                                    if (!cancelThis)
                                    {
                                        currentIndex++;
                                        OnFileAnalyzed(this, new SearchProgressEventArgs(currentFile, currentIndex, files.Count));
                                    }

                                    // The file is disposed after its pass, whether it matched,
                                    // failed or was interrupted.
                                    currentFile.Dispose();
                                }
                            }
                            // A cancelled worker neither marks itself finished nor checks for
                            // completion, so SearchCompleted is not raised during cancellation.
                            if (!cancelThis)
                            {
                                thisThread.Finished();
                                EndSearchThreadQuit();
                            }
                        }
                        catch (ThreadAbortException) { }
                        catch (Exception e1)
                        {
                            // Only the first worker to fail reports SearchFailed. Clearing
                            // isRunning under the end lock stops the other workers' loops and
                            // blocks later reports.
                            lock (endOperationLockObject)
                            {
                                if (isRunning)
                                {
                                    isRunning = false;
                                    OnSearchFailed(this, new FailedSearchEventArgs(e1));
                                }
                            }
                        }
                    })), i * workload, i == threadCount - 1 ? files.Count : ((i + 1) * workload));
                    threads[i] = th;
                    th.Thread.Start(th);
                }
            }
        }
        /// <summary>
        /// CancelSearch
        /// </summary>
        public void CancelSearch()
        {
            // The parameterless cancel is the aggressive form: it aborts the workers rather than
            // waiting for them to notice cancelThis.
            CancelSearch(true);
        }
        /// <summary>
        /// CancelSearch
        /// </summary>
        /// <param name="aggresive">true - terminate immediately.</param>
        public void CancelSearch(bool aggresive)
        {
            // Under lock(this), the workers are told to stop through cancelThis, aborted when
            // aggresive is true, and joined one by one, so on return no worker of the old search
            // is running. With no workers, nothing happens and no event is raised.
            lock (this)
            {
                if (threads != null)
                {
                    cancelThis = true;
                    foreach (var th in threads)
                    {
                        if (aggresive)
                        {
                            th.Thread.Abort();
                        }
                        // Without an abort, Join waits for each worker to see cancelThis at its
                        // next loop check, which can take as long as the provider call in
                        // progress.
                        th.Thread.Join();
                    }

                    // cancelThis is cleared only after every join, so the next search starts with
                    // it false.
                    cancelThis = false;
                    OnSearchCancelled(this, EventArgs.Empty);
                    isRunning = false;
                }
                // Dropping threads turns later cancels into no-ops until BeginSearch creates new
                // workers.
                threads = null;
            }
        }

        #endregion

        #region Clears

        /// <summary>
        /// ClearAll
        /// </summary>
        public void ClearAll()
        {
            // Cancels first, so no worker is reading files when the list is cleared and set to
            // null; the result lists are emptied in place.
            lock (this)
            {
                CancelSearch(true);
                if (files != null)
                {
                    files.Clear();
                    files = null;
                }
                failedFiles.Clear();
                this.matchedFiles.Clear();
            }
        }
        /// <summary>
        /// ClearSearchResults
        /// </summary>
        public void ClearSearchResults()
        {
            // Same as ClearAll except that the loaded file list is kept.
            lock (this)
            {
                CancelSearch(true);
                failedFiles.Clear();
                this.matchedFiles.Clear();
            }
        }

        #endregion

        #region EndLogic

        /// <summary>
        /// Called by each worker that ends its range without cancellation. The scan stops at the
        /// first unfinished entry, so SearchCompleted is raised and isRunning cleared only by a
        /// call made after every worker has set its flag.
        /// </summary>
        private void EndSearchThreadQuit()
        {
            // Not lock(this): CancelSearch holds that lock while it joins the workers.
            lock (endOperationLockObject)
            {
                bool state = true;
                if (threads != null)
                {
                    for (int i = 0; i < threads.Length && state; i++)
                        state = threads[i].IsFinished;
                    if (state)
                    {
                        OnSearchCompleted(this, EventArgs.Empty);
                        isRunning = false;
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// SourceFiles
        /// </summary>
        public List<ExaminedFile> SourceFiles
        {
            // Null before loading and after ClearAll.
            get { return files; }
        }
        /// <summary>
        /// MatchedFiles
        /// </summary>
        public List<ExaminedFile> MatchedFiles
        {
            // Returns the live list that workers add to during a search while locking the list
            // itself; the next search or clear empties it in place.
            get { return this.matchedFiles; }
        }
        /// <summary>
        /// FailedFiles
        /// </summary>
        public List<FailedToAnalyzeItem> FailedFiles
        {
            // Live list of per-file provider failures, with the same locking and clearing as
            // MatchedFiles.
            get { return this.failedFiles; }
        }
        /// <summary>
        /// TotalThreads
        /// </summary>
        public int TotalThreads
        {
            get { return threadCount; }
            set
            {
                // Any running search is cancelled before the count changes, and the value is
                // clamped to 1 through 32: 0 becomes 1 and 50 becomes 32.
                CancelSearch(true);
                threadCount = Math.Min(Math.Max(value, 1), 32);
            }
        }
        /// <summary>
        /// Loaded
        /// </summary>
        public bool Loaded
        {
            // True only when a list is loaded and holds at least one file, the same condition
            // BeginSearch needs in order to start.
            get { return files != null && this.files.Count > 0; }
        }
        /// <summary>
        /// Running
        /// </summary>
        public bool Running
        {
            // Read without the lock; reflects isRunning, which workers clear on completion or
            // failure.
            get { return isRunning; }
        }

        #endregion

        #region Multi-thread (worker threads)

        /// <summary>
        /// MultipleThreadVariables
        /// </summary>
        sealed class MultipleThreadVariables
        {
            /// <summary>
            /// Per-worker record: the thread, its half-open file range [firstIndex, lastIndex), and
            /// a flag the worker sets after finishing its range without cancellation. The record is
            /// the worker's start argument, and EndSearchThreadQuit reads the flags.
            /// </summary>
            private Thread th;
            private bool finished = false;
            private int firstIndex, lastIndex;
            public MultipleThreadVariables(Thread th, int firstIndex, int lastIndex)
            {
                this.th = th;
                this.firstIndex = firstIndex;
                this.lastIndex = lastIndex;
            }

            /// <summary>
            /// LastIndex
            /// </summary>
            public int LastIndex
            {
                get { return this.lastIndex; }
            }
            /// <summary>
            /// FirstIndex
            /// </summary>
            public int FirstIndex
            {
                get { return this.firstIndex; }
            }
            /// <summary>
            /// IsFinished
            /// </summary>
            public bool IsFinished
            {
                get { return this.finished; }
            }
            /// <summary>
            /// Thread
            /// </summary>
            public Thread Thread
            {
                get { return this.th; }
            }
            /// <summary>
            /// Finished
            /// </summary>
            public void Finished()
            {
                // Set once by the worker itself and never reset, since each search creates new
                // records.
                this.finished = true;
            }
        }

        #endregion
    }
}
