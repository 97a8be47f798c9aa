using System;

/// <summary>
/// Base of the failed and completed args, so every upload event carries the local file path.
/// </summary>
public class UploadCancelledEventArgs : EventArgs
{
    private string filePath;

    /// <summary>
    /// Initializes a new instance of the <see cref="UploadCancelledEventArgs"/> class.
    /// </summary>
    /// <param name="filePath">The local file path.</param>
    public UploadCancelledEventArgs (string filePath)
    {
        this.filePath = filePath;
    }

    public string GetFilePath ()
    {
        return this.filePath;
    }
}
