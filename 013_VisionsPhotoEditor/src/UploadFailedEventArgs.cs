using System;

/// <summary>
/// The error is either the exception from the upload thread or one built from the uploader's
/// failure message.
/// </summary>
public sealed class UploadFailedEventArgs : UploadCancelledEventArgs
{
    private Exception error;

    /// <summary>
    /// Initializes a new instance of the <see cref="UploadFailedEventArgs"/> class.
    /// </summary>
    /// <param name="filePath">The local file path.</param>
    /// <param name="error">The error.</param>
    public UploadFailedEventArgs (string filePath, Exception error) : base (filePath)
    {
        this.error = error;
    }

    public Exception GetError ()
    {
        return this.error;
    }
}
