using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Dranefen.GUI;

public sealed class ModeDescription : ImageOperation
{
    private string message;
    private DisplayMode batchStatus;
    /// <summary>
    /// Create instance of ModeDescription.
    /// </summary>
    /// <param name="batchStatus">DisplayMode value.</param>
    public ModeDescription(DisplayMode batchStatus)
    {
        this.batchStatus = batchStatus;

        // Any other DisplayMode value leaves message null.
        switch (this.batchStatus)
        {
        case DisplayMode.CompressionQualityTooLow:
            this.message = "Message_WarningCompressionQualityTooLow";
            break;
        case DisplayMode.ImageResizeFailed:
            this.message = "Message_WarningResizeRequested";
            break;
        case DisplayMode.OverwriteRequested:
            this.message = StringTable.bop(-1715475660);
            break;
        }
    }

    /// <summary>
    /// Converts the image to grey levels, to pure black and white (threshold at half intensity) or
    /// to its negative; the warning modes leave it as it is.
    /// </summary>
    public override bool Apply(string hash, ref System.Drawing.Bitmap image)
    {
        if (this.batchStatus != DisplayMode.GrayScale && this.batchStatus != DisplayMode.BlackAndWhite && this.batchStatus != DisplayMode.Negative)
        {
            return true;
        }

        System.Drawing.Rectangle area = new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
        System.Drawing.Imaging.BitmapData data = image.LockBits(area, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        byte[] pixels = new byte[data.Stride * data.Height];
        System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);

        for (int y = 0; y < data.Height; y++)
        {
            for (int i = y * data.Stride; i < y * data.Stride + data.Width * 4; i += 4)
            {
                // The bytes of a pixel are blue, green, red, alpha.
                if (this.batchStatus == DisplayMode.Negative)
                {
                    pixels[i] = (byte)(255 - pixels[i]);
                    pixels[i + 1] = (byte)(255 - pixels[i + 1]);
                    pixels[i + 2] = (byte)(255 - pixels[i + 2]);
                }
                else
                {
                    float intensity = Dranefen.Imaging.ImagingHelpers.GetPixelIntensity(pixels[i + 2], pixels[i + 1], pixels[i]);
                    byte level = (this.batchStatus == DisplayMode.GrayScale) ? (byte)Math.Min(255f, intensity) : (intensity < 128f ? (byte)0 : (byte)255);
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = level;
                }
            }
        }

        System.Runtime.InteropServices.Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
        image.UnlockBits(data);
        return true;
    }
}
/// <summary>
/// Form dialog for executing heavy operations as a separate thread.
/// </summary>
public sealed partial class FileProcessingForm : SkinnedForm
{
    private string[] images;
    private ImageOperation[] batchFuncs;
    private Thread consoleThread;
    private bool cancelled;
    private bool confirmCancellation;
    private System.ComponentModel.IContainer components;
    private Dranefen.GUI.ProgressBar gui_progressbar;
    private System.Windows.Forms.Label currentImage;
    private Dranefen.GUI.Button cancelButton;
    private System.Windows.Forms.Label currentImageNumber;
    private System.Windows.Forms.Label extraMessage;
    private System.Windows.Forms.Label imageCountLabel;
    private System.Windows.Forms.Label ofLabel;
    private System.Windows.Forms.Label statusLabel;

    /// <summary>
    /// Create an instance of the FileProcessingForm dialog.
    /// </summary>
    /// <param name="images">Array of string representations of filepaths.</param>
    /// <param name="batchFuncs">Array of Functions where one or more support batch mode operation.</param>
    public FileProcessingForm(string[] images, ImageOperation[] batchFuncs)
        : this(images, batchFuncs, true)
    {
    }

    /// <summary>
    /// Create an instance of the FileProcessingForm dialog.
    /// </summary>
    /// <param name="images">Array of string representations of filepaths.</param>
    /// <param name="batchFuncs">Array of Functions where one or more support batch mode operation.</param>
    /// <param name="confirmCancellation">Flag indicating whether or not to ask the user to confirm the cancellation request of the batch mode operation.</param>
    public FileProcessingForm(string[] images, ImageOperation[] batchFuncs, bool confirmCancellation)
    {
        this.InitializeComponent();

        this.images = images;
        this.batchFuncs = batchFuncs;
        this.cancelled = false;
        this.confirmCancellation = confirmCancellation;
    }

    object locker = new object();

    /// <summary>
    /// Override OnLoad behavior with custom actions.
    /// </summary>
    /// <param name="e">EventArgs instance.</param>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        this.Text = String.Format("{0} - Status Updates", Application.ProductName);

        // A null or empty list of images or operations closes the dialog as cancelled, with no
        // prompt.
        if (this.images != null && this.images.Length > 0 && this.batchFuncs != null && this.batchFuncs.Length > 0)
        {
            string name;

            // The name is shown in the prompt, as "3 images" for several files or "this image
            // (a.jpg)" for one; only the file name is used, not the path.
            if (images.Length > 1)
            {
                name = images.Length + " images";
            }
            else
            {
                name = "this image (" + (new FileInfo(images[0]).Name) + ")";
            }

            // The loop stops early once the cancelled flag is set.
            for (int i = 0; i < this.batchFuncs.Length && !this.cancelled; i++)
            {
                if (this.batchFuncs[i] is IExportTarget)
                {
                    IExportTarget function = this.batchFuncs[i] as IExportTarget;

                    // An export step that is not ready is given this form as its owner, then
                    // checked again.
                    if (!function.IsExportConfirmed)
                    {
                        function.ShowExportDialog(this);
                    }

                    // A step still not ready after that cancels the whole dialog at once, before
                    // the user is asked anything.
                    if (!function.IsExportConfirmed)
                    {
                        this.Cancelled();
                        return;
                    }
                }
            }

            if (confirmCancellation)
            {
                // Button2 is the default, so pressing Enter picks No and the batch goes ahead.
                DialogResultType modelResult = MsgBox.Show(String.Format(StringTable.bop(-1715475860), name), StringTable.bop(-1715475929), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2, this);

                // A Yes answer sets the cancelled flag, so Yes stops the batch and No lets it run.
                this.cancelled = modelResult == DialogResultType.Yes;
            }

            if (this.cancelled)
            {
                this.Cancelled();
            }
            else
            {
                this.OK();
            }
        }
        else
        {
            this.Cancelled();
        }
    }

    private delegate void CompletionCallback();

    private delegate void StatusCallback(string imageName, string extraMessage, int progress);

    /// <summary>
    /// Override of Disposing behavior - action to dispose of external resources for this instance.
    /// </summary>
    /// <param name="disposing">Whether to respond to Dispose as expected.</param>
    protected override void Dispose(bool disposing)
    {
        // The components container can be null when the designer created no components.
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }
}

internal sealed class ProcessingException : Exception
{
    public ProcessingException()
        : base()
    {
    }

    /// <summary>
    /// Message always comes from the string table and ignores the base exception's text.
    /// </summary>
    public override string Message
    {
        get
        {
            return StringTable.bop(-1715474526);
        }
    }
}
