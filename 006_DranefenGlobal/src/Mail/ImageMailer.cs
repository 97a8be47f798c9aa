using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using Dranefen.General.Imaging;
using Dranefen.General.Mail;
using Dranefen.GUI;
using Dranefen.Imaging;
using Dranefen.Thumbnails;
using System.Drawing.Imaging;
using Dranefen.General;

namespace Dranefen.Global.Mail
{
    /// <summary>
    /// A static helper class for sending pics via email.
    /// </summary>
    public static class ImageMailer
    {
        #region Helpers

        /// <summary>
        /// Has the shape of the five-argument SendImages overload, so the call can be marshalled
        /// onto the owner's UI thread with all its settings.
        /// </summary>
        private delegate void CallSendImages(string[] imagePaths, Control owner, EmailSendMethod method, bool confirm, bool setWatermark);        
        
        #endregion

        #region Methods

        #region SendImages(imagePath, owner)

        /// <summary>
        /// Sends an single image via email.
        /// </summary>
        /// <param name="imagePath">Contains the paths of the image file to attach.</param>
        /// <param name="owner">The window of the hosting form.</param>
        public static void SendImages(string imagePath, Control owner)
        {
            // Uses the configured send method, with no confirmation and no watermark.
            SendImages(new string[] { imagePath }, owner, MainApplication.Configuration.EmailSendMethod, false, false);
        }

        #endregion

        #region SendImages(imagePath, owner, setWatermark)

        /// <summary>
        /// Sends an single image via email.
        /// </summary>
        /// <param name="imagePath">Contains the paths of the image file to attach.</param>
        /// <param name="owner">The window of the hosting form.</param>
        /// <param name="setWatermark">Specifies whether to set the watermark; if not set in the configuration file, only the required images are processed.</param>
        public static void SendImages(string imagePath, Control owner, bool setWatermark)
        {
            // Goes through the overload that takes a method, so no confirmation is asked.
            SendImages(imagePath, owner, MainApplication.Configuration.EmailSendMethod, setWatermark);
        }        

        #endregion        

        #region SendImages(imagePath, owner, confirm, setWatermark)

        /// <summary>
        /// Sends an single image via email.
        /// </summary>
        /// <param name="imagePath">Contains the paths of the image file to attach.</param>
        /// <param name="owner">The window of the hosting form.</param>
        /// <param name="confirm">Specifies whether the method should ask for confirmation before any processing or send used.</param>
        /// <param name="setWatermark">Specifies whether to set the watermark; if not set in the configuration file, only the required images are processed.</param>
        public static void SendImages(string imagePath, Control owner, bool confirm, bool setWatermark)
        {            
            SendImages(new string[] { imagePath }, owner, MainApplication.Configuration.EmailSendMethod, confirm, setWatermark);
        }

        #endregion

        #region SendImages(imagePath, owner, method)

        /// <summary>
        /// Sends an single image via email.
        /// </summary>
        /// <param name="imagePath">Contains the paths of the image file to attach.</param>
        /// <param name="owner">The window of the hosting form.</param>
        /// <param name="method">Specifies which email system to use.</param>
        public static void SendImages(string imagePath, Control owner, EmailSendMethod method)
        {
            // No watermark, and no confirmation in the overload this reaches.
            SendImages(imagePath, owner, method, false);
        }

        #endregion

        #region SendImages(imagePath, owner, method, setWatermark)

        /// <summary>
        /// Sends an single image via email.
        /// </summary>
        /// <param name="imagePath">Contains the paths of the image file to attach.</param>
        /// <param name="owner">The window of the hosting form.</param>
        /// <param name="method">Specifies which email system to use.</param>
        /// <param name="setWatermark">Specifies whether to set the watermark; if not set in the configuration file, only the required images are processed.</param>
        public static void SendImages(string imagePath, Control owner, EmailSendMethod method, bool setWatermark)
        {
            // Confirmation is always off on this path.
            SendImages(new string[] { imagePath }, owner, method, false, setWatermark);
        }

        #endregion

        #region SendImages(imagesPath, owner)

        /// <summary>
        /// Sends a collection of images via email.
        /// </summary>
        /// <param name="imagePaths">Contains the paths of the images files to attach.</param>
        /// <param name="owner">The window of the hosting form.</param>        
        public static void SendImages(string[] imagePaths, Control owner)
        {
            // Uses the configured send method, with no confirmation and no watermark.
            SendImages(imagePaths, owner, MainApplication.Configuration.EmailSendMethod, false, false);
        }

        #endregion

        #region SendImages(imagesPath, owner, setWatermark)

        /// <summary>
        /// Sends a collection of images via email.
        /// </summary>
        /// <param name="imagePaths">Contains the paths of the images files to attach.</param>
        /// <param name="owner">The window of the hosting form.</param>
        /// <param name="setWatermark">Specifies whether to set the watermark; if not set in the configuration file, only the required images are processed.</param>
        public static void SendImages(string[] imagePaths, Control owner, bool setWatermark)
        {
            // Uses the configured send method, with no confirmation.
            SendImages(imagePaths, owner, MainApplication.Configuration.EmailSendMethod, false, setWatermark);
        }

        #endregion

        #region SendImages(imagesPath, owner, method)

        /// <summary>
        /// Sends a collection of images via email.
        /// </summary>
        /// <param name="imagePaths">Contains the paths of the images files to attach.</param>
        /// <param name="owner">The window of the hosting form.</param>
        /// <param name="method">Specifies which email system to use.</param>
        public static void SendImages(string[] imagePaths, Control owner, EmailSendMethod method)
        {
            // No confirmation and no watermark.
            SendImages(imagePaths, owner, method, false, false);
        }

        #endregion

        #region SendImages(imagesPath, owner, method, confirm, setWatermark)

        /// <summary>
        /// Sends a collection of images via email.
        /// </summary>
        /// <param name="imagePaths">Contains the paths of the images files to attach.</param>
        /// <param name="owner">The window of the hosting form.</param>
        /// <param name="method">Specifies which email system to use.</param>
        /// <param name="confirm">Specifies whether the method should ask for confirmation before any processing or send used.</param>
        /// <param name="setWatermark">Specifies whether to set the watermark; if not set in the configuration file, only the required images are processed.</param>
        public static void SendImages(string[] imagePaths, Control owner, EmailSendMethod method, bool confirm, bool setWatermark)
        {
            // Runs in this order: confirm, resize, watermark, duplicate-name check, send. Each
            // step can replace imagePaths with copies in the temporary folder. A cancel or decline
            // at any step returns without sending.
            string filesCountMessage;
            DialogResultType dialogResult;
            string temporaryDir;
            bool showResizeConfirmationDialog;
            Bitmap testBitmap;

            // Windows Forms controls may only be touched on the thread that created them. A call
            // from another thread is posted to the owner's thread and this call then ends.
            if (owner != null && owner.InvokeRequired)
            {
                owner.Invoke(new CallSendImages(SendImages), new object[] { imagePaths, owner, method, confirm, setWatermark });
                return;
            }

            try
            {
                // A null or empty list shows a notice and sends nothing.
                if (imagePaths != null && imagePaths.Length > 0)
                {
                    // Gives "file" for exactly one image and "files" otherwise, e.g. "Send 3
                    // files?".
                    filesCountMessage = imagePaths.Length > 1 ? "files" : "file";
                    // Starts as Yes so that, without confirmation, the check below lets the send
                    // go ahead.
                    dialogResult = DialogResultType.Yes;

                    if (confirm)
                    {  
                        dialogResult = MsgBox.Show(
                            String.Format("Send {0} {1}?", imagePaths.Length, filesCountMessage),
                            "Confirm Send",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question,
                            owner);
                    }

                    if (confirm && dialogResult != DialogResultType.Yes)
                    {
                        return;
                    }

                    // The folder must exist before PerformResize or ProcessWatermark write their
                    // copies into it.
                    temporaryDir = GetTemporaryDirectoryPath();
                    if (!Directory.Exists(temporaryDir))
                    {
                        Directory.CreateDirectory(temporaryDir);
                    }

                    showResizeConfirmationDialog = true;
                    
                    // We want to avoid double processing as resizing will use the source image as is
                    if (imagePaths.Length == 1)
                    {
                        testBitmap = null;
                        // The bitmap is only opened to read its size. It is disposed in the
                        // finally block so the source file is released before the resize step
                        // reads it again.
                        try
                        {
                            testBitmap = new Bitmap(imagePaths[0]);
                            // A lone image no larger than 640 by 400, e.g. 600x400, skips the
                            // resize dialog. 641x400 or more than one image still shows it.
                            if (testBitmap.Width <= 640 && testBitmap.Height <= 400)
                            {
                                showResizeConfirmationDialog = false;
                            }
                        }
                        finally
                        {
                            Memory.DisposeObject(testBitmap);
                            testBitmap = null;
                        }
                    }                                        

                    // resize
                    if (MainApplication.Configuration.ResizeOnSendChoice != CustomSizes.Ask && MainApplication.Configuration.ResizeOnSendChoice != CustomSizes.Undefined)
                    {
                        // Any configured choice other than Ask or Undefined overrides the dialog,
                        // even for a small single image. Original sends the files unchanged.
                        showResizeConfirmationDialog = false;
                        if (MainApplication.Configuration.ResizeOnSendChoice != CustomSizes.Original)
                        {
                            imagePaths = PerformResize(
                                imagePaths, 
                                temporaryDir, 
                                ResizeImagesDialog.GetImageSize(MainApplication.Configuration.ResizeOnSendChoice),                                
                                owner, 
                                setWatermark);
                            setWatermark = false; // the resized copies carry it already
                        }
                    }

                    if (showResizeConfirmationDialog)
                    {
                        ResizeImagesDialog resizeDialog = new ResizeImagesDialog();
                        ApplyWindowSettings(resizeDialog, owner);

                        DialogResult resizeDialogResult = resizeDialog.ShowDialog(owner);
                        // Cancelling the resize dialog stops the whole send.
                        if (resizeDialogResult == DialogResult.OK)
                        {
                            if (resizeDialog.SelectedSizeType != CustomSizes.Original)
                            {
                                imagePaths = PerformResize(
                                    imagePaths, 
                                    temporaryDir, 
                                    resizeDialog.SelectedSize, 
                                    owner, 
                                    setWatermark);
                                setWatermark = false; // the resized copies carry it already
                            }
                        }
                        else
                        {
                            return;
                        }
                    }                    

                    if (owner != null)
                    {
                        // The finally block resets the cursor on every exit, including early
                        // returns and exceptions.
                        owner.Cursor = Cursors.WaitCursor;
                    }                    

                    if (setWatermark)
                    {
                        imagePaths = ProcessWatermark(imagePaths, temporaryDir, owner);
                    }

                    // PerformResize and ProcessWatermark return null when format parameters are
                    // not supplied. In that case nothing is sent.
                    if (imagePaths == null)
                    {
                        return;
                    }                        

                    // Resized and watermarked copies have already been given unique names, so this
                    // check can only fail when the files are sent unprocessed.
                    if (!CheckForFilenameDuplicates(imagePaths))
                    {
                        MsgBox.Show(
                            "The paths of the attached files contain files with the same name.\r\nPlease select different pictures to attach.",
                            "Error",
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Information,
                            owner);
                        return;
                    }

                    // Outlook and MAPI go through the mail program, SMTPServer through an account.
                    switch (method)
                    {
                        case EmailSendMethod.MicrosoftOutlook :
                        case EmailSendMethod.MAPI :
                            SendImagesUsingMapi(imagePaths, owner);
                            return;
                        case EmailSendMethod.SMTPServer :
                            SendImagesUsingSmtpServer(imagePaths, owner);
                            return;
                    }
                }
                else
                {
                    MsgBox.Show(
                        "You have to select an image to send.",
                        "Information",
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Information,
                        owner);
                }

            }
            catch (Exception e)
            {
                // Errors from preparing or sending are shown to the user and not rethrown.
                MsgBox.Show(
                    String.Format("Error preparing files.\r\nError: {0}", e.Message), 
                    "Error",
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error,
                    owner);
            }
            finally
            {
                if (owner != null)
                {
                    owner.Cursor = Cursors.Default;
                }
            }
        }

        #endregion

        #region CheckForFilenameDuplicates

        /// <summary>
        /// Checks whether the file paths contain no duplicate names.
        /// </summary>
        /// <param name="filePaths">The collection containing the file paths.</param>
        /// <returns><c>true</c> if collection has no duplicates, <c>false</c> otherwise.</returns>
        private static bool CheckForFilenameDuplicates(string[] filePaths)
        {
            // The dictionary uses the default string comparer, so names that differ only in case
            // do not count as duplicates.
            Dictionary<string, string> fileList = new Dictionary<string, string>();
            string filename;

            bool result = true;
            // The loop stops at the first repeated file name. The directories are ignored, so
            // C:\a\x.jpg and D:\b\x.jpg clash.
            for (int i = 0; i < filePaths.Length && result != false; i++)
            {
                filename = Path.GetFileName(filePaths[i]);
                if (fileList.ContainsKey(filename))
                {
                    result = false;
                }
                else
                {
                    fileList.Add(filename, filePaths[i]);
                }
            }
            fileList = null;

            return result;
        }

        #endregion

        #region ClearResizedImages

        /// <summary>
        /// Clears all the temporarily resized images in the current user's temporary path.
        /// </summary>
        public static void ClearResizedImages()
        {
            string temporaryDir = GetTemporaryDirectoryPath();
            string[] files;

            try
            {
                if (Directory.Exists(temporaryDir))
                {
                    // Only files matching resz-*.jpg directly in the temporary folder are removed.
                    files = Directory.GetFiles(temporaryDir, "resz-*.jpg");
                    foreach (string file in files)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        #endregion

        #region ApplyWindowSettings

        /// <summary>
        /// Applies additional settings to a form.
        /// </summary>
        /// <param name="form">A reference to the form.</param>
        /// <param name="owner">Specifies the owner of the form.</param>
        private static void ApplyWindowSettings(SkinnedForm form, Control owner)
        {
            // Centring and the skin colour are applied only when there is no owner window. With an
            // owner, the form keeps its own settings.
            if (owner == null)
            {
                form.StartPosition = FormStartPosition.CenterScreen;
                form.SkinDesign.ApplyColorToAll(MainApplication.Configuration.SkinBaseColor);
            }
        }        

        #endregion

        #region SendImagesUsingSmtpServer

        /// <summary>
        /// Sends a collection of images via email using SMTP method.
        /// </summary>
        /// <param name="imagePaths">Contains the paths of the images files to attach.</param>
        /// <param name="owner">The window of the hosting form.</param>
        private static void SendImagesUsingSmtpServer(string[] imagePaths, Control owner)
        {
            // If no default account is configured, the user picks one. Cancelling that choice ends
            // the send.
            SmtpAccount smtpAccount = MainApplication.Configuration.DefaultEmailAccount;

            MailMessage mailMessage = null;
            EmailRecipientsEditDialog emailEditWindow = null;
            EmailSendDialog emailSendDialog = null;
            SmtpAccountSelectionWindow smtpEditWindow = null;

            try
            {
                if (smtpAccount == null)
                {
                    smtpEditWindow = new SmtpAccountSelectionWindow();
                    ApplyWindowSettings(smtpEditWindow, owner);
                    DialogResult result1 = smtpEditWindow.ShowDialog(owner);

                    if (result1 == DialogResult.OK)
                    {
                        smtpAccount = smtpEditWindow.SelectedAccount;
                    }
                    else
                    {
                        return;
                    }
                }

                // An OK result with no selected account also sends nothing.
                if (smtpAccount != null)
                {
                    mailMessage = new MailMessage();

                    // Let the user choose email recipients
                    emailEditWindow = new EmailRecipientsEditDialog();
                    ApplyWindowSettings(emailEditWindow, owner);

                    DialogResult result2 = emailEditWindow.ShowDialog(owner);
                    if (result2 == DialogResult.OK)
                    {
                        // Recipient types other than To, CC and BCC are ignored. An address the
                        // collections cannot parse throws out of this method, and the finally
                        // block still runs.
                        foreach (RecipientData recipient in emailEditWindow.Recipients)
                        {
                            switch (recipient.RecipientType)
                            {
                                case RecipientType.To:
                                    mailMessage.To.Add(recipient.Address);
                                    break;
                                case RecipientType.CC:
                                    mailMessage.CC.Add(recipient.Address);
                                    break;
                                case RecipientType.BCC:
                                    mailMessage.Bcc.Add(recipient.Address);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        return;
                    }

                    // Initialize email information
                    mailMessage.Subject = CreateSubjectLineMessage(imagePaths.Length);
                    // This body is HTML, unlike the plain-text body used for MAPI.
                    mailMessage.Body = CreateMailBodyMessage(imagePaths, true);
                    mailMessage.IsBodyHtml = true;
                    mailMessage.BodyEncoding = Encoding.ASCII;

                    Attachment attachment;
                    foreach (string fileName in imagePaths)
                    {
                        // Each attachment opens its file. The files stay open until the message is
                        // disposed in the finally block.
                        attachment = new Attachment(fileName);
                        mailMessage.Attachments.Add(attachment);
                    }

                    // Send email
                    emailSendDialog = new EmailSendDialog(smtpAccount, mailMessage);
                    ApplyWindowSettings(emailSendDialog, owner);
                    // The dialog sends the message with the chosen account.
                    emailSendDialog.ShowDialog(owner);
                }
            }
            finally
            {
                // Disposing the message disposes its attachments and releases the image files.
                // That must happen before ClearResizedImages so those files can be deleted.
                if (smtpEditWindow != null)
                {
                    smtpEditWindow.Dispose();
                }

                if (emailEditWindow != null)
                {
                    emailEditWindow.Dispose();
                }

                if (emailSendDialog != null)
                {
                    emailSendDialog.Dispose();
                }

                if (mailMessage != null)
                {
                    mailMessage.Dispose();
                }

                // Runs whether the send succeeded, failed or was cancelled.
                ClearResizedImages();
            }
        }

        #endregion

        #region SendImagesUsingOffice

        /// <summary>
        /// Sends a collection of images via email using Simple MAPI method.
        /// </summary>
        /// <param name="imagePaths">Contains the paths of the images files to attach.</param>
        /// <param name="owner">The window of the hosting form.</param>
        private static void SendImagesUsingMapi(string[] imagePaths, Control owner)            
        {
            // Ready email info
            string _subject = CreateSubjectLineMessage(imagePaths.Length);
            // The plain-text body is used here because the mail client receives the text as it is.
            string _body = CreateMailBodyMessage(imagePaths);

            // Start email client
            MapiMailComposer mailCompositor = new MapiMailComposer(_subject, _body);
            // Failures are reported through this event rather than as exceptions from ShowDialog.
            mailCompositor.MapiDialogError += new EventHandler<MapiDialogErrorEventArgs>(OnMapiMailCompositorError);
            mailCompositor.Files.AddRange(imagePaths);
            mailCompositor.ShowDialog(owner);
        }

        #endregion

        #region OnMapiMailCompositorError

        private static void OnMapiMailCompositorError(object sender, MapiDialogErrorEventArgs e)
        {
            MapiMailComposer mailCompositor = sender as MapiMailComposer;
            if (mailCompositor != null)
            {
                // The event can arrive on another thread. It is re-raised on the owner's thread
                // before any message box is shown.
                if (mailCompositor.Owner != null && mailCompositor.Owner.InvokeRequired)
                {
                    mailCompositor.Owner.Invoke(new EventHandler<MapiDialogErrorEventArgs>(OnMapiMailCompositorError), new object[] { sender, e });
                    return;
                }

                MessageBoxButtons buttons = MessageBoxButtons.OK;
                string message = String.Format("Unable to send email.\r\nError: {0}", e.Message);
                // A Yes/No choice is only offered when FailoverToMapi is set in the configuration.
                if (MainApplication.Configuration.FailoverToMapi)
                {
                    buttons = MessageBoxButtons.YesNo;
                    message += "\r\n\r\nWould you like to use the Simple MAPI method?";
                }

                DialogResultType result = MsgBox.Show(
                    message, 
                    "Error Sending Email",
                    buttons,
                    MessageBoxIcon.Error,
                    mailCompositor.Owner);

                if (result == DialogResultType.Yes)
                {
                    // The composer's file list is copied to an array because
                    // SendImagesUsingSmtpServer takes string[].
                    string[] files = new string[mailCompositor.Files.Count];
                    mailCompositor.Files.CopyTo(files);
                    // Sends the same files through SendImagesUsingSmtpServer, which asks again for
                    // an account and recipients.
                    SendImagesUsingSmtpServer(files, mailCompositor.Owner);
                }
            }
        }

        #endregion

        #region CreateSubjectLineMessage

        /// <summary>
        /// Creates the subject line of an email according to the number of images to send.
        /// </summary>
        /// <param name="numberOfImages">The number of images to send as email attachments.</param>
        /// <returns>Returns the subject of an email message.</returns>
        private static string CreateSubjectLineMessage(int numberOfImages)
        {
            // 1 gives "1 file attached" and 3 gives "3 files attached".
            string filesCountMessage = numberOfImages > 1 ? "files" : "file";
            return String.Format("{0} {1} attached", numberOfImages, filesCountMessage);
        }

        #endregion

        #region CreateMailBodyMessage

        /// <summary>
        /// Creates the body of an email message.
        /// </summary>
        /// <param name="imagePaths">Contains the paths of the images files to attach.</param>
        /// <returns>Returns the body of an email message.</returns>
        private static string CreateMailBodyMessage(string[] imagePaths)
        {
            return CreateMailBodyMessage(imagePaths, false);
        }

        #endregion

        #region CreateMailBodyMessage

        /// <summary>
        /// Creates the body of an email message.
        /// </summary>
        /// <param name="imagePaths">Contains the paths of the images files to attach.</param>
        /// <param name="html">Specifies whether to use HTML format or plain text format.</param>
        /// <returns>Returns the body of an email message.</returns>
        private static string CreateMailBodyMessage(string[] imagePaths, bool html)
        {
            StringBuilder result = new StringBuilder();
            if (html)
            {
                result.Append("<HTML><BODY>");
            }

            string verb = imagePaths.Length > 1 ? "are" : "is";
            string files = imagePaths.Length > 1 ? "files" : "file";

            // With two files this yields "Please see the attached files. The following files are
            // added: a.jpg, b.jpg".
            result.AppendFormat("Please see the attached {0}. The following {0} {1} added: ", files, verb);
            int i = 0;
            foreach (string fileName in imagePaths)
            {
                result.Append(Path.GetFileName(fileName));
                i++;
                // At most five names are listed. With seven files, the first five are followed by
                // "...".
                if (i >= 5)
                {
                    result.Append("...");
                    break;
                }
                else if (i != imagePaths.Length)
                {
                    result.Append(", ");
                }
            }

            if (html)
            {
                result.Append(".<BR /><BR />");
            }
            else
            {
                result.Append(". ");
            }

            if (html)
            {
                result.Append("With Regards,<BR />");
                // The link wraps the signature text appended below.
                result.Append("<BR /><A title=\"Visit TalteNia Home Page\" href=\"http://www.taltenia.example\" target=_blank>");
            }
            else
            {
                // Plain text uses "\n" breaks where the HTML version uses <BR />.
                result.Append("\n\n");
                result.Append("With Regards, \n");
                result.Append("\n");
            }

            result.Append("TalteNia");
            if (html)
            {
                result.Append("</A></BODY></HTML>");
            }

            return result.ToString();
        }

        #endregion

        #region PerformResize

        /// <summary>
        /// Resizes a collection of images.
        /// </summary>
        /// <param name="imagePaths">Contains the paths of the images files to attach.</param>
        /// <param name="destinationFolderPath">The path to the destination directory.</param>
        /// <param name="imageSize">The size of the target images.</param>
        /// <param name="owner">The window of the hosting form.</param>
        /// <param name="setWatermark">Specifies whether to set the watermark; if not set in the configuration file, only the required images are processed.</param>
        /// <returns>Returns the collection of the new resized images.</returns>
        private static string[] PerformResize(string[] imagePaths, string destinationFolderPath, Size imageSize, Control owner, bool setWatermark)
        {
            Dictionary<string, string> fileList = new Dictionary<string, string>();
            // Every image is fitted to the same target size.
            ThumbnailAttributes attr = new ThumbnailAttributes(imageSize, ThumbnailFitTypes.Resize);
            attr.LeaveEmptyRegions = false;

            string[] newPaths = new string[imagePaths.Length];

            for (int i = 0; i < imagePaths.Length; i++)
            {
                // Names are unique within this batch only. Two x.jpg sources become x.jpg and
                // x-1.jpg in the folder.
                string baseFileName = OverrideFilenameConflicts(fileList, Path.GetFileName(imagePaths[i]), 0);

                fileList.Add(baseFileName, baseFileName);

                string destinationPath = Path.Combine(destinationFolderPath, baseFileName);
                // The watermark is stamped on the resized bitmap before it is encoded, so the
                // saved copy carries it.
                Bitmap original = ThumbnailCreator.FromFile(imagePaths[i], attr);
                if (setWatermark)
                {
                    Watermark.Set(original);
                }

                ImageEditor ed = new ImageEditor(original);
                // The encoder is taken from the decoded image format, or from the file extension
                // if that fails. If neither matches, the whole batch is aborted with an exception.
                ImageCodecInfo encoder = ImagingHelpers.GetCodecFromFormat(original.RawFormat);
                if (encoder == null)
                {
                    encoder = ImagingHelpers.GetCodecFromFilename(imagePaths[i]);
                }
                if (encoder == null)
                {
                    throw new Exception("Unable to resize source image. Source image not in a supported image format.");
                }
                EncoderParameters ep = null;
                {
                    // A false result abandons the batch and returns null. Copies already written
                    // in this call stay in the folder.
                    if (!MainApplication.FillFormatParameters(encoder, owner, out ep))
                    {
                        return null;
                    }
                }
                ed.SaveImage(destinationPath, null, encoder, false, ep);
                // The result keeps the input order, so newPaths[i] is the copy of imagePaths[i].
                newPaths[i] = destinationPath;

                original.Dispose();
                ed.Dispose();
            }

            return newPaths;
        }

        #endregion

        #region ProcessWatermark

        /// <summary>
        /// Sets the watermark onto a collection of images and copies the changes into a destination folder.
        /// </summary>
        /// <param name="imagePaths">The collection of the paths of the images.</param>
        /// <param name="destinationFolderPath">The path of the destination folder containing the new resized pictures.</param>
        /// <param name="owner">The window of the hosting form.</param>
        /// <returns>Returns the collection of files containing the watermark.</returns>
        private static string[] ProcessWatermark(string[] imagePaths, string destinationFolderPath, Control owner)
        {
            Dictionary<string, string> fileList = new Dictionary<string, string>();
            string[] newPaths = new string[imagePaths.Length];

            for (int i = 0; i < imagePaths.Length; i++)
            {
                // Names are unique within this batch only, using the same renaming as
                // PerformResize.
                string baseFileName = OverrideFilenameConflicts(fileList, Path.GetFileName(imagePaths[i]), 0);

                fileList.Add(baseFileName, baseFileName);

                string destinationPath = Path.Combine(destinationFolderPath, baseFileName);
                // The copy overwrites any existing file of that name in the folder.
                File.Copy(imagePaths[i], destinationPath, true);

                Bitmap original = (Image.FromFile(imagePaths[i]) as Bitmap);
                // The image is decoded from the source path, and the watermarked result is written
                // over the copy.
                Watermark.Set(original);

                ImageEditor ed = new ImageEditor(original);
                ImageCodecInfo encoder = ImagingHelpers.GetCodecFromFormat(original.RawFormat);
                if (encoder == null)
                {
                    encoder = ImagingHelpers.GetCodecFromFilename(imagePaths[i]);
                }
                if (encoder == null)
                {
                    throw new Exception("Unable to resize source image. Source image not in a supported image format.");
                }
                EncoderParameters ep = null;
                {
                    // A false result abandons the batch and returns null, so the caller sends
                    // nothing.
                    if (!MainApplication.FillFormatParameters(encoder, owner, out ep))
                    {
                        return null;
                    }
                }
                ed.SaveImage(destinationPath, null, encoder, false, ep);
                newPaths[i] = destinationPath;

                original.Dispose();
                ed.Dispose();

                newPaths[i] = destinationPath;
            }

            return newPaths;
        }

        #endregion

        #region OverrideFilenameConflicts

        /// <summary>
        /// Build a filename so as not to conflict with existing files.
        /// </summary>
        /// <param name="list">The collection of file paths.</param>
        /// <param name="fileName">The base filename.</param>
        /// <param name="similarFileIndex">The index of the similar file found.</param>
        /// <returns>The new filename.</returns>
        private static string OverrideFilenameConflicts(Dictionary<string, string> list, string fileName, int similarFileIndex)
        {
            string newFileName = fileName;
            // Index 0 tries the name as given. Higher indexes insert "-n" before the extension,
            // e.g. photo.jpg becomes photo-1.jpg and then photo-2.jpg.
            if (similarFileIndex > 0)
            {
                newFileName = String.Format("{0}-{1}{2}", Path.GetFileNameWithoutExtension(fileName), similarFileIndex, Path.GetExtension(fileName));
            }

            // Only names already in the list count as clashes. Files already on disk in the folder
            // are not checked.
            if (list.ContainsKey(newFileName))
            {
                // Each retry rebuilds from the original name, so suffixes never stack as
                // photo-1-1.jpg.
                return OverrideFilenameConflicts(list, fileName, ++similarFileIndex);
            }
            else
            {
                return newFileName;
            }
        }

        #endregion

        #region GetTemporaryDirectoryPath

        /// <summary>
        /// Gets the path of the temporary directory of the running application.
        /// </summary>
        /// <returns>The path to the temporary directory.</returns>
        private static string GetTemporaryDirectoryPath()
        {
            // This is a folder named "resz-" inside the user's temp path. SendImages and
            // ClearResizedImages both use it, so they always agree on the location.
            return Path.Combine(Path.GetTempPath(), "resz-");
        }

        #endregion

        #endregion        
    }
}
