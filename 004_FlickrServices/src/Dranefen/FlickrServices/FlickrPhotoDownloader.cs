/*
 * Gets one photo's bytes as a rewound memory stream, either from the shared image cache or by
 * downloading them over HTTP, and stores downloaded bytes back in the cache. An instance runs one
 * transfer at a time. DownloadPhoto checks the cache first, then starts an asynchronous request.
 * ResponseCallback and StreamCallback pass a single TransferState along a chain of buffered reads
 * and retry with a fresh request on failure. The transfer ends in DownloadFinishedPhoto or
 * SetFinishedTransfer, which raise the finished event and release a waiting caller. The static
 * DownloadPhotoStream overloads follow the same cache-then-download path synchronously, with no
 * events and no retries.
 */
#region - Using Directives -

using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using Dranefen.General;

#endregion

namespace Dranefen.FlickrServices
{
    public sealed class FlickrPhotoDownloader
    {
        #region - Constants -

        /// <summary>
        /// Chunk size for every read, both the async DataBuffer and the synchronous loop. A
        /// 50,000-byte photo takes four reads: three of 16,384 bytes, then 848.
        /// </summary>
        private const int BUFFER_SIZE = 16384;
        /// <summary>
        /// Tries counts failures, and the transfer gives up once the count exceeds this value.
        /// Failures 1 to 3 each trigger a retry and the fourth ends it, so at most four requests
        /// are made.
        /// </summary>
        private const int MAX_ATTEMPTS = 3;

        #endregion

        #region - Events -

        /// <summary>
        /// Started is raised before the cache check, so it also fires for cached photos. Progress
        /// is raised only for network reads. Finished is raised on success, give-up and abort
        /// alike.
        /// </summary>
        public event FlickrPhotoUploader.TransferStartedHandler DownloadStarted;
        public event FlickrPhotoUploader.TransferProgressHandler DownloadProgress;
        public event FlickrPhotoUploader.TransferFinishedHandler DownloadFinished;

        #endregion

        #region - Private Members -

        /// <summary>
        /// Created only when the caller waits (DownloadPhotoAndWait); SetFinishedTransfer sets it
        /// to release the blocked thread. It is null for BeginPhotoDownload.
        /// </summary>
        private ManualResetEvent allTransfersComplete;

        private FlickrConnector connector;
        private string photoID;
        private string url;

        private Stream photoStream;
        private CachingModes cachingMode;
        private string cacheID;
        /// <summary>
        /// Volatile because the callback thread clears it while DownloadPhoto reads it on the
        /// caller's thread. It stays true from the start of a transfer until SetFinishedTransfer or
        /// a start-up error.
        /// </summary>
        private volatile bool transferringPhoto = false;
        private Bitmap downloadedPhoto = null;
        /// <summary>
        /// Kept so Abort can flag the running transfer. Only network downloads replace it; a cache
        /// hit leaves the previous one in place.
        /// </summary>
        private TransferState transferState;

        #endregion

        #region - Constructors -

        // This object can be either DownloadPhotos or get it from Cache depending on cache settings
        public FlickrPhotoDownloader(FlickrConnector connector, string photoID, string url, CachingModes cachingMode)
        {
            this.connector = connector;
            this.photoID = photoID;
            this.url = url;
            this.cachingMode = cachingMode;
            // Cache lookups and stores use this key together with the URL.
            this.cacheID = EntityKeys.GetCacheKey(EntityTypes.PhotoContent, this.photoID);
        }

        #endregion

      
        #region - Event Invocators -

        private void OnDownloadStarted(object sender, FlickrPhotoEventArgs e)
        {
            if (this.DownloadStarted != null)
                this.DownloadStarted(sender, e);
        }

        private void OnDownloadProgress(object sender, TransferProgressEventArgs e)
        {
            if (this.DownloadProgress != null)
                this.DownloadProgress(sender, e);
        }

        private void OnDownloadFinished(object sender, FlickrPhotoEventArgs e)
        {
            if (this.DownloadFinished != null)
                this.DownloadFinished(sender, e);
        }

        #endregion

        #region - Private Methods -

        /// <summary>
        /// Completion of BeginGetResponse. It opens the response stream and starts the first read,
        /// handing the same state on to StreamCallback. Any exception, whether from getting the
        /// response or from starting the read, counts as one failed try.
        /// </summary>
        private void ResponseCallback(IAsyncResult ar) 
        {
            // Receive the response asynchronously
            TransferState state = (TransferState)ar.AsyncState;
            try 
            {
                state.Response = (HttpWebResponse)state.Request.EndGetResponse(ar);
                // Download Now and cache
                state.ResponseStream = state.Response.GetResponseStream();
                state.ResponseStream.BeginRead(
                                state.DataBuffer, 0, FlickrPhotoDownloader.BUFFER_SIZE, 
                                new AsyncCallback(StreamCallback), state
                                );
            } 
            catch 
            {
                // A retry sends the request again (see Retry).
                state.Tries++;
                // photoStream is not assigned on this path, so it keeps the null from the missed
                // cache lookup and DownloadedPhotoStream reports the failure.
                if (state.Tries > FlickrPhotoDownloader.MAX_ATTEMPTS)
                {
                    state.Photo = null;
                    state.Request.Abort();
                    SetFinishedTransfer();
                    return;                    
                }
                Retry(state);
            }
        }
        
        /// <summary>
        /// Completes one read. A positive count appends the bytes and issues the next read into the
        /// same buffer, so only one read is pending at a time. A zero count means the body has
        /// ended.
        /// </summary>
        private void StreamCallback(IAsyncResult ar) 
        {
            int n = 0;
            TransferState state = (TransferState) ar.AsyncState;
            
            try 
            {
                // Read the data into the buffer
                n = state.ResponseStream.EndRead( ar );

                // Progress is reported before the new bytes are written, so it lags one read
                // behind. For a 20,000-byte body the events show 0, then 16,384, then 20,000 of
                // 20,000 on the final zero-length read. A ContentLength of -1 (unknown) suppresses
                // these events.
                if (state.Response != null)
                {
                    // Raise progress event
                    if (state.Response.ContentLength >= 0)
                        OnDownloadProgress(this, new TransferProgressEventArgs(state.PhotoID, state.Photo.Length, state.Response.ContentLength));
                }

                // Since we are accumulating the data from the internet into a memory system
                // we have to accumulate until n is zero (which means the connection terminated)
                if (n > 0) 
                {
                    // An abort is only noticed after a read completes; it ends the transfer
                    // like a failure, with no stream.
                    if (state.Abort != true)
                    {
                        // We have more data so go get it
                        state.Photo.Write(state.DataBuffer, 0, n);
                        state.ResponseStream.BeginRead(
                            state.DataBuffer, 0, FlickrPhotoDownloader.BUFFER_SIZE, 
                            new AsyncCallback(StreamCallback), state
                            );
                        // Keep accumuating
                        return;
                    }
                    else
                    {
                        // The bytes read so far are left in state.Photo and never reach
                        // photoStream, so after an abort DownloadedPhotoStream stays null.
                        state.Request.Abort();
                        SetFinishedTransfer();
                        return;
                    }
                }
                
                // If we get here, we are done with this photo
                DownloadFinishedPhoto(state);

            }
            catch 
            {
                // A failed read restarts the download from the first byte rather than resuming,
                // because Retry replaces the accumulated stream.
                state.Tries++;
                if (state.Tries > FlickrPhotoDownloader.MAX_ATTEMPTS)
                {
                    state.Photo = null;
                    state.Request.Abort();
                    SetFinishedTransfer();
                    return;                    
                }
                Retry(state);
            }
        }
        
        /// <summary>
        /// Starts the transfer again with a new request, dropping what the failed one received.
        /// </summary>
        private void Retry(TransferState state)
        {
            // Tries is not reset, so failures from all attempts add up toward MAX_ATTEMPTS. An
            // Abort flag set earlier stays on the state and is checked again once the new
            // request's first read completes.
            if (state.Response != null)
                state.Response.Close();
            state.Response = null;
            state.Photo = new MemoryStream();
            state.Request = FlickrPhotoDownloader.GetPhotoFromUrl(this.connector, this.url);
            state.Request.BeginGetResponse(new AsyncCallback(ResponseCallback), state);
        }

        private void DownloadFinishedPhoto(TransferState state)
        {
            // Clean up just in case
            if (state.Response != null) 
                state.Response.Close();
            
            // This is the only place that publishes downloaded bytes, so DownloadedPhotoStream
            // becomes non-null after a network transfer only here.
            this.photoStream = state.Photo;
            if (this.photoStream != null)
            {
                // Rewound so readers start at the first byte, cached or not.
                this.photoStream.Seek(0, SeekOrigin.Begin);
                // The photo URL is passed as the cache item's location, which is the same key
                // GetPhotoFromCache looks up.
                StoreStreamInCache(this.connector, this.photoStream, this.url, this.cacheID, this.cachingMode);
            }
            
            SetFinishedTransfer();
        }
        
        /// <summary>
        /// Copies the whole stream into a new array, so the cache keeps its own bytes, and leaves
        /// the stream rewound for the caller. The stream's length must fit in an int. For the
        /// lifetime, Custom uses the connector's timeout and Infinite uses TimeSpan.MaxValue. Any
        /// other mode's numeric value is read as a tick count, so a value of 10,000,000 would mean
        /// one second.
        /// </summary>
        private static void StoreStreamInCache(FlickrConnector connector, Stream photoStream, string temporaryLocation, string cacheID, CachingModes cachingMode)
        {
            if (connector.CacheImages && cachingMode != CachingModes.None)
            {
                photoStream.Seek(0, SeekOrigin.Begin);
                byte[] buffer = new byte[photoStream.Length];
                photoStream.Read(buffer, 0, (int)photoStream.Length);
                photoStream.Seek(0, SeekOrigin.Begin);
                TimeSpan timeout = ((cachingMode == CachingModes.Custom))? connector.CacheImagesTimeout:
                                ((cachingMode == CachingModes.Infinite))?TimeSpan.MaxValue:
                                TimeSpan.FromTicks((long)cachingMode);
                FlickrConnector.Cache.StoreAsync(new CacheItem(connector.CachingFolder, temporaryLocation, timeout, buffer, CacheItemType.ByteArray), connector.ForceRecaching, cacheID);
            }
        }
        
        /// <summary>
        /// Null when the caller did not ask to wait, so nothing is signalled then.
        /// </summary>
        private void SignalTransfersComplete()
        {
            if (this.allTransfersComplete != null)
                this.allTransfersComplete.Set();
        }

        /// <summary>
        /// The waiting caller is released before transferringPhoto is cleared and before the
        /// Finished event runs. A caller that resumes at once may still see the object as busy for
        /// a moment.
        /// </summary>
        private void SetFinishedTransfer()
        {
            SignalTransfersComplete();
            this.transferringPhoto = false;
            // Raise event that download finished
            OnDownloadFinished(this, new FlickrPhotoEventArgs(this.photoID));
        }

        #endregion

        #region - Public Methods -

        /// <summary>
        /// Blocks until the transfer ends, whether by success, give-up or abort. A null
        /// DownloadedPhotoStream afterwards means no photo was obtained.
        /// </summary>
        public void DownloadPhotoAndWait()
        {
            DownloadPhoto(true);
        }

        /// <summary>
        /// Returns once the request is started. DownloadFinished also fires on failure, so handlers
        /// must check DownloadedPhotoStream for null.
        /// </summary>
        public void BeginPhotoDownload()
        {
            DownloadPhoto(false);
        }

        private void DownloadPhoto(bool wait)
        {
            // Check if the class is free to transfer more photos
            if (this.transferringPhoto)
                throw new Exception("Already transfering a photo with this FlickrPhotoDownloader object.");
            
            // A new event is created on every call, so a signal left over from a previous transfer
            // cannot release this wait.
            this.allTransfersComplete = (wait) ? new ManualResetEvent(false) : null;
            this.transferringPhoto = true;

            HttpWebRequest wr = null;
            HttpWebResponse webResponse = null;
            
            try 
            {
                // Raise event that download started
                OnDownloadStarted(this, new FlickrPhotoEventArgs(this.photoID));

                // On a cache hit, Finished is raised on the caller's thread before this method
                // returns, and nothing is waited on.
                this.photoStream = FlickrPhotoDownloader.GetPhotoFromCache(this.connector, this.url, this.cacheID, this.cachingMode);
                // If we have the photo in the cache simply set the stream and return
                if (this.photoStream != null)
                {
                    SetFinishedTransfer();
                    return;
                }

                wr = FlickrPhotoDownloader.GetPhotoFromUrl(this.connector, this.url);

                // webResponse is still null at this point; ResponseCallback attaches the real
                // response later. Each network transfer gets its own state, so Abort applies only
                // to the current one.
                this.transferState = FlickrPhotoDownloader.CreateTransferState(wr, webResponse, this.photoID);

                try
                {
                    // Only exceptions thrown while starting the request or while waiting are
                    // mapped here. A protocol error with a response carries the HTTP status, a
                    // timeout maps to 301, and anything else maps to 9999. Failures after the
                    // request starts are handled by the callbacks' retry logic instead.
                    wr.BeginGetResponse(new AsyncCallback(ResponseCallback), this.transferState);
                    if (wait)
                        this.allTransfersComplete.WaitOne();
                }
                catch(WebException webexc)
                {
                    if (webexc.Status == WebExceptionStatus.ProtocolError)
                    {
                        HttpWebResponse response = (HttpWebResponse)webexc.Response;
                        if (response != null)
                        {
                            throw new FlickrException((int)response.StatusCode, response.StatusDescription);
                        }
                    }
                    else if (webexc.Status == WebExceptionStatus.Timeout)
                    {
                        throw new FlickrException(301, "Become ill from time to time, please try again.");
                    }
                    // A protocol error that arrives without a response also falls through to this
                    // generic code.
                    throw new FlickrException(9999, "Communication Error:" + webexc.Message + "]");
                }
                catch (ThreadAbortException)
                {
                    this.photoStream = null;
                    throw;
                }
                catch (Exception generalExc)
                {
                    throw new FlickrException(9999, "General exception:" + generalExc.Message + "]");
                }
            }
            catch (Exception exc)
            {
                // A request that can't be made or started (a malformed URL) ends the transfer
                // here, so the object can be used again; after a thread abort the callbacks end it.
                if (!(exc is ThreadAbortException))
                    this.transferringPhoto = false;
                // The rethrow keeps the FlickrException built by the inner handlers.
                throw;
            }
            finally
            {
                if (webResponse != null)
                    webResponse.Close();
            }
        }

        /// <summary>
        /// Only sets a flag, which StreamCallback acts on after the next read completes. A transfer
        /// still waiting for its response is not interrupted, and calling this before any network
        /// download has no effect.
        /// </summary>
        public void Abort()
        {
            if (this.transferState != null)
                this.transferState.Abort = true;
        }

        /// <summary>
        /// Uses the Custom caching mode, so the cache lifetime comes from the connector. The Bitmap
        /// is built on the returned stream.
        /// </summary>
        public static Bitmap DownloadPhoto(FlickrConnector connector, string photoID, string photoUrl)
        {
            return new Bitmap(DownloadPhotoStream(connector, photoID, photoUrl, CachingModes.Custom));
        }

        public static Bitmap DownloadPhoto(FlickrConnector connector, string photoID, string photoUrl, CachingModes cacheMode)
        {
            return new Bitmap(DownloadPhotoStream(connector, photoID, photoUrl, cacheMode));
        }

        public static Stream DownloadPhotoStream(FlickrConnector connector, string photoID, string photoUrl)
        {
            return DownloadPhotoStream(connector, photoID, photoUrl, CachingModes.Custom);
        }

        
        // This method downloads the photo from Flickr and/or Caching
        public static Stream DownloadPhotoStream(FlickrConnector connector, string photoID, string photoUrl, CachingModes cacheMode)
        {
            // Same key scheme as the instance path, so both paths share cache entries.
            string cacheID = EntityKeys.GetCacheKey(EntityTypes.PhotoContent, photoID);
            Stream photoStream = null;

            photoStream = GetPhotoFromCache(connector, photoUrl, cacheID, cacheMode);
            // If we have the photo in the cache simply set the stream and return
            if (photoStream != null)
            {
                return photoStream;
            }

            HttpWebRequest r = GetPhotoFromUrl(connector, photoUrl);
            HttpWebResponse response = null;

            try 
            {
                // Blocks for as long as the request timeout set in GetPhotoFromUrl allows. The
                // loop below reads until Read returns 0.
                response = r.GetResponse() as HttpWebResponse;
                Stream s = response.GetResponseStream();
                byte[] buffer = new byte[FlickrPhotoDownloader.BUFFER_SIZE];
                int count = 0;
                photoStream = new MemoryStream();
                while ( (count = s.Read( buffer, 0, FlickrPhotoDownloader.BUFFER_SIZE )) > 0 ) 
                {
                    photoStream.Write( buffer, 0, count );
                }
                // Rewound so both StoreStreamInCache and the caller read from the first byte.
                photoStream.Seek( 0, SeekOrigin.Begin );
                s.Close();
            }
            catch(WebException webexc)
            {
                // WebExceptions are mapped to the same codes as on the asynchronous path.
                if (webexc.Status == WebExceptionStatus.ProtocolError)
                {
                    HttpWebResponse fResponse = (HttpWebResponse)webexc.Response;
                    if (fResponse != null)
                    {
                        throw new FlickrException((int)fResponse.StatusCode, fResponse.StatusDescription);
                    }
                }
                else if (webexc.Status == WebExceptionStatus.Timeout)
                {
                    throw new FlickrException(301, "Become ill from time to time, please try again.");
                }
                throw new FlickrException(9999, "Communication Error:" + webexc.Message + "]");
            }
            catch (Exception generalExc)
            {
                throw new FlickrException(9999, "General exception:" + generalExc.Message + "]");
            }
            finally
            {
                if (response != null)
                    response.Close();
            }

            if (photoStream != null)
            {
                StoreStreamInCache(connector, photoStream, photoUrl, cacheID, cacheMode);
            }

            return photoStream;
        }

        /// <summary>
        /// Returns null, which sends the caller to the network, when ForceRecaching is on, caching
        /// is disabled, the mode is None or no entry exists. An entry that is not a byte array is
        /// dismissed so the photo is fetched again.
        /// </summary>
        private static Stream GetPhotoFromCache(FlickrConnector connector, string photoUrl, string cacheID, CachingModes cachingMode)
        {
            Stream photoStream = null;
            if (!connector.ForceRecaching && connector.CacheImages && cachingMode != CachingModes.None &&
                FlickrConnector.Cache.IsItemInCache(photoUrl, cacheID))
            {
                CacheItem cache = FlickrConnector.Cache.GetItem(photoUrl);
                if (cache != null && cache.SourceType == CacheItemType.ByteArray)
                {
                    // The stream is created over the cached array and starts at position 0.
                    photoStream = new MemoryStream(cache.Data);
                }
                else
                {
                    FlickrConnector.Cache.DismissItem(cache);
                }
            }
            return photoStream;
        }

        /// <summary>
        /// HttpTimeout is in seconds, so a value of 30 becomes 30,000 ms. KeepAlive is off, so the
        /// connection is closed after each photo, and the default proxy is kept unless the
        /// connector supplies one.
        /// </summary>
        private static HttpWebRequest GetPhotoFromUrl(FlickrConnector connector,string photoUrl)
        {
            HttpWebRequest wr = null;
                wr = (HttpWebRequest)WebRequest.Create(photoUrl);
                wr.UserAgent = connector.UserAgents;
                if (connector.Proxy != null)
                    wr.Proxy = connector.Proxy;
                wr.Timeout = connector.HttpTimeout * 1000;
                wr.KeepAlive = false;

            return wr;
        }

        // Holds the state of one asynchronous transfer
        private static TransferState CreateTransferState(HttpWebRequest wr, HttpWebResponse response, string photoID)
        {
            TransferState state = new TransferState();
            state.PhotoID = photoID;
            state.Path = GuidGenerator.GetString(32);
            state.Request = wr;
            state.Response = response;
            // A new state starts with zero failures, so each DownloadPhoto call gets its full set
            // of tries.
            state.Tries = 0;
            return state;
        }

        #endregion

        #region - Public Properties -

        /// <summary>
        /// Each transfer resets this at the cache check. It is non-null only after a cache hit or a
        /// completed download.
        /// </summary>
        public Stream DownloadedPhotoStream
        {
            get 
                { 
                return this.photoStream; 
            }
        }

        /// <summary>
        /// Built from photoStream on first access and then reused for later reads.
        /// </summary>
        public Bitmap DownloadedPhoto
        {
            get 
                {
                if (this.downloadedPhoto == null)
                    this.downloadedPhoto = new Bitmap(this.photoStream);
                return this.downloadedPhoto;
            }
        }

        #endregion

        #region - Private Classes -

        /// <summary>
        /// Passed as the AsyncState through every callback, one instance per network download and
        /// reused across retries. Retry swaps in a new Request, Response and Photo. DataBuffer is
        /// shared by all reads, which is safe only because one read is pending at a time.
        /// </summary>
        private sealed class TransferState
        {
            /// <summary>
            /// Set by Abort on the caller's thread and read by StreamCallback on the callback
            /// thread.
            /// </summary>
            public bool Abort;

            public string PhotoID;
            public string Path;
		
            public WebRequest Request; 
            public WebResponse Response; 

            public Stream ResponseStream; 
            public MemoryStream Photo = new MemoryStream();
            public byte[] DataBuffer = new byte[FlickrPhotoDownloader.BUFFER_SIZE];
            
            public int Tries;
        }
        #endregion
    }
}
