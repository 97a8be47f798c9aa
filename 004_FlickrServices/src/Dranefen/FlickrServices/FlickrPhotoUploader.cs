/*
 * Uploads a photo, or replaces an existing one, by building a signed multipart/form-data POST body
 * in memory and sending it over HttpWebRequest. CreateUploadCoder writes the form fields and the
 * signature part, MergeAuthWithPhotoStream appends the photo bytes and the closing boundary, and
 * CreateWebRequest picks the upload or replace URL. The static UploadPhoto overloads write the
 * body in one call and return the photo ID or throw. An instance instead writes the body on a
 * worker thread in 16 KB chunks and reports through the four events. The instance's busy flag,
 * optional wait handle, thread reference and returned ID are shared between the caller's thread
 * and that worker.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Dranefen.Global;
using System.Text;
using System.Net;
using System.Collections;
using System.Threading;
using System.IO;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// Flickr API photo uploader.
    /// </summary>
    public sealed class FlickrPhotoUploader
    {
        /// <summary>
        /// Delegate type - update transfer started event.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">Event arguments.</param>
        public delegate void TransferStartedHandler(object sender, FlickrPhotoEventArgs e);
        /// <summary>
        /// Delegate type - update transfer progress event.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">Event arguments.</param>
        public delegate void TransferProgressHandler(object sender, TransferProgressEventArgs e);
        /// <summary>
        /// Delegate type - update transfer finished event.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">Event arguments.</param>
        public delegate void TransferFinishedHandler(object sender, FlickrPhotoEventArgs e);
        /// <summary>
        /// Upload startted event.
        /// </summary>
        public event TransferStartedHandler UploadStarted;
        /// <summary>
        /// Upload progress event.
        /// </summary>
        public event TransferProgressHandler UploadProgress;
        /// <summary>
        /// Upload finished event.
        /// </summary>
        public event TransferFinishedHandler UploadFinished;
        /// <summary>
        /// Upload failed event.
        /// </summary>
        public event EventHandler<FlickrPhotoTransferFailed> UploadFailed;

        #region Methods for dispatching events

        /// <summary>
        /// Each dispatcher does nothing when no handler is attached. UploadStarted is raised on the
        /// caller's thread, while progress, finished and most failure events of an instance upload
        /// are raised on the worker thread.
        /// </summary>
        private void OnUploadStarted(object sender, FlickrPhotoEventArgs e)
        {
            if (UploadStarted != null)
            {
                UploadStarted(sender, e);
            }
        }
        private void OnUploadProgress(object sender, TransferProgressEventArgs e)
        {
            if (UploadProgress != null)
            {
                UploadProgress(sender, e);
            }
        }
        private void OnUploadFinished(object sender, FlickrPhotoEventArgs e)
        {
            if (UploadFinished != null)
            {
                UploadFinished(sender, e);
            }
        }
        private void OnUploadFailed(object sender, FlickrPhotoTransferFailed e)
        {
            if (UploadFailed != null)
            {
                UploadFailed(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// Supplies the URLs, API key, token, shared secret, proxy, timeout and caller ID used to
        /// build each request.
        /// </summary>
        private FlickrConnector m_connector;
        /// <summary>
        /// Read to its end and closed when the body is built, so the first upload on an instance
        /// consumes it.
        /// </summary>
        private Stream m_photoStream;

        /// <summary>
        /// Volatile because SendPhoto sets it on the caller's thread and SetUploadCompletedEvent
        /// clears it on the worker thread.
        /// </summary>
        private volatile bool m_asyncUploadInProgress;
        private string m_photoTitle;
        private string m_photoTags;
        private string m_photoDescription;

        /// <summary>
        /// Sent only when the value is 0 or 1, and unused in replace mode.
        /// </summary>
        private int m_is_public;
        private int m_is_friend;
        private int m_is_family;

        /// <summary>
        /// Null selects a new upload. Any other value selects the replace URL and a photo_id field.
        /// </summary>
        private string m_replacePhotoID;

        /// <summary>
        /// Set from an OK response and reset to null on an error status. Only the instance path
        /// writes it.
        /// </summary>
        private string m_returnedPhotoID;

        /// <summary>
        /// Assigned by StartUploadProcess and cleared by SetUploadCompletedEvent. Abort uses it to
        /// reach the worker.
        /// </summary>
        private Thread m_uploaderThread;

        /// <summary>
        /// Carries the request, the full body and the open request stream to the worker thread.
        /// attempts counts failed writes over the whole upload and is never reset.
        /// </summary>
        private sealed class InternalUploadProgress
        {
            public HttpWebRequest webResquest;
            public byte[] photoContentArray;
            public Stream httpRequstStream;
            public int attempts;
        }

        /// <summary>
        /// Accepts a null progress, which the catch in SendPhoto relies on when it fails before the
        /// progress object exists.
        /// </summary>
        private void AbortUploadProcess(InternalUploadProgress progress)
        {
            ReleaseUploadResources(progress, true);
        }

        /// <summary>
        /// With abortRequest false, only the request stream is closed, which completes the body so
        /// GetResponse can run. With true, the request is torn down as well.
        /// </summary>
        private void ReleaseUploadResources(InternalUploadProgress progress, bool abortRequest)
        {
            if (progress != null)
            {
                if (abortRequest && progress.webResquest != null)
                    progress.webResquest.Abort();

                if (progress.httpRequstStream != null)
                    progress.httpRequstStream.Close();
            }
        }

        /// <summary>
        /// Runs on the worker thread. It sets successfullSend only when a response has been read,
        /// and the finally uses that to release resources and wake any blocked caller.
        /// </summary>
        private void OnUploadProgressInternal(InternalUploadProgress progress)
        {
            bool successfullSend = false;
            try
            {
                try
                {
                    const int bufferSize = 16384;
                    // Example: a 40000-byte body is written as 16384, 16384 and 7232 bytes, with
                    // progress 16384, 32768 and 40000 of 40000. Range then becomes min(16384, 0) =
                    // 0, which ends the loop.
                    int range = Math.Min(bufferSize, progress.photoContentArray.Length);

                    int bytesSent = 0;
                    while (range > 0)
                    {
                        // A failed write leaves bytesSent unchanged, so the next pass retries the
                        // same chunk. A progress event still fires with the old count.
                        try
                        {
                            progress.httpRequstStream.Write(progress.photoContentArray, bytesSent, range);
                            bytesSent += range;
                        }
                        catch (System.Exception)
                        {
                            ++progress.attempts;

                            // The fourth failed write in the whole upload, not per chunk,
                            // propagates to the outer catch.
                            if (progress.attempts > 3)
                                throw;
                        }

                        OnUploadProgress(this, new TransferProgressEventArgs(null, bytesSent, progress.photoContentArray.Length));
                        range = Math.Min(bufferSize, progress.photoContentArray.Length - bytesSent);
                    }

                    // Reached only after every byte has been written.
                    HandleResponseResult(progress, out successfullSend);
                }
                catch (System.Threading.ThreadAbortException) //just for the record
                {
                }
                catch (System.Exception ex)
                {
                    // Failures while writing are reported with a null photo ID.
                    OnUploadFailed(this, new FlickrPhotoTransferFailed(null, ex));
                }
            }
            finally
            {
                // The success path has already signalled in HandleResponseResult, so this runs
                // only after an abort, a write failure or a response failure. Without the signal,
                // UploadPhotoAndWait would block for ever.
                if (!successfullSend)
                {
                    AbortUploadProcess(progress);
                    SignalUploadEvent();
                }
            }
        }
        /// <summary>
        /// success becomes true once a response has been read and parsed and the events have been
        /// raised. This holds even when the server reported an error status, because that case is
        /// reported as UploadFailed with a FlickrException.
        /// </summary>
        private void HandleResponseResult(InternalUploadProgress progress, out bool success)
        {
            success = false;
            try
            {
                // Closes the request stream without aborting, which completes the request before
                // GetResponse is called.
                ReleaseUploadResources(progress, false);
                SuccessfullUploadResponse responseMsg = ReadResponse(progress.webResquest);

                if (responseMsg.Status == ResponseStatus.OK)
                    this.m_returnedPhotoID = responseMsg.UploadResult.PhotoID;
                else
                    this.m_returnedPhotoID = null;

                if (responseMsg.Status == ResponseStatus.OK)
                    this.OnUploadFinished(this, new FlickrPhotoEventArgs(this.m_returnedPhotoID));
                else
                    this.OnUploadFailed(this, new FlickrPhotoTransferFailed(null, new FlickrException(responseMsg.Error.Code, responseMsg.Error.Message)));

                // Clears the busy flag and wakes the waiter only on this path.
                this.SetUploadCompletedEvent();
                success = true;
            }
            catch (System.Exception ex)
            {
                // Exceptions from GetResponse, from deserialization or from a handler of these
                // events land here. They are reported with whatever photo ID has been stored so
                // far, and success stays false.
                OnUploadFailed(this, new FlickrPhotoTransferFailed(this.m_returnedPhotoID, ex));
            }
        }
        /// <summary>
        /// m_uploadEvent is null in background mode, so signalling then has no effect.
        /// </summary>
        private void SignalUploadEvent()
        {
            if (m_uploadEvent != null)
                m_uploadEvent.Set();
        }
        private void SetUploadCompletedEvent()
        {
            SignalUploadEvent();

            m_asyncUploadInProgress = false;
            m_uploaderThread = null;
        }
        /// <summary>
        /// Encodes the bitmap with the codec for its own format, or JPEG when no codec is found.
        /// The encoder parameters come from MainApplication.FillFormatParameters. When that returns
        /// false, QualityNotSetException is thrown and nothing is uploaded.
        /// </summary>
        private static Stream DrawingBitmapAsStream(Bitmap drawingBitmap)
        {
            MemoryStream bitmapStream = new MemoryStream();
            ImageCodecInfo codec = Dranefen.Imaging.ImagingHelpers.GetCodecFromFormat(drawingBitmap.RawFormat);

            if (codec == null)
            {
                codec = Dranefen.Imaging.ImagingHelpers.GetCodecFromFormat(System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            System.Drawing.Imaging.EncoderParameters parameters;
            if ((MainApplication.FillFormatParameters(codec, (System.Windows.Forms.Control)null, out parameters)))
            {
                drawingBitmap.Save(bitmapStream, codec, parameters);
                // Rewinds because MergeAuthWithPhotoStream reads from the current position.
                bitmapStream.Seek(0, SeekOrigin.Begin);
                return bitmapStream;
            }
            else
                throw new QualityNotSetException();
        }

        /// <summary>
        /// Constructs photo uploader for a new photo.
        /// </summary>
        /// <param name="connector">Valid connector.</param>
        /// <param name="photoStream">BMP stream of the photo.</param>
        /// <param name="title">Photo title (optional).</param>
        /// <param name="description">Photo description (optional).</param>
        /// <param name="tags">Photo tags separated by spaces (optional).</param>
        /// <param name="is_public">Publicity (default: 1) 1 = Photo is public, 0 = Its not.</param>
        /// <param name="is_friend">Friendship (default: 1) 1 = Visible to friends, 0 = No.</param>
        /// <param name="is_family">Family visibility (default: 1) 1 = Visible to family, 0 = No.</param>
        public FlickrPhotoUploader(FlickrConnector connector, Stream photoStream, string title, string description, string tags,
                                   int is_public, int is_friend, int is_family)
        {
            // Only stores the arguments. The stream is not read until an upload starts.
            m_connector = connector;
            m_photoStream = photoStream;

            m_photoTitle = title; m_photoTags = tags; m_photoDescription = description;
            m_is_public = is_public; m_is_friend = is_friend; m_is_family = is_family;
        }

        /// <summary>
        /// Constructs photo uploader for a new photo read from a file.
        /// </summary>
        public FlickrPhotoUploader(FlickrConnector connector, string filename, string title, string description, string tags,
                                   int is_public, int is_friend, int is_family)
            : this(connector, new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read), title, description, tags, is_public, is_friend, is_family)
        {
        }

        /// <summary>
        /// Constructs a photo uploader to replace an existing photo.
        /// </summary>
        /// <param name="connector">Valid connector.</param>
        /// <param name="photoStream">BMP stream of the photo.</param>
        /// <param name="replacePhotoID">A valid photo id to replace.</param>
        public FlickrPhotoUploader(FlickrConnector connector, Stream photoStream, string replacePhotoID)
        {
            // Title, description, tags and visibility keep their defaults, because the replace
            // path never reads them.
            m_connector = connector;
            m_photoStream = photoStream;
            m_replacePhotoID = replacePhotoID;
        }

        /// <summary>
        /// Constructs a photo uploader to replace an existing photo with a file.
        /// </summary>
        public FlickrPhotoUploader(FlickrConnector connector, string filename, string replacePhotoID)
            : this(connector, new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read), replacePhotoID)
        {
        }

        /// <summary>
        /// Uploads a photo and waits till the end.
        /// </summary>
        public void UploadPhotoAndWait()
        {
            // Blocks until the worker signals success or failure. When setup fails before the
            // worker starts, the catch in SendPhoto returns without waiting.
            SendPhoto(true);
        }

        /// <summary>
        /// Uploads a photo asynchronously.
        /// </summary>
        public void BeginPhotoUpload()
        {
            // Returns as soon as the worker thread has started. The result arrives only through
            // the events and ReturnedPhotoId.
            SendPhoto(false);
        }

        /// <summary>
        /// Shared path for blocking and background uploads. A wait handle is created only when wait
        /// is true. In background mode completion is reported only through events. Every exception
        /// is swallowed here, including the one for a second concurrent upload, so callers learn of
        /// a failure only through UploadFailed.
        /// </summary>
        private void SendPhoto(bool wait)
        {
            // Declared outside the try so that the catch can release whatever was created before a
            // failure.
            HttpWebRequest webRequest = null;
            Stream httpRequestStream = null;
            InternalUploadProgress progress = null;
            // Records whether this call set the busy flag, so that a rejected call does not clear
            // the flag of the upload that is already running.
            bool busyFlagSet = false;

            try
            {
                // Once the worker has started, the busy flag is cleared only by
                // SetUploadCompletedEvent, that is, after a response has been read. A send that
                // fails or is aborted there leaves it set, and any later call on this instance is
                // then rejected.
                if (m_asyncUploadInProgress)
                    throw new System.Exception("An unfinished upload process is already in progress.");

                // A new handle is created for each blocking call. In background mode it stays
                // null, so the signals become no-ops.
                m_uploadEvent = wait ? new ManualResetEvent(false) : null;
                m_asyncUploadInProgress = true;
                busyFlagSet = true;

                Hashtable attributes = new Hashtable();

                if (this.m_replacePhotoID == null)
                    InitializeNewUploaderAttributes(m_connector, attributes, m_photoTitle, m_photoDescription, m_photoTags, this.m_is_public, this.m_is_friend, this.m_is_family);
                else
                    InitializeCopyUploaderAttributes(m_connector, attributes, this.m_replacePhotoID);

                // The header text ends just where the photo bytes go. The merged array is the
                // exact body whose length CreateWebRequest puts in ContentLength.
                StringBuilder authString = CreateUploadCoder(m_connector, attributes);
                byte[] photoContentArray = MergeAuthWithPhotoStream(authString, m_photoStream);

                webRequest = CreateWebRequest(m_connector, photoContentArray, this.m_replacePhotoID);
                // Opening the request stream here means connection failures are reported by the
                // catch below, before any event except UploadFailed.
                httpRequestStream = webRequest.GetRequestStream();

                progress = CreateProgressAsyncResult(webRequest, photoContentArray, httpRequestStream);
                // Raised before the worker starts, carrying the replace ID, which is null for a
                // new upload.
                OnUploadStarted(this, new FlickrPhotoEventArgs(this.m_replacePhotoID));
                StartUploadProcess(progress);

                if (wait)
                    m_uploadEvent.WaitOne();
            }
            catch (System.Exception ex)
            {
                // The flag is reset only when this call set it and failed before the progress
                // object existed.
                if (busyFlagSet && progress == null)
                    m_asyncUploadInProgress = false;

                OnUploadFailed(this, new FlickrPhotoTransferFailed(null, ex));

                if (webRequest != null) 
                    webRequest.Abort();

                if (httpRequestStream != null) 
                    httpRequestStream.Close();

                // Accepts a null progress.
                AbortUploadProcess(progress);
            }
        }

        /// <summary>
        /// Aborts upload process.
        /// </summary>
        public void Abort()
        {
            // When no upload is running, or the last one completed, the field is null and nothing
            // happens. Otherwise the worker gets ThreadAbortException, its finally aborts the
            // request and signals the wait handle, and no UploadFailed event is raised. Join waits
            // at most 3000 ms.
            if (m_uploaderThread != null)
            {
                m_uploaderThread.Abort();
                m_uploaderThread.Join(3000);
            }
        }

        private void StartUploadProcess(InternalUploadProgress progressResult)
        {
            // Created with default settings, so it is a foreground thread.
            m_uploaderThread = new Thread(UploadValue);
            m_uploaderThread.Start(progressResult);
        }

        private void UploadValue(object state)
        {
            // The state is always the InternalUploadProgress passed by StartUploadProcess.
            InternalUploadProgress progress = state as InternalUploadProgress;
            this.OnUploadProgressInternal(progress); 
        }

        /// <summary>
        /// attempts starts at zero for each new upload.
        /// </summary>
        private static InternalUploadProgress CreateProgressAsyncResult(HttpWebRequest webRequest, byte[] byteArray, Stream httpStream)
        {
            InternalUploadProgress progressResult = new InternalUploadProgress();
                
            progressResult.webResquest = webRequest;
            progressResult.photoContentArray = byteArray;
            progressResult.httpRequstStream = httpStream;

            return progressResult;
        }

        /// <summary>
        /// The URL is chosen only by whether replacePhotoID is null.
        /// </summary>
        private static HttpWebRequest CreateWebRequest(FlickrConnector connector, byte[] byteArray, string replacePhotoID)
        {
            HttpWebRequest webRequest = replacePhotoID == null ?
                WebRequest.Create(connector.BaseUploadUrl) as HttpWebRequest :
                WebRequest.Create(connector.BaseReplaceUrl) as HttpWebRequest;

            webRequest.Method = "POST";
            webRequest.UserAgent = connector.UserAgents;

            if (connector.Proxy != null)
                webRequest.Proxy = connector.Proxy;

            // HttpTimeout is in seconds and is converted to milliseconds. For example, 30 becomes
            // 30000.
            webRequest.Timeout = connector.HttpTimeout * 1000;
            webRequest.KeepAlive = false;
            // The boundary literal must match the one written by CreateUploadCoder and
            // MergeAuthWithPhotoStream.
            webRequest.ContentType = "multipart/form-data; boundary=" + "photoboundary";
            // ContentLength fixes the body size, so every writer must send exactly
            // byteArray.Length bytes.
            webRequest.ContentLength = byteArray.Length;

            return webRequest;
        }
        /// <summary>
        /// Lays out the body as header bytes, then photo bytes, then the closing boundary. Example:
        /// a 500-byte header, a 20000-byte photo and the 21-byte trailer give 20521 bytes, with the
        /// photo at offset 500 and the trailer at 20500.
        /// </summary>
        private static byte[] MergeAuthWithPhotoStream(StringBuilder authString, Stream photoStream)
        {
            byte[] authStringArray = null;
            byte[] rawPhotoContent = null;
            byte[] authStringEnd = null;
            byte[] byteArray = null;

            try
            {
                authStringArray = Encoding.UTF8.GetBytes(authString.ToString());

                // The array is sized from Length, so the stream must support Length. It is read
                // once from its current position and then closed.
                rawPhotoContent = new byte[photoStream.Length];
                photoStream.Read(rawPhotoContent, 0, rawPhotoContent.Length);
                photoStream.Close();

                authStringEnd = Encoding.UTF8.GetBytes("\r\n--" + "photoboundary" + "--\r\n");

                byteArray = new byte[authStringArray.Length + rawPhotoContent.Length + authStringEnd.Length];

                Buffer.BlockCopy(authStringArray, 0, byteArray, 0, authStringArray.Length);
                Buffer.BlockCopy(rawPhotoContent, 0, byteArray, authStringArray.Length, rawPhotoContent.Length);
                Buffer.BlockCopy(authStringEnd, 0, byteArray, authStringArray.Length + rawPhotoContent.Length, authStringEnd.Length);
            }
            finally
            {
                authStringArray = null;
                rawPhotoContent = null;
                authStringEnd = null;
            }
            return byteArray;
        }
        /// <summary>
        /// Adds api_key (overwriting any existing value) and adds auth_token only when a token is
        /// set, then sorts the keys. Each key becomes a form part. The signature part holds
        /// CryptEngine.CalculateMD5Hash of the shared secret followed by each key and value in
        /// sorted order. Example: secret S with api_key=K, auth_token=T and title=X gives
        /// "Sapi_keyKauth_tokenTtitleX".
        /// </summary>
        private static StringBuilder CreateUploadCoder(FlickrConnector connector, Hashtable attributes)
        {
            StringBuilder authStringBuilder = new StringBuilder();
            StringBuilder md5StringBuilder = new StringBuilder(connector.SharedSecret, 2048);

            attributes["api_key"] = connector.ApiKey;

            if (!string.IsNullOrEmpty(connector.ApiToken))
            {
                attributes.Add("auth_token", connector.ApiToken);
            }

            string[] keys = new string[attributes.Keys.Count];
            attributes.Keys.CopyTo(keys, 0);

            // The signed string follows this order, so the fields must be signed in the same order
            // they are sorted here.
            Array.Sort(keys);

            foreach (string key in keys)
            {
                authStringBuilder.Append("--" + "photoboundary" + "\r\n");
                authStringBuilder.Append("Content-Disposition: form-data; name=\"" + key + "\"" + "\r\n\r\n");
                authStringBuilder.Append(attributes[key] + "\r\n");

                md5StringBuilder.Append(key);
                md5StringBuilder.Append(attributes[key]);
            }

            // api_sig is appended after the loop, so it is not part of the string it signs.
            authStringBuilder.Append("--" + "photoboundary" + "\r\n");
            authStringBuilder.Append("Content-Disposition: form-data; name=\"api_sig\"" + "\r\n\r\n");
            authStringBuilder.Append(CryptEngine.CalculateMD5Hash(md5StringBuilder.ToString()) + "\r\n");

            authStringBuilder.Append("--" + "photoboundary" + "\r\n");

            // The photo part's header is fixed whatever codec produced the bytes. The builder ends
            // here so the raw photo can follow directly.
            authStringBuilder.Append("Content-Disposition: form-data; name=\"photo\"; filename=" + "\"photo.jpg\"" + "\r\n");
            authStringBuilder.Append("Content-Type: " + "image/jpg" + "\r\n\r\n");

            return authStringBuilder;
        }
        /// <summary>
        /// Omits empty or null text fields. A visibility value is sent only when it is 0 or 1, so
        /// is_public = 2 sends no is_public field.
        /// </summary>
        private static void InitializeNewUploaderAttributes(FlickrConnector connector, Hashtable attributes, string title, string description, 
                                                            string tags, int is_public, int is_friend, int is_family)
        {
            if (!string.IsNullOrEmpty(title))
                attributes.Add("title", title);
            if (!string.IsNullOrEmpty(description))
                attributes.Add("description", description);
            if (!string.IsNullOrEmpty(tags))
                attributes.Add("tags", tags);

            if (is_public == 0 || is_public == 1)
                attributes.Add("is_public", is_public.ToString());

            if (is_friend == 0 || is_friend == 1)
                attributes.Add("is_friend", is_friend.ToString());

            if (is_family == 0 || is_family == 1)
                attributes.Add("is_family", is_family.ToString());

            // Drops the caller's cached photo collections before the request is even sent,
            // whatever the outcome of the upload.
            FlickrConnector.EntityCache.Release(EntityTypes.UntaggedPhotoCollection, connector.Caller.ID);
            FlickrConnector.EntityCache.Release(EntityTypes.NotInSetPhotoCollection, connector.Caller.ID);
            FlickrConnector.EntityCache.Release(EntityTypes.RecentPhotosCollection, connector.Caller.ID);
            FlickrConnector.EntityCache.Release(EntityTypes.RecentlyUpdatesPhotoCollection, connector.Caller.ID);
            FlickrConnector.EntityCache.Release(EntityTypes.FavoritesList, connector.Caller.ID);
        }
        /// <summary>
        /// Drops the cached entry for the photo being replaced and the caller's cached favourites
        /// list.
        /// </summary>
        private static void InitializeCopyUploaderAttributes(FlickrConnector connector, Hashtable attributes, string replacePhotoID)
        {
            attributes.Add("photo_id", replacePhotoID);
            FlickrConnector.EntityCache.Release(EntityTypes.Photo, replacePhotoID);
            FlickrConnector.EntityCache.Release(EntityTypes.FavoritesList, connector.Caller.ID);
        }

        /// <summary>
        /// An HTTP error status makes GetResponse throw, and the exception reaches the caller. The
        /// response is closed in every case once it has been obtained.
        /// </summary>
        private static SuccessfullUploadResponse ReadResponse(HttpWebRequest webRequest)
        {
            HttpWebResponse response = null;
            SuccessfullUploadResponse responseMsg = null;

            try
            {
                response = (HttpWebResponse)webRequest.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream());
                string rawResponse = reader.ReadToEnd();
                responseMsg = (SuccessfullUploadResponse)FlickrConnector.DeserializeResponse(rawResponse, typeof(SuccessfullUploadResponse));
            }
            finally
            {
                if (response != null)
                    response.Close();
            }

            return responseMsg;
        }

        /// <summary>
        /// Replaced at the start of each SendPhoto call. It is null in background mode.
        /// </summary>
        private ManualResetEvent m_uploadEvent;

        /// <summary>
        /// An upload result - new generated photo ID.
        /// </summary>
        public string ReturnedPhotoId
        {
            // Null until an instance upload gets an OK response. An error status resets it to
            // null.
            get { return m_returnedPhotoID; }
        }

        #region Start Upload - New Picture Overloads

        /// <summary>
        /// Starts new synchronous upload process.
        /// </summary>
        /// <param name="connector">Valid connector.</param>
        /// <param name="sourceImage">Drawing bitmap image.</param>
        /// <param name="title">Title.</param>
        /// <param name="description">Description.</param>
        /// <param name="tags">Tags.</param>
        /// <param name="is_public">See earlier overloads.</param>
        /// <param name="is_friend">See earlier overloads.</param>
        /// <param name="is_family">See earlier overloads.</param>
        /// <returns>New generated photo ID.</returns>
        public static string UploadPhoto(FlickrConnector connector, Bitmap sourceImage, string title, string description, string tags,
                                         int is_public, int is_friend, int is_family)
        {
            // Encodes the bitmap first, so QualityNotSetException can be thrown before any network
            // work.
            return UploadPhoto(connector, DrawingBitmapAsStream(sourceImage), title, description, tags, is_public, is_friend, is_family);
        }

        /// <summary>
        /// Starts new synchronous upload process.
        /// </summary>
        /// <param name="connector">Valid connector.</param>
        /// <param name="filename">Filename to use.</param>
        /// <param name="title">Title.</param>
        /// <param name="description">Description.</param>
        /// <param name="tags">Tags.</param>
        /// <param name="is_public">See earlier overloads.</param>
        /// <param name="is_friend">See earlier overloads.</param>
        /// <param name="is_family">See earlier overloads.</param>
        /// <returns>New generated photo ID.</returns>
        public static string UploadPhoto(FlickrConnector connector, string filename, string title, string description, string tags,
                                         int is_public, int is_friend, int is_family)
        {
            // Opens the file here. MergeAuthWithPhotoStream closes it once it has been read.
            return UploadPhoto(connector, new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read), title, description, tags, is_public, is_friend, is_family);
        }

        /// <summary>
        /// Starts new synchronous upload process.
        /// </summary>
        /// <param name="connector">Valid connector.</param>
        /// <param name="photoStream">Stream to use.</param>
        /// <param name="title">Title.</param>
        /// <param name="description">Description.</param>
        /// <param name="tags">Tags.</param>
        /// <param name="is_public">See earlier overloads.</param>
        /// <param name="is_friend">See earlier overloads.</param>
        /// <param name="is_family">See earlier overloads.</param>
        /// <returns>New generated photo ID.</returns>
        public static string UploadPhoto(FlickrConnector connector, Stream photoStream, string title, string description, string tags,
                                         int is_public, int is_friend, int is_family)
        {
            // Runs entirely on the caller's thread, with no events and no instance state. Failures
            // propagate as exceptions, and a non-OK response becomes a FlickrException.
            Hashtable attributes = new Hashtable();

            FlickrPhotoUploader.InitializeNewUploaderAttributes(connector, attributes, title, description, tags, is_public, is_friend, is_family);

            StringBuilder authString = CreateUploadCoder(connector, attributes);
            byte[] byteArray = MergeAuthWithPhotoStream(authString, photoStream);
            HttpWebRequest webRequest = CreateWebRequest(connector, byteArray, null);

            Stream httpStream = webRequest.GetRequestStream();
            // Writes the whole body at once, and closing the stream completes the request before
            // the response is read.
            httpStream.Write(byteArray, 0, byteArray.Length);
            httpStream.Close();

            SuccessfullUploadResponse responseMsg = ReadResponse(webRequest);

            if (responseMsg.Status == ResponseStatus.OK)
                return responseMsg.UploadResult.PhotoID;
            else
                throw new FlickrException(responseMsg.Error.Code, responseMsg.Error.Message);
        }

        #endregion

        #region Start Upload - Update/Replace Existing Picture Overloads

        /// <summary>
        /// Starts new synchronous upload process.
        /// <param name="connector">Valid connector.</param>
        /// <param name="sourceBitmap">Drawing bitmap image.</param>
        /// <param name="replacePhotoID">A valid photo id to replace.</param>
        /// </summary>
        /// <returns>New generated photo ID.</returns>
        public static string UploadPhoto(FlickrConnector connector, Bitmap sourceBitmap, string replacePhotoID)
        {
            // Same encoding step as the new-photo overload, then it sends to the replace URL.
            return UploadPhoto(connector, DrawingBitmapAsStream(sourceBitmap), replacePhotoID);
        }

        /// <summary>
        /// Starts new synchronous upload process.
        /// <param name="connector">Valid connector.</param>
        /// <param name="filename">Filename to use.</param>
        /// <param name="replacePhotoID">A valid photo id to replace.</param>
        /// </summary>
        /// <returns>New generated photo ID.</returns>
        public static string UploadPhoto(FlickrConnector connector, string filename, string replacePhotoID)
        {
            return UploadPhoto(connector, new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read), replacePhotoID);
        }

        /// <summary>
        /// Starts new synchronous upload process.
        /// <param name="connector">Valid connector.</param>
        /// <param name="photoStream">Stream to use.</param>
        /// <param name="replacePhotoID">A valid photo id to replace.</param>
        /// </summary>
        /// <returns>New generated photo ID.</returns>
        public static string UploadPhoto(FlickrConnector connector, Stream photoStream, string replacePhotoID)
        {
            // Builds the body with only photo_id besides the key, token and signature. The
            // returned ID is taken from the response.
            Hashtable attributes = new Hashtable();
            FlickrPhotoUploader.InitializeCopyUploaderAttributes(connector, attributes, replacePhotoID);

            StringBuilder authString = CreateUploadCoder(connector, attributes);
            byte[] byteArray = MergeAuthWithPhotoStream(authString, photoStream);
            HttpWebRequest webRequest = CreateWebRequest(connector, byteArray, replacePhotoID);


            Stream httpStream = webRequest.GetRequestStream();
            httpStream.Write(byteArray, 0, byteArray.Length);
            httpStream.Close();

            SuccessfullUploadResponse responseMsg = ReadResponse(webRequest);

            if (responseMsg.Status == ResponseStatus.OK)
                return responseMsg.UploadResult.PhotoID;
            else
                throw new FlickrException(responseMsg.Error.Code, responseMsg.Error.Message);
        }

        #endregion
    }
}
