/*
 * Shows a 64-pixel thumbnail of one local photo with a status caption and an action button, and
 * sends the photo to Flickr on a background thread. It either sends a new photo with a title and
 * description, or replaces the photo with an existing id. StartUpload stops any earlier run and
 * starts UploadThreadProc, which builds a FlickrPhotoUploader, waits for it, and finishes through
 * HandleCompleted, HandleError or HandleCancelled. Uploader callbacks and these handlers post
 * themselves to the UI thread with BeginInvoke before touching controls, and each re-raises its
 * outcome to subscribers. syncRoot guards the thread reference shared by StartUpload, StopUpload
 * and the worker.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Dranefen.FlickrServices;
using Dranefen.Thumbnails;

/// <summary>
/// Shows the thumbnail of a single photo and uploads it to Flickr on a background thread.
/// </summary>
[ToolboxItem(false)]
internal sealed class PhotoUploadControl : UserControl
{
    #region Private members
    private IContainer components;
    private Dranefen.GUI.PictureBox thumbnailBox;
    private Dranefen.GUI.Button actionButton;
    private event EventHandler<UploadCompletedEventArgs> uploadCompleted;
    private event EventHandler<UploadCancelledEventArgs> uploadCancelled;
    private event EventHandler<TransferProgressEventArgs> uploadProgress;
    private event EventHandler<UploadFailedEventArgs> uploadFailed;
    private string filePath;
    private string existingPhotoId;
    private string title;
    private string description;
    private Thread uploadThread;
    private FlickrConnector connector;
    private bool requiresProAccount;
    /// <summary>
    /// Set by HandleCancelled and HandleError and cleared when a run starts; while it is true, late
    /// progress callbacks are dropped so they cannot overwrite the final caption.
    /// </summary>
    private bool isFinished;
    private string returnedPhotoId;
    private FlickrPhotoUploader uploader;
    /// <summary>
    /// Whole percent shown in the caption; it is forced to 100 on both completion and failure, so
    /// 100 alone does not mean success.
    /// </summary>
    private int progressPercent;
    /// <summary>
    /// Written by the uploader's failure callback on whatever thread raises it, and read by the
    /// worker only after UploadPhotoAndWait returns.
    /// </summary>
    private string lastErrorMessage;
    /// <summary>
    /// Guards uploadThread so that StartUpload, StopUpload and the worker's final clear do not
    /// interleave.
    /// </summary>
    private readonly object syncRoot = new object ();
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PhotoUploadControl"/> class
    /// that replaces an existing photo.
    /// </summary>
    /// <param name="connector">The Flickr connector.</param>
    /// <param name="filePath">The local file path.</param>
    /// <param name="existingPhotoId">The id of the photo to replace.</param>
    public PhotoUploadControl (FlickrConnector connector, string filePath, string existingPhotoId)
    {
        this.InitializeComponent ();
        this.connector = connector;
        this.existingPhotoId = existingPhotoId;
        // Replacement path: UploadThreadProc refuses it unless the account reports IsPro == 1.
        this.requiresProAccount = true;
        this.filePath = filePath;
        // The thumbnail is read from the file here, on the constructing thread, before any upload
        // starts.
        this.thumbnailBox.Image = ThumbnailCreator.FromFile (filePath, new ThumbnailAttributes (new Size (64, 64), ThumbnailFitTypes.FitInside));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PhotoUploadControl"/> class
    /// that uploads a new photo.
    /// </summary>
    /// <param name="connector">The Flickr connector.</param>
    /// <param name="filePath">The local file path.</param>
    /// <param name="title">The title.</param>
    /// <param name="description">The description.</param>
    public PhotoUploadControl (FlickrConnector connector, string filePath, string title, string description)
    {
        this.InitializeComponent ();
        this.connector = connector;
        this.requiresProAccount = false;
        this.title = title;
        this.description = description;
        this.filePath = filePath;
        this.thumbnailBox.Image = ThumbnailCreator.FromFile (filePath, new ThumbnailAttributes (new Size (64, 64), ThumbnailFitTypes.FitInside));
    }

    #endregion

    protected override void Dispose (bool disposing)
    {
        if (disposing)
        {
            // Stops any running upload before the child components are released.
            this.StopUpload ();
        }
        if (disposing && this.components != null)
        {
            this.components.Dispose ();
        }
        base.Dispose (disposing);
    }

    private void InitializeComponent ()
    {
        this.thumbnailBox = new Dranefen.GUI.PictureBox ();
        this.actionButton = new Dranefen.GUI.Button ();
        this.SuspendLayout ();
        // 
        // thumbnailBox
        // 
        this.thumbnailBox.Font = new Font (StringTable.GetString (-1715474570), 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.thumbnailBox.Image = null;
        this.thumbnailBox.Location = new Point (0, 0);
        this.thumbnailBox.Name = StringTable.GetString (-1715508596);
        this.thumbnailBox.PictureHorizontalAlignment = HorizontalAlignmentTypes.Center;
        this.thumbnailBox.PictureVerticalAlignment = VerticalAlignmentTypes.Middle;
        this.thumbnailBox.PictureWrap = Dranefen.GUI.PictureBox.ImageFitTypes.Fit;
        this.thumbnailBox.Pushed = false;
        this.thumbnailBox.SeparatorHeight = 5;
        this.thumbnailBox.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
        this.thumbnailBox.Size = new Size (80, 98);
        this.thumbnailBox.TabIndex = 1;
        this.thumbnailBox.Text = StringTable.GetString (-1715498811);
        this.thumbnailBox.TextAlign = ContentAlignment.MiddleCenter;
        this.thumbnailBox.TextBoxSize = new Size (64, 13);
        // 
        // actionButton
        // 
        this.actionButton.Font = new Font (StringTable.GetString (-1715474570), 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.actionButton.Image = null;
        this.actionButton.Location = new Point (3, 98);
        this.actionButton.Name = StringTable.GetString (-1715477884);
        this.actionButton.Size = new Size (74, 20);
        this.actionButton.SkinPath = StringTable.GetString (-1715476279);
        this.actionButton.TabIndex = 0;
        // Tag and Text start as the same table string; actionButton_Click compares Tag against it
        // to choose between stopping the upload and disposing the control.
        this.actionButton.Tag = StringTable.GetString (-1715474724);
        this.actionButton.Text = StringTable.GetString (-1715474724);
        this.actionButton.TextAlign = ContentAlignment.MiddleCenter;
        this.actionButton.Click += new EventHandler (this.actionButton_Click);
        // 
        // PhotoUploadControl
        // 
        this.AutoScaleDimensions = new SizeF (6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add (this.actionButton);
        this.Controls.Add (this.thumbnailBox);
        this.Font = new Font (StringTable.GetString (-1715474570), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(177)));
        this.Name = StringTable.GetString (-1715508871);
        this.Size = new Size (81, 121);
        this.ResumeLayout (false);
        this.PerformLayout ();
    }

    #region Event subscription

    /// <summary>
    /// All eight subscription methods share one name pair; the handler's argument type selects
    /// which of the four events is changed, here the completion event.
    /// </summary>
    public void AddUploadCancelledHandler (EventHandler<UploadCompletedEventArgs> handler)
    {
        this.uploadCompleted += handler;
    }

    public void RemoveUploadCancelledHandler (EventHandler<UploadCompletedEventArgs> handler)
    {
        this.uploadCompleted -= handler;
    }

    public void AddUploadCancelledHandler (EventHandler<UploadCancelledEventArgs> handler)
    {
        this.uploadCancelled += handler;
    }

    public void RemoveUploadCancelledHandler (EventHandler<UploadCancelledEventArgs> handler)
    {
        this.uploadCancelled -= handler;
    }

    public void AddUploadCancelledHandler (EventHandler<TransferProgressEventArgs> handler)
    {
        this.uploadProgress += handler;
    }

    public void RemoveUploadCancelledHandler (EventHandler<TransferProgressEventArgs> handler)
    {
        this.uploadProgress -= handler;
    }

    public void AddUploadCancelledHandler (EventHandler<UploadFailedEventArgs> handler)
    {
        this.uploadFailed += handler;
    }

    public void RemoveUploadCancelledHandler (EventHandler<UploadFailedEventArgs> handler)
    {
        this.uploadFailed -= handler;
    }

    #endregion

    #region Event raising

    /// <summary>
    /// Each raiser checks for subscribers and invokes them on the calling thread; all four are
    /// reached only after a hop to the UI thread.
    /// </summary>
    private void OnUploadCompleted (object sender, UploadCompletedEventArgs e)
    {
        if (this.uploadCompleted != null)
        {
            this.uploadCompleted (sender, e);
        }
    }

    private void OnUploadCancelled (object sender, UploadCancelledEventArgs e)
    {
        if (this.uploadCancelled != null)
        {
            this.uploadCancelled (sender, e);
        }
    }

    private void OnUploadProgress (object sender, TransferProgressEventArgs e)
    {
        if (this.uploadProgress != null)
        {
            this.uploadProgress (sender, e);
        }
    }

    private void OnUploadFailed (object sender, UploadFailedEventArgs e)
    {
        if (this.uploadFailed != null)
        {
            this.uploadFailed (sender, e);
        }
    }

    #endregion

    #region Uploader events

    private void Uploader_UploadProgress (object sender, TransferProgressEventArgs e)
    {
        // The uploader raises this from its own thread; BeginInvoke re-posts the same call to the
        // UI thread without blocking the upload.
        if (this.InvokeRequired)
        {
            this.BeginInvoke (new EventHandler<TransferProgressEventArgs> (this.Uploader_UploadProgress), sender, e);
            return;
        }
        // A progress post queued before a failure or cancellation can run after it; this check
        // keeps it from replacing the final caption.
        if (!this.isFinished)
        {
            this.progressPercent = (int) e.ProgressPercents;
            this.thumbnailBox.Text = string.Format (StringTable.GetString (-1715476246), this.progressPercent);
            this.OnUploadProgress (this, e);
        }
    }

    private void Uploader_UploadStarted (object sender, FlickrPhotoEventArgs e)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke (new EventHandler<FlickrPhotoEventArgs> (this.Uploader_UploadStarted), sender, e);
            return;
        }
        this.thumbnailBox.Text = StringTable.GetString (-1715498901);
        this.actionButton.Enabled = true;
    }

    private void Uploader_UploadFailed (object sender, FlickrPhotoTransferFailed e)
    {
        // Runs on the uploader's thread without marshalling, because it only records the message
        // for UploadThreadProc to use when no photo id comes back.
        this.lastErrorMessage = e.Error.Message;
    }

    #endregion

    /// <summary>
    /// Starts the upload on a background thread.
    /// </summary>
    public void StartUpload ()
    {
        // Any previous run is aborted and waited for before a new thread is created.
        this.StopUpload ();
        lock (this.syncRoot)
        {
            this.uploadThread = new Thread (new ThreadStart (this.UploadThreadProc));
            // As a background thread, it does not keep the process alive on exit.
            this.uploadThread.IsBackground = true;
            this.uploadThread.Start ();
        }
    }

    /// <summary>
    /// Stops a running upload.
    /// </summary>
    public void StopUpload ()
    {
        lock (this.syncRoot)
        {
            if (this.uploadThread != null)
            {
                // The uploader is aborted first, then the thread; Join waits at most 3000 ms for
                // it to end, while syncRoot stays held.
                if (this.uploader != null)
                {
                    this.uploader.Abort ();
                }
                this.uploadThread.Abort ();
                this.uploadThread.Join (3000);
            }
        }
    }

    private void UploadThreadProc ()
    {
        // Reset per run; isFinished must be false before any progress callback arrives, or the
        // updates would be ignored.
        this.progressPercent = 0;
        this.isFinished = false;
        // Shows the app-starting cursor for the whole run; each of the three outcome handlers
        // restores the default.
        this.SetBusyCursor (true);
        try
        {
            if (this.requiresProAccount)
            {
                // Example: a replacement on an account whose IsPro is 0 throws
                // ProAccountRequiredException here, and the general catch below turns it into
                // HandleError, so the control ends in the failed state.
                if (this.connector.AccountDetails.IsPro == 1)
                {
                    this.uploader = new FlickrPhotoUploader (this.connector, this.filePath, this.existingPhotoId);
                    this.AttachUploaderEvents ();
                    this.uploader.UploadPhotoAndWait ();
                    this.returnedPhotoId = this.uploader.ReturnedPhotoId;
                }
                else
                {
                    throw new ProAccountRequiredException ();
                }
            }
            else
            {
                // New-photo path: the uploader gets the title and description given to the second
                // constructor.
                this.uploader = new FlickrPhotoUploader (this.connector, this.filePath, this.title, this.description, string.Empty, 1, 1, 1);
                this.AttachUploaderEvents ();
                this.uploader.UploadPhotoAndWait ();
                this.returnedPhotoId = this.uploader.ReturnedPhotoId;
            }

            // A null id after the wait counts as failure; the message is the one captured by
            // Uploader_UploadFailed, or a fixed table string when none was captured.
            if (this.returnedPhotoId == null)
            {
                this.HandleError (new Exception (!string.IsNullOrEmpty (this.lastErrorMessage) ? this.lastErrorMessage : StringTable.GetString (-1715508907)));
            }
            else
            {
                this.HandleCompleted (this, new UploadCompletedEventArgs (this.returnedPhotoId, this.filePath));
            }

            // Only the normal path clears the thread reference; the catch paths leave it set.
            lock (this.syncRoot)
            {
                this.uploadThread = null;
            }
        }
        catch (ThreadAbortException)
        {
            // Reached when StopUpload aborts this thread; the run is reported as cancelled rather
            // than as an error.
            this.HandleCancelled ();
        }
        catch (Exception ex)
        {
            this.HandleError (ex);
        }
    }

    private void AttachUploaderEvents ()
    {
        this.uploader.UploadProgress += new FlickrPhotoUploader.TransferProgressHandler (this.Uploader_UploadProgress);
        this.uploader.UploadStarted += new FlickrPhotoUploader.TransferStartedHandler (this.Uploader_UploadStarted);
        this.uploader.UploadFailed += new EventHandler<FlickrPhotoTransferFailed> (this.Uploader_UploadFailed);
    }

    private void HandleCancelled ()
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke (new CancelUploadHandler (this.HandleCancelled));
            return;
        }
        this.isFinished = true;
        this.thumbnailBox.Text = StringTable.GetString (-1715498916);
        // Disabling the button leaves a cancelled control with no further action.
        this.actionButton.Enabled = false;
        this.SetBusyCursor (false);
        this.OnUploadCancelled (this, new UploadCancelledEventArgs (this.filePath));
    }

    private void HandleError (Exception error)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke (new ShowErrorHandler (this.HandleError), error);
            return;
        }
        this.isFinished = true;
        this.thumbnailBox.Text = StringTable.GetString (-1715498932);
        this.progressPercent = 100;
        // Tag now differs from the value set in InitializeComponent, so the next click disposes
        // the control instead of stopping an upload; the text is the same table string the preview
        // dialog's close button uses.
        this.actionButton.Tag = StringTable.GetString (-1715470578);
        this.actionButton.Text = StringTable.GetString (-1715482146);
        this.SetBusyCursor (false);
        this.OnUploadFailed (this, new UploadFailedEventArgs (this.filePath, error));
    }

    private void HandleCompleted (object sender, UploadCompletedEventArgs e)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke (new EventHandler<UploadCompletedEventArgs> (this.HandleCompleted), sender, e);
            return;
        }
        // Completion disables the button and raises the event with the sender passed in by
        // UploadThreadProc, which is this control.
        this.progressPercent = 100;
        this.thumbnailBox.Text = StringTable.GetString (-1715498945);
        this.actionButton.Enabled = false;
        this.SetBusyCursor (false);
        this.OnUploadCompleted (sender, e);
    }

    private void SetBusyCursor (bool busy)
    {
        if (this.InvokeRequired)
        {
            // Uses Invoke, not BeginInvoke, so the cursor is set before the calling thread
            // continues.
            this.Invoke (new SetBusyCursorHandler (this.SetBusyCursor), busy);
            return;
        }
        if (busy)
        {
            this.Cursor = Cursors.AppStarting;
            return;
        }
        this.Cursor = Cursors.Default;
    }

    #region Accessors

    public string GetFilePath ()
    {
        return this.filePath;
    }

    public string GetPhotoTitle ()
    {
        return this.title;
    }

    public string GetPhotoDescription ()
    {
        return this.description;
    }

    public string GetPhotoId ()
    {
        return this.returnedPhotoId;
    }

    public bool GetRequiresProAccount ()
    {
        return this.requiresProAccount;
    }

    public int GetProgressPercent ()
    {
        return this.progressPercent;
    }

    #endregion

    private void actionButton_Click (object sender, EventArgs e)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke (new EventHandler (this.actionButton_Click), sender, e);
            return;
        }
        // A Tag still equal to the initial table string means an upload may be running, so the
        // click stops it; once HandleError has changed the Tag, the click disposes the control.
        if (this.actionButton.Tag as string == StringTable.GetString (-1715474724))
        {
            this.StopUpload ();
            return;
        }
        // base.Dispose() goes through Component.Dispose, which calls the overridden Dispose(true)
        // above and so also runs StopUpload.
        base.Dispose ();
    }

    /// <summary>
    /// Delegate types used by the marshalling calls in SetBusyCursor, HandleCancelled and
    /// HandleError.
    /// </summary>
    private delegate void SetBusyCursorHandler (bool busy);
    private delegate void CancelUploadHandler ();
    private delegate void ShowErrorHandler (Exception error);
}
