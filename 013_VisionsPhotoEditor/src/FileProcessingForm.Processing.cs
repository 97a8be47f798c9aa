using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.Global;
using Dranefen.Imaging;

public sealed partial class FileProcessingForm
{
    /// <summary>The 1-based number of the image being processed.</summary>
    private int imageNumber;

    /// <summary>
    /// Starts the batch: each image is read, passed through every step, and written over its
    /// source, or to the file an export step names. The form closes when the batch ends.
    /// </summary>
    private void OK()
    {
        this.imageCountLabel.Text = this.images.Length.ToString();
        this.consoleThread = new Thread(new ThreadStart(this.ProcessImages));
        this.consoleThread.IsBackground = true;
        this.consoleThread.Start();
    }

    /// <summary>
    /// Stops the batch. A running batch ends after its current image and closes the form then;
    /// otherwise the form closes at once.
    /// </summary>
    private void Cancelled()
    {
        this.cancelled = true;

        if (this.consoleThread == null || !this.consoleThread.IsAlive)
        {
            this.DialogResult = DialogResult.Cancel;
            // Posted, because Cancelled also runs from OnLoad, before the form has been shown.
            this.BeginInvoke(new CompletionCallback(this.Close));
        }
    }

    private void OnCancelClicked(object sender, EventArgs e)
    {
        this.Cancelled();
    }

    private void ProcessImages()
    {
        // The encoder settings (the JPEG quality) are asked once per output format.
        Dictionary<Guid, EncoderParameters> formatParameters = new Dictionary<Guid, EncoderParameters>();

        for (int i = 0; i < this.images.Length && !this.cancelled; i++)
        {
            this.imageNumber = i + 1;
            this.ReportStatus(this.images[i], string.Empty, i * 100 / this.images.Length);

            try
            {
                lock (this.locker)
                {
                    if (!this.ProcessImage(this.images[i], formatParameters))
                    {
                        this.cancelled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                MsgBox.Show(String.Format("{0}\n{1}", this.images[i], ex.Message), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error, this);
            }
        }

        this.ReportStatus(string.Empty, string.Empty, 100);
        this.BeginInvoke(new CompletionCallback(this.Completed));
    }

    /// <returns>False when the user cancelled the format settings.</returns>
    private bool ProcessImage(string file, Dictionary<Guid, EncoderParameters> formatParameters)
    {
        // Read from memory, so the source file is not locked while it is overwritten. Indexed
        // images are made 32-bit, as the steps draw on them.
        Bitmap image = ImageEditor.ConvertIndexedToARGB(Image.FromStream(new MemoryStream(File.ReadAllBytes(file))) as Bitmap, true);

        try
        {
            string target = file;

            foreach (ImageOperation function in this.batchFuncs)
            {
                if (!function.IsSupported)
                {
                    continue;
                }

                if (!function.Apply(file, ref image))
                {
                    throw new ProcessingException();
                }

                IExportTarget export = function as IExportTarget;

                if (export != null)
                {
                    if (!export.TryExport(file, ref image))
                    {
                        return true;
                    }

                    target = export.GetExportFileName(file);

                    // Without kept names an existing file is not overwritten: "a.png" becomes
                    // "a_1.png", "a_2.png", ...
                    for (int n = 1; !export.KeepFileNames && File.Exists(target); n++)
                    {
                        target = Path.Combine(Path.GetDirectoryName(export.GetExportFileName(file)), String.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(file), n, Path.GetExtension(export.GetExportFileName(file))));
                    }

                    this.ReportStatus(file, Path.GetFileName(target), -1);
                }
            }

            ImageCodecInfo codec = ImagingHelpers.GetCodecFromFilename(target);
            EncoderParameters parameters;

            if (!formatParameters.TryGetValue(codec.FormatID, out parameters))
            {
                if (!MainApplication.FillFormatParameters(codec, this, out parameters))
                {
                    return false;
                }

                formatParameters[codec.FormatID] = parameters;
            }

            image.Save(target, codec, parameters);
            return true;
        }
        finally
        {
            image.Dispose();
        }
    }

    /// <summary>
    /// Shows the image being processed; a negative progress keeps the bar where it is.
    /// </summary>
    private void ReportStatus(string imageName, string message, int progress)
    {
        if (this.InvokeRequired)
        {
            this.BeginInvoke(new StatusCallback(this.ReportStatus), imageName, message, progress);
            return;
        }

        this.currentImage.Text = Path.GetFileName(imageName);
        this.extraMessage.Text = message;

        if (progress >= 0)
        {
            this.currentImageNumber.Text = this.imageNumber.ToString();
            this.gui_progressbar.Value = progress;
        }
    }

    private void Completed()
    {
        this.DialogResult = this.cancelled ? DialogResult.Cancel : DialogResult.OK;
        this.Close();
    }
}
