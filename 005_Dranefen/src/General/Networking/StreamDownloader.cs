/*
 * Downloads an HTTP resource asynchronously in 16384-byte chunks and reports start, progress,
 * abort, failure and completion through events. BeginDownload creates or reuses a request and
 * calls BeginGetResponse. OnResponse opens the response stream and starts the first read. Each
 * OnRead reports progress, writes the chunk and chains the next read, until a zero-byte read hands
 * over to OnReadFinish. Each ending path goes through EndOfDownload, which clears IsDownloading
 * and releases a caller blocked in BeginDownload(true). BeginAbort only sets a flag that the read
 * loop checks between chunks.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Dranefen.General.Networking {
     public sealed class StreamDownloader {
      
         private string url = string.Empty;
      
         public event EventHandler DownloadStarted;
        
         public event EventHandler<TransferProgressEventArgs> DownloadProgress;
       
         public event EventHandler DownloadAborted;
       
         public event EventHandler<TransferFailedEventArgs> DownloadFailed;
     
         public event EventHandler DownloadFinished;
      
         /// <summary>
         /// Set only when a download ends by abort, and cleared when the next download starts;
         /// exposed as Aborted.
         /// </summary>
         private bool downloadAborting;
     
         private HttpWebRequest request;
        
         /// <summary>
         /// Created only for a waiting download; EndOfDownload sets it to release the blocked
         /// caller.
         /// </summary>
         private ManualResetEvent downloadCompleted;
      
         private AsyncDownloadState downloadState;
        
         private Stream downloadedStream;
        
         private bool isDownloading;
        
         /// <summary>
         /// Milliseconds, applied only to requests built from the URL; 30 * 1000 is 30 seconds.
         /// </summary>
         private int timeOut = 30 * 1000;
       
         private object tag;
      
         private long currCount;
    
         private long totalCount;
        
         /// <summary>
         /// Start time of the current download, used as the base for the speed computed in OnRead.
         /// </summary>
         private DateTime dt = DateTime.MinValue;

        public StreamDownloader(string url) {
            this.url = url;
        }

        /// <summary>
        /// A supplied request is used as it is, so TimeOut, user agent and keep-alive are not
        /// applied to it.
        /// </summary>
        public StreamDownloader(HttpWebRequest request) {
            this.request = request;
        }

        private void RaiseDownloadStarted(object sender, EventArgs args) {
            if (DownloadStarted != null)
                DownloadStarted(sender, args);
        }

        private void RaiseDownloadProgress(object sender, TransferProgressEventArgs args) {
            if (DownloadProgress != null)
                DownloadProgress(sender, args);
        }
       
        private void RaiseDownloadAborted(object sender, EventArgs args) {
            if (DownloadAborted != null)
                DownloadAborted(sender, args);
        }
        
        private void RaiseDownloadFailed(object sender, TransferFailedEventArgs args) {
            if (DownloadFailed != null)
                DownloadFailed(sender, args);
        }
       
        private void RaiseDownloadFinished(object sender, EventArgs args) {
            if (DownloadFinished != null)
                DownloadFinished(sender, args);
        }
      
        private void OnResponse(IAsyncResult result) {
            AsyncDownloadState state = (AsyncDownloadState)result.AsyncState;

            try {
                state.Response = (HttpWebResponse)state.webRequest.EndGetResponse(result);
                Stream responseStream = state.Response.GetResponseStream();
                state.responseStream = responseStream;
             
                // The chunk is read into state.data, and the work continues in OnRead on a
                // callback thread.
                state.responseStream.BeginRead(state.data, 0, 16384, new AsyncCallback(OnRead), state);
            }
            catch (Exception exc) {
                // Tries lives in the shared state, so failures here and in OnRead add to one
                // count. The handler reruns with the same result for counts 1 to 3, and the fourth
                // failure ends the download as failed.
                state.Tries++;

                if (state.Tries <= 3)
                    OnResponse(result);
                else {
                    state.targetStream = null;
                    state.webRequest.Abort();
                    
                    // The wait handle is set before DownloadFailed is raised, so a caller blocked
                    // in BeginDownloadAndWait can resume before the handlers run.
                    EndOfDownload(false);
                    RaiseDownloadFailed(this, new TransferFailedEventArgs(exc));
                }
            }
        }

        private void OnRead(IAsyncResult result) {
            AsyncDownloadState state = (AsyncDownloadState)result.AsyncState;
            int bytes = 0;

            try {
                int count = state.responseStream.EndRead(result);
                bytes = count;

                if (state.Response != null) {
                    if (state.Response.ContentLength >= 0) {
                        // Progress is reported only when the server sends a Content-Length. The
                        // count comes from the target stream before this chunk is written, so it
                        // trails by one chunk.
                        currCount = state.targetStream.Length;
                        totalCount = state.Response.ContentLength;

                        TimeSpan ts = DateTime.Now - dt;

                        // Average bytes per second since the start: 2,000,000 bytes after 4
                        // seconds gives 500,000; zero elapsed ticks give 0.
                        float speed = ts.Ticks > 0 ? Math.Max((currCount / (ts.Ticks / (float)TimeSpan.TicksPerSecond)), 0) : 0;

                        RaiseDownloadProgress(this, new TransferProgressEventArgs(currCount, totalCount, speed));
                    }
                }

                // A read of zero bytes marks the end of the response stream.
                if (bytes <= 0) {
                    OnReadFinish(state);
                    return;
                }

                // An abort request is noticed only here, after a read completes. That chunk is
                // dropped and the request is aborted.
                if (!state.AbortRequired) {
                    state.targetStream.Write(state.data, 0, bytes);
                    state.responseStream.BeginRead(state.data, 0, 16384, new AsyncCallback(OnRead), state);
                    return;
                }

                state.webRequest.Abort();
                EndOfDownload(true);
                return;
            }
            catch (Exception exc) {
                state.Tries++;

                if (state.Tries <= 3)
                    OnRead(result);
                else {
                    state.targetStream = null;
                    state.webRequest.Abort();
                    
                    EndOfDownload(false);
                    RaiseDownloadFailed(this, new TransferFailedEventArgs(exc));
                }
            }
        }

        private void OnReadFinish(AsyncDownloadState state) {
            if (state.Response != null)
                state.Response.Close();

            // The result stream is stored before EndOfDownload releases a waiting caller, so that
            // caller finds it set.
            downloadedStream = state.targetStream;
            EndOfDownload(false);
            isDownloading = false;

            RaiseDownloadFinished(this, EventArgs.Empty);
        }

        private void EndOfDownload(bool aborted) {
            isDownloading = false;
            if (downloadCompleted != null)
                downloadCompleted.Set();

            if (aborted) {
                downloadAborting = true;
                // An aborted download leaves no result stream.
                downloadedStream = null;
                RaiseDownloadAborted(this, EventArgs.Empty);
            }
        }

        private HttpWebRequest GetRequest(string url) {
            HttpWebRequest request = null;

            request = (HttpWebRequest)WebRequest.Create(url);
            request.UserAgent = StringTable.Get(632651419);
            request.Timeout = this.timeOut;
            request.KeepAlive = false;

            return request;
        }

        private AsyncDownloadState GetDownloadState(HttpWebRequest request, HttpWebResponse response) {
            AsyncDownloadState state = new AsyncDownloadState();

            state.webRequest = request;
            state.Response = response;
            state.Tries = 0;

            return state;
        }
       
        public void BeginDownloadAndWait() {
            BeginDownload(true);
        }
        
        public void BeginDownload() {
            BeginDownload(false);
        }
       
        public void BeginDownload(bool wait) {
            // Only one download per instance runs at a time; starting again while one is in
            // progress throws.
            if (isDownloading)
                throw new Exception(StringTable.Get(632651077));

            dt = DateTime.Now;
            downloadAborting = false;

            currCount = 0;
            totalCount = 0;

            // When not waiting, no handle is made and this method returns as soon as the request
            // is started.
            downloadCompleted = wait ? new ManualResetEvent(false) : null;
            isDownloading = true;

            HttpWebRequest request = null;
            HttpWebResponse response = null;

            try {
                // DownloadStarted is raised before the request exists, so it also fires for a URL
                // that then fails to make a request.
                RaiseDownloadStarted(this, EventArgs.Empty);
                // Uses the constructor's request when one was given, otherwise builds one from the
                // URL.
                request = (this.request != null) ? this.request : GetRequest(url);
                downloadState = GetDownloadState(request, response);

                try {
                    request.BeginGetResponse(new AsyncCallback(OnResponse), downloadState);

                    if (wait)
                        downloadCompleted.WaitOne();
                }
                catch (ThreadAbortException) {
                    // A thread abort during the wait discards the result and is rethrown; the
                    // outer handler does not call EndOfDownload for it.
                    downloadedStream = null;
                    throw;
                }
            }
            catch (Exception exc) {
                // A request that can't be made or started (a malformed URL) ends the download
                // here, so the downloader can be used again.
                if (!(exc is ThreadAbortException)) EndOfDownload(false);
                throw;
            }
            finally {
                if(response != null)
                    response.Close();
            }
        }
      
        public void BeginAbort() {
            if (downloadState != null)
                downloadState.AbortRequired = true;
        }
      
        public Stream DownloadedStream {
            get { return downloadedStream; }
        }
      
        public long CurrentByte {
            get { return currCount; }
        }
      
        public long TotalBytes {
            get { return totalCount; }
        }
       
        public object Tag {
            get { return tag; }
            set { tag = value;}
        }
      
        public int TimeOut {
            get { return timeOut; }
            // Negative values are stored as 0.
            set { timeOut = Math.Max(0, value); }
        }

       
        public bool IsDownloading {
            get { return isDownloading; }
        }

        public string DownloadUrl {
            get { return url; }
        }

        public bool Aborted {
            get { return downloadAborting; }
        }
    } 
}
