/*
 * Holds the application-wide Configuration and a set of static helpers that the rest of the
 * program calls for shared UI work: exception reporting, temp file names, registry lookups,
 * printing, color picking, wallpaper, image encoder settings, backup and merge dialogs, window
 * geometry and launch counting. Print and color dialogs are created on first use and then reused,
 * so each call resets the state it needs before showing them. Helpers that may be called from
 * worker threads use Control.Invoke and pass object arrays so that results can come back to the
 * caller. HandleCmdLineArgument reads the argument at index i, hands the following arguments to
 * one handler per flag, and clears continueLoading for every flag it recognizes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections.Generic;
using Dranefen.BoxNetServices;
using Dranefen.General;

using Dranefen.GUI;
using Dranefen.GUI.Dialogs;
using Dranefen.General.Windows;
using Dranefen.Global.UsageStatistics;

using Dranefen.Global.Mail;
using Dranefen.General.Forms;
using Dranefen.General.Web;
using Dranefen.Global.ImageMerging;

using Dranefen.Global.Recommendation;
using Dranefen.Global.Globals.Resources;
using Dranefen.Thumbnails;


namespace Dranefen.Global
{
    /// <summary>
    /// Globals class for whole application
    /// </summary>
    public static partial class MainApplication
    {
        /// <summary>
        /// Shared by most helpers here. Changes made to it, such as window metrics or the launch
        /// count, are visible to every later call in the process.
        /// </summary>
        public static GlobalConfiguration Configuration = new GlobalConfiguration();

        public const string WebsiteLink = "http://www.product-site.example";
        public const string AddonsLink = "http://www.vendor.example/addons.html";
        public const string BuyLink = "http://www.vendor.example/premiumedition.html";
        public const string RecommendationFormLink= "http://www.vendor.example/recommendation.php";

                
        /// <summary>
        /// Read once when the type initializes. GetActiveVersionKey builds its registry path from
        /// this value.
        /// </summary>
        public static string ProductName = Application.ProductName;

  

        /// <summary>
        /// Created on the first exception and reused afterwards. Because of that, every property
        /// the report needs is set again on each call.
        /// </summary>
        private static ExceptionDialog exeptionDialog;     
        /// <summary>
        /// These caches count as empty while they are null or "". The getters read the registry
        /// again until they get a non-empty value.
        /// </summary>
        private static string appLocation;
        private static string appStage;
        private static readonly string appSettingsPath = System.IO.Path.Combine(Application.StartupPath, "user.cfg");
        /// <summary>
        /// Both dialogs are created lazily and kept for the rest of the process. They are not
        /// disposed here.
        /// </summary>
        private static Dranefen.GUI.Dialogs.PrintPreviewDialog printDialog;
        private static Dranefen.GUI.Dialogs.ColorDialog colorDialog;

        #region Exception

        /// <summary>
        /// The simpler overloads pass canIgnore as true and drop the abort flag that comes back.
        /// </summary>
        public static void ShowExceptionDialog(Exception e)
        {
            bool temp = false;
            ShowExceptionDialog(e,null,ref temp, true);
        }
        public static void ShowExceptionDialog(Exception e, Control owner)
        {
            bool temp = false;
            ShowExceptionDialog(e, owner, ref temp, true);
        }
        public static void ShowExceptionDialog(Exception e, ref bool requestedAbort,bool canIgnore)
        {
            ShowExceptionDialog(e,null,ref requestedAbort,canIgnore);
        }

        /// <summary>
        /// When owner belongs to another thread, the call is repeated on the UI thread through
        /// Invoke. The ref result comes back through args[2], because the reflective invoke copies
        /// by-ref values into the argument array. A null owner means no marshalling, so the dialog
        /// is shown on the calling thread.
        /// </summary>
        public static void ShowExceptionDialog(Exception e, Control owner, ref bool requestedAbort,bool canIgnore)
        {
            // exceptions may be thrown on non-UI thread
            if (owner != null && owner.InvokeRequired)
            {
                object[] args = new object[] { e, owner, requestedAbort, canIgnore };
                owner.Invoke(new ShowExeceptionDialogDelegate(ShowExceptionDialog), args);
                requestedAbort = (bool) args[2];
            } else
            {
                if (exeptionDialog == null)
                {
                    // canIgnore reaches the dialog's constructor only when the dialog is first
                    // created. The abort result below uses the canIgnore of the current call.
                    exeptionDialog = new ExceptionDialog(canIgnore);
                }
               exeptionDialog.UniqueID=  Configuration.UniqueID;
               exeptionDialog.UniqueProcessID = UsageStatisticsManager.UniqueProcessID;
               exeptionDialog.ProdcutId = UsageStatisticsManager.ProductID;
               exeptionDialog.Exception = e;
               InvokeManager.ShowDialogForm(exeptionDialog);
               // Worked values: if canIgnore is false, the result is always true. If canIgnore is
               // true and the user chose Abort, it is true. If canIgnore is true and the user
               // chose anything else, it is false.
               requestedAbort = !canIgnore | exeptionDialog.DialogResult == DialogResult.Abort;
            }
            
        }


        #endregion

        #region Temp Files

        public static string GetTempFileName()
        {
            return GetTempFileName(null);
        }
        /// <summary>
        /// Example: with the option on, "C:\pics\a.jpg" gives "C:\pics\a.jpg.tmp", which is only a
        /// name and is not created. Otherwise Path.GetTempFileName creates a zero-byte file in the
        /// user temp folder and returns its path. A null or empty source always takes the
        /// temp-folder route.
        /// </summary>
        public static string GetTempFileName(string sourceFilename)
        {
            string filename = (!string.IsNullOrEmpty(sourceFilename) && Configuration.UseSameFolderForTempFiles)
                     ? string.Format("{0}.tmp", sourceFilename)
                     : System.IO.Path.GetTempFileName();
                return filename;
        }

        #endregion

        #region Application Version and Stage

        /// <summary>
        /// Reads from the active version key. There is no catch here, so a missing key surfaces as
        /// an exception to the caller.
        /// </summary>
        public static string ApplicationLocation
        {
            get
            {
                if (string.IsNullOrEmpty(appLocation))
                {
                    RegistryKey softwarePointer = GetActiveVersionKey();
                    appLocation = softwarePointer.GetValue("ApplicationLocation") as string;
                }
                return appLocation;
            }
        }

        /// <summary>
        /// Any failure returns "Undefined" without caching it, so the next read tries the registry
        /// again. A missing "Stage" value leaves null, which is returned and retried next time.
        /// </summary>
        public static string ApplicationStage
        {
            get
            {
                if (string.IsNullOrEmpty(appStage))
                {
                    try
                    {
                        RegistryKey softwarePointer = GetActiveVersionKey();
                        appStage = softwarePointer.GetValue("Stage") as string;
                    }catch
                    {
                        return "Undefined";
                    }
                }
                return appStage;
            }
        }

        /// <summary>
        /// OpenSubKey opens keys read-only and returns null when a key is absent. Then GetValue on
        /// the first key throws NullReferenceException. The returned key is left open for the
        /// caller.
        /// </summary>
        public static RegistryKey GetActiveVersionKey()
        {
            string temp;
            // If ProductName is "Dranefen Photo Visions X", product is "X". The ActiveVersion
            // value is then read from "SOFTWARE\Dranefen Solutions\Dranefen Photo Visions X". With
            // ActiveVersion "v", the returned key is "Software\Dranefen
            // Solutions\X\v\InstalledVersions". The two paths use different product segments.
            string product = ProductName.Replace("Dranefen Photo Visions ", string.Empty);    
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Dranefen Solutions\Dranefen Photo Visions " + product);
            temp = key.GetValue("ActiveVersion") as string;
            // If ActiveVersion is missing, temp is null and string.Format inserts an empty
            // segment, giving "...\X\\InstalledVersions".
            RegistryKey key2 = Registry.LocalMachine.OpenSubKey(string.Format(@"Software\Dranefen Solutions\{0}\{1}\InstalledVersions", product, temp));
            return key2;
        }

        #endregion

        #region Print Dialog

        public static void ShowPrintDialog(Bitmap image, string documentName, IWin32Window owner)
        {
            ShowPrintDialogInternal(image, documentName,owner);
        }

        public static void ShowPrintDialog(List<Image> images, string documentName, IWin32Window owner)
        {
            ShowPrintDialogInternal(images, documentName, owner);
        }

        public static void ShowPrintDialog(string imagePath, string documentName, IWin32Window owner)
        {
            ShowPrintDialogInternal(imagePath,documentName,owner);
        }

        public static void ShowPrintDialog(List<string> images, string documentName, IWin32Window owner)
        {
            ShowPrintDialogInternal(images, documentName, owner);
        }
        /// <summary>
        /// Keys and thumbnails travel with their image-request handler inside one argument object,
        /// so every overload can share the single object parameter of ShowPrintDialogInternal.
        /// </summary>
        public static void ShowPrintDialog(List<object> keys, Dranefen.GUI.Dialogs.PrintPreviewDialog.ImageRequestHandler handler, string documentName, IWin32Window owner)
        {
            ShowPrintDialogInternal(new KeysPrintArguments(keys, handler), documentName, owner);
        }
        public static void ShowPrintDialog(Dictionary<object, Image> thumbnails, Dranefen.GUI.Dialogs.PrintPreviewDialog.ImageRequestHandler handler, string documentName, IWin32Window owner)
        {
            ShowPrintDialogInternal(new ThumbnailsPrintArguments(thumbnails, handler), documentName, owner);
        }
        

        /// <summary>
        /// Nothing happens unless at least one printer is installed. The skin color is applied
        /// again on every call, so configuration changes reach the reused dialog.
        /// </summary>
        private static void ShowPrintDialogInternal(object data, string documentName, IWin32Window owner)
        {
            if (CheckAvailablePrinters(owner))
            {
                if (printDialog == null)
                {
                    printDialog = new Dranefen.GUI.Dialogs.PrintPreviewDialog();
                }
                printDialog.SkinDesign.ApplyColorToAll(Configuration.SkinBaseColor);

                // A Bitmap matches the Image branch. Data of any other type reaches ShowDialog
                // without a SetImage call.
                if (data is Image)
                {
                    printDialog.SetImage(data as Image);
                } else if (data is List<Image>)
                {
                    printDialog.SetImage(data as List<Image>);
                }else if (data is string)
                {
                    printDialog.SetImage(data as string);
                } else if (data is List<string>)
                {
                    printDialog.SetImage(data as List<string>);
                }else if (data is KeysPrintArguments)
                {
                    KeysPrintArguments keysArguments = data as KeysPrintArguments;
                    printDialog.SetImage(keysArguments.GetKeys(), keysArguments.GetHandler());
                }else if (data is ThumbnailsPrintArguments)
                {
                    ThumbnailsPrintArguments thumbnailsArguments = data as ThumbnailsPrintArguments;
                    printDialog.SetImage(thumbnailsArguments.GetThumbnails(), thumbnailsArguments.GetHandler());
                } 
                printDialog.DocumentName = documentName;
                printDialog.ShowDialog(owner);
            }
        }


        #endregion

        #region Color Dialog

        public static Color ShowColorDialog(Color selectedColor, IWin32Window owner)
        {
            return ShowColorDialog(selectedColor, true, owner);
        }

        /// <summary>
        /// Custom colors are hooked up only once, when the dialog is created. Any result other than
        /// OK returns Color.Empty, so callers detect a cancel with IsEmpty.
        /// </summary>
        public static Color ShowColorDialog(Color selectedColor,bool allowColorTransparency, IWin32Window owner)
        {
            if (colorDialog == null)
            {
                colorDialog = new Dranefen.GUI.Dialogs.ColorDialog();
                colorDialog.UseGlobalCustomColors();
            }

            colorDialog.Color = selectedColor;
            colorDialog.AllowColorTransparency = allowColorTransparency;
            if (colorDialog.ShowDialog(owner) == DialogResult.OK)
            {
                return colorDialog.Color;
            }

            return Color.Empty;
        }
        #endregion



        #region Wallpaper

        public static void SetWallpaper(string file, Control owner)
        {
            // The default style is Centered.
            SetWallpaper(file, Wallpaper.Style.Centered, owner);
        }

        public static void SetWallpaper(string file, Wallpaper.Style style, Control owner)
        {
            try
            {
               if (MsgBox.Show(string.Format(Globals.Resources.UIStrings.ContinueToSetWallpaper, file), Globals.Resources.UIStrings.Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question, owner) == DialogResultType.Yes)
               {
                   // new Uri throws for a relative path. That exception, like any other here, is
                   // caught and its message shown in the failure box.
                   Wallpaper.Set(new Uri(file), style);
               }
            }
            catch (Exception e)
            {

                MsgBox.Show(string.Format(Globals.Resources.UIStrings.SetWallpaperIsUnaviliable, e.Message), Globals.Resources.UIStrings.SetWallpaperFailed, MessageBoxButtons.OK, MessageBoxIcon.Error, owner);
            }
        }
        
        #endregion



        /// <summary>
        /// owner is cast with "as", so a window that is not a Control shows the message without an
        /// owner. The result is false only when the installed printer count is zero.
        /// </summary>
        public static bool CheckAvailablePrinters(IWin32Window owner)
        {
            // if there are no printers installled, print dialog will throw an exception
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                // show error message
                DialogResultType result = MsgBox.Show(Globals.Resources.UIStrings.NoPrintersAreInstalled, Globals.Resources.UIStrings.PrintFail, MessageBoxButtons.OK, MessageBoxIcon.Information, owner as Control);
                return false;
            }
            return true;
        }



        /// <summary>
        /// Fills the encoding parameters if required
        /// </summary>
        /// <param name="codecInfo">Information about the codec</param>
        /// <param name="parameters">The resulted parameters</param>
        /// <returns>True if parametets was filled correctly. False when the user cancels to enter the settings</returns>
        public static bool FillFormatParameters(ImageCodecInfo codecInfo, Control owner, out EncoderParameters parameters)
        {
            // exceptions may be thrown on non-UI thread
            if (owner != null && owner.InvokeRequired)
            {
                // An out parameter cannot cross Invoke, so slot 0 carries the parameters and slot
                // 1 the success flag. Slot 1 is preset to false so the unboxing at the return
                // never meets null.
                object[] results = new object[2];
                results[1] = false;
                object[] args = new object[] { codecInfo, owner, results };
                owner.Invoke(new FillFormatParametersDelegate(FillFormatParametersInvoked), args);
                parameters = results[0] as EncoderParameters;
                return (bool) results[1];
            }
            // On the UI thread, or with a null owner, the work runs directly.
            return FillFormatParametersInternal(codecInfo, owner, out parameters);
        }
        /// <summary>
        /// Three JPEG cases: RememberJPEGQualityForThisSession true gives DefaultJPEGQuality. If it
        /// is false and AskForJpegQuality is true, the dialog value is used, and a cancel returns
        /// false with parameters left null. If both are false, DefaultJPEGQuality is used. TIFF
        /// gets LZW compression. Every other format returns true with null parameters, meaning no
        /// encoder settings.
        /// </summary>
        private static bool FillFormatParametersInternal(ImageCodecInfo codecInfo, Control owner, out EncoderParameters parameters)
        {
            parameters = null;
            if (codecInfo.FormatID == ImageFormat.Jpeg.Guid)
            {
                long quality = 100L;
                // setting jpeg quality
                if (!Configuration.RememberJPEGQualityForThisSession)
                {
                    // ask for quality only if the user want
                    if (Configuration.AskForJpegQuality)
                    {
                        JPEGQualityParamsDialog dialog = new JPEGQualityParamsDialog();
                        // CenterParent places the dialog over the owner passed to ShowDialog.
                        dialog.StartPosition = FormStartPosition.CenterParent;
                        dialog.ShowDialog(owner);
                        if (dialog.DialogResult == DialogResult.OK)
                        {
                            quality = dialog.QualityFactor;
                        }else
                        {
                            // user cancelled
                            return false;
                        }
                    }else
                    {
                        // do not ask for quality - use default
                        quality = Configuration.DefaultJPEGQuality;
                    }
                }else
                {
                    // remember quality factor - use the default value of the configurations
                    quality = Configuration.DefaultJPEGQuality;
                }

                // Create an EncoderParameters object.
                parameters = new EncoderParameters(1);
                // Save the bitmap as a JPEG file with quality level 
                EncoderParameter myEncoderParameter = new EncoderParameter(Encoder.Quality, quality);
                // For the JPEG encoder, the GDI+ quality value ranges from 0 to 100.
                parameters.Param[0] = myEncoderParameter;
            }else if (codecInfo.FormatID  == ImageFormat.Tiff.Guid)
            {
                // Create an EncoderParameters object.
                parameters = new EncoderParameters(1);
                // Save the bitmap as a TIFF file with the maximum compression
                EncoderParameter myEncoderParameter = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionLZW);
                parameters.Param[0] = myEncoderParameter;
            }
            return true;
        }

        /// <summary>
        /// Runs on the UI thread through FillFormatParametersDelegate and writes both results into
        /// the caller's array, so FillFormatParameters can read them after Invoke returns.
        /// </summary>
        private static void FillFormatParametersInvoked(ImageCodecInfo codecInfo, Control owner, object[] results)
        {
            EncoderParameters parameters;
            bool filled = FillFormatParametersInternal(codecInfo, owner, out parameters);
            results[0] = parameters;
            results[1] = filled;
        }

        #region Upgrade Dialog in version 1.6

        /// <summary>
        /// This method is called when the features is disabled. It checks, if custom settings
        /// are set to show the upgrade-now dialog, and shows such a dialog
        /// </summary>
        /// <param name="owner">The owner of the dialog</param>
        /// <param name="featureID">The featue that the dialog will show</param>
        public static void ShowUpgradeNowDialog(Control owner, int featureID,ref bool showDialog)
        {
            // This overload never forces the dialog.
            ShowUpgradeNowDialog(owner, featureID, ref showDialog,false);
        }

        /// <summary>
        /// This method is called when the features is disabled. It checks, if custom settings
        /// are set to show the upgrade-now dialog, and shows such a dialog
        /// </summary>
        /// <param name="owner">The owner of the dialog</param>
        /// <param name="featureID">The featue that the dialog will show</param>
        public static void ShowUpgradeNowDialog(Control owner, int featureID, ref bool showDialog,bool force)
        {
            // Continues only when the caller asks to show the dialog or when force is true.
            if (!force && !showDialog)
            {
                return;
            }

            if (owner != null && owner.InvokeRequired)
            {
                // update from non-ui thread
                object[] args = new object[] { showDialog, force };
                // The params overload of Invoke passes owner, featureID and args as three
                // arguments. The delegate type picks the object[] overload. Writes to args[0] on
                // the UI thread are visible here afterwards because the same array is shared.
                owner.Invoke(new ShowUpgradeNowDialogDelegate(InternaShowUpgradeNowDialog), owner, featureID, args);
                showDialog = (bool) args[0];
            }else
            {
                // update from UI thread
                InternaShowUpgradeNowDialog(owner, featureID,ref showDialog,force);
            }
        }

        /// <summary>
        /// Unpacks showDialog from slot 0 and force from slot 1, runs the ref overload, and stores
        /// the updated flag back into slot 0.
        /// </summary>
        public static void InternaShowUpgradeNowDialog(Control owner, int featureID, object[] parameters)
        {
            bool temp =(bool) parameters[0];
            InternaShowUpgradeNowDialog(owner,featureID,ref temp,(bool)parameters[1]);
            parameters[0] = temp;
        }

        public static void InternaShowUpgradeNowDialog(Control owner, int featureID, ref bool showDialog, bool force)
        {
        }

        #endregion

        #region Misc

        /// <summary>
        /// Example: with culture LCID 1033, this gives "uid=&lt;UniqueID&gt;&amp;lcid=1033". Values
        /// are inserted as they are, without URL encoding.
        /// </summary>
        public static string GetUserInfoQueryString()
        {
            return string.Format("uid={0}&lcid={1}",
                                 Configuration.UniqueID,
                                 Application.CurrentCulture.LCID);
        }


        public static void OpenAddonsLink(Control owner)
        {
            try
            {
                // Any failure to start the link is swallowed with no message.
                Process.Start(AddonsLink);
            }
            catch
            {
            }
        }
        /// <summary>
        /// owner must not be null: the finally block sets its cursor again after any error. The
        /// cursor is reset to Default, not to whatever it was before.
        /// </summary>
        public static void OpenLink(string link, Control owner)
        {
            try
            {
                owner.Cursor = Cursors.WaitCursor;
                Process.Start(new ProcessStartInfo(link));
            }
            catch (Exception e)
            {
                MsgBox.Show(string.Format(UIStrings.ExceptionWhileOpenLink,e.Message), UIStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, owner);
            }
            finally
            {
                owner.Cursor = Cursors.Default;
            }
        }

        public static void ShowHelp(Control owner)
        {
            // With no topic given, Introduction is used.
            ShowHelp(owner, ApplicationHelpTopics.Introduction);
        }

        public static void ShowHelp(Control owner, ApplicationHelpTopics topic)
        {
        }

        private static string GetHelpTopicsSectionString(ApplicationHelpTopics topic)
        {
            string s = null;
            // Each listed topic maps to one fixed section identifier. The view name in the result
            // is the same for every topic.
            switch (topic)
            {
                case ApplicationHelpTopics.View:
                    s = "TSVHelpEditView";
                    break;
                case ApplicationHelpTopics.Edit:
                    s = "TSVHelpEdit";
                    break;
                case ApplicationHelpTopics.Create:
                    s = "TSVHelpCreateView";
                    break;
                case ApplicationHelpTopics.Share:
                    s = "TSVHelpShareView";
                    break;
                case ApplicationHelpTopics.EditFiltersArtwork:
                    s = "TSVHelpEditFilterArtwork";
                    break;
                case ApplicationHelpTopics.EditMeta:
                    s = "TSVHelpEditMeta";
                    break;
                case ApplicationHelpTopics.EditHistory:
                    s = "TSVHelpEditHistory";
                    break;
                case ApplicationHelpTopics.EditCanvasCrop:
                    s = "TSVHelpEditCanvasCrop";
                    break;
                case ApplicationHelpTopics.EditCanvasResize:
                    s = "TSVHelpEditCanvasResize";
                    break;
                case ApplicationHelpTopics.EditCanvasRotate:
                    s = "TSVHelpEditCanvasRotate";
                    break;
                case ApplicationHelpTopics.ShareConnectToAccount:
                    s = "TSVHelpShareConnectToAccount";
                    break;
                case ApplicationHelpTopics.ShareExploreCategories:
                    s = "TSVHelpShareExploreCategories";
                    break;
                case ApplicationHelpTopics.ShareSearchDatabase:
                    s = "TSVHelpShareSearchDatabase";
                    break;
                case ApplicationHelpTopics.ShareShowDetails:
                    s = "TSVHelpShareShowDetails";
                    break;
                case ApplicationHelpTopics.CreateStartProject:
                    s = "TSVHelpCreateNew";
                    break;
                case ApplicationHelpTopics.CreateManagePages:
                    s = "TSVHelpCreateManagePages";
                    break;
                case ApplicationHelpTopics.CreateManageLayers:
                    s = "TSVHelpCreateManageLayers";
                    break;
                case ApplicationHelpTopics.CreatePreviewPanel:
                    s = "TSVHelpCreatePreviewPanel";
                    break;
                case ApplicationHelpTopics.ViewLocal:
                    s = "TSVHelpViewLocal";
                    break;
                case ApplicationHelpTopics.ViewAlbums:
                    s = "TSVHelpViewAlbums";
                    break;
                case ApplicationHelpTopics.ViewSearch:
                    s = "TSVHelpViewSearch";
                    break;
                case ApplicationHelpTopics.ViewShowroom:
                    s = "TSVHelpViewShowroom";
                    break;
                case ApplicationHelpTopics.ViewSlideshow:
                    s = "TSVHelpViewSlideshow";
                    break;
                case ApplicationHelpTopics.ViewImageViewer:
                    s = "TSVHelpViewImageViewer";
                    break;
                case ApplicationHelpTopics.ApplicationPreferences:
                    s = "TSVHelpPreferences";
                    break;
                case ApplicationHelpTopics.Introduction:
                default:
                    break;
            }
            // Introduction and any topic not listed fall back to the full services section.
            // EditMeta gives "#!view=TSV2012HELPFormat&&section=TSVHelpEditMeta".
            if (string.IsNullOrEmpty(s))
            {
                s = "TSVHelpFullServices";
            }
            return string.Format("#!view={0}&&section={1}", "TSV2012HELPFormat", s);
        }

        #endregion

        #region Backup Dialog

        /// <summary>
        /// Shows backup dialog for multiple batch of files. This method is not recommened
        /// as it does not handle good DropDataProvider. Use the method that takes array of
        /// files instead.
        /// </summary>
        /// <remarks>Use ShowBackupDialog(Control owner, string[] files) instead</remarks>
        public static void ShowBackupDialog(Control owner, string[] folders, string[] patterns, bool includeSubfolders)
        {
            // Files from all folders are appended in order with no duplicate removal. Overlapping
            // folders searched with subfolders can therefore list a file twice. includeSubfolders
            // picks AllDirectories over TopDirectoryOnly.
            List<string> files = new List<string>();
            foreach (string folder in folders)
            {
                files.AddRange(Files.ListFilesRaw(folder, patterns, includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
            }

            ShowBackupDialog(owner, files.ToArray());
        }

        public static void ShowBackupDialog(Control owner, string folder, string[] patterns, bool includeSubfolders)
        {
            // Same as the multi-folder overload, for a single folder.
            ShowBackupDialog(owner, Files.ListFilesRawToArray(folder, patterns, includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
        }

        /// <summary>
        /// Shows backup dialog for multiple batch of files
        /// </summary>
        public static void ShowBackupDialog(Control owner, string[] files)
        {
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // after the modal loop returns.
            BackupDialog dialog = new BackupDialog(files);
            dialog.ShowDialog(owner);
            dialog.Dispose();
        }
        #endregion


        // handles the program arguments received from command line
        public static bool HandleCmdLineArgument(string[] args, ref int i, ref bool continueLoading)
        {
            // When a flag is recognized, i is advanced past it, the handler reads the arguments
            // that follow, and continueLoading is set to false. An unrecognized argument leaves i
            // unchanged and returns false.
            bool handled = true;
            string param = args[i].Trim();
            switch (param) // switch check if the process should be continued
            {
                case Constants.flagPrintWithPrint:
                    // The handler gets the index by value, so i stays on the sub-command. Example:
                    // {print flag, single-file flag, "a.jpg"} with i=0 leaves i=1 while the
                    // handler reads args[1] and args[2].
                    i++;
                    // Despite its name, this handler opens the print dialog for the named file or
                    // list.
                    handle_cmdline_SEND_TO_MAIL(args, i);
                    continueLoading = false;
                    break;
                case Constants.flagSendToMail:
                    // The same as i++: temp and i both point at the sub-command after the flag.
                    int temp = i + 1;
                    i = temp;
                    // Despite its name, this handler mails the named image or list.
                    handle_cmdline_PRINT(args, temp);
                    continueLoading = false;
                    break;
                case Constants.flagMerge:
                    i++;
                    // Merge and backup take i by ref, so i ends past the arguments they used.
                    handle_cmdline_MERGE(args, ref i);
                    continueLoading = false;
                    break;
                case Constants.flagBackup:
                    i++;
                    handle_cmdline_BACKUP(args, ref i);
                    continueLoading = false;
                    break;
                default:
                    // does nothing
                    handled = false;
                    break;
            }

            return handled;
        }
        /// <summary>
        /// The thumbnail quality is copied from configuration before any printing. A single file is
        /// read from args[startingIndex+1], and a missing argument throws IndexOutOfRangeException.
        /// An unknown sub-command does nothing.
        /// </summary>
        private static void handle_cmdline_SEND_TO_MAIL(string[] args, int startingIndex)
        {
            ThumbnailsManager.ThumbnailsQuality = Configuration.ThumbnailsQuality;

            string[] files = null;
            string command = args[startingIndex].Trim();
            switch (command)
            {
                case Constants.sendSingleFile: // single file
                    int i = startingIndex + 1;
                    string[] temp = new string[1]{args[i]};
                    print_the_list(temp);
                    break;
                case Constants.sendList:  // list
                    // A null or empty list shows an information box with no owner and stops.
                    files = Files.LoadListFromTemp(args[++startingIndex]);
                    if (files == null || files.Length == 0)
                    {
                        MsgBox.Show(UIStrings.SendToMailLoadListAnnouncement, UIStrings.SendToMailTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    print_the_list(files);
                    break;
                default:
                    // do nothing
                    break;
            }
        }
        /// <summary>
        /// The sub-command at args[i] chooses a single image or a list file at args[i+1]. In both
        /// cases the images go to ImageMailer.SendImages with a null second argument. Any other
        /// sub-command does nothing.
        /// </summary>
        private static void handle_cmdline_PRINT(string[] args, int i)
        {
            if (args[i].Trim() == Constants.flagSendSingleImage)
            {
                string image = args[i+1];
                string[] temp = new string[1] { image };
                ImageMailer.SendImages(temp, null);
            }else if (args[i].Trim() == Constants.flagSendList)
            {
                // load list 
                string[] list = Files.LoadListFromTemp(args[i + 1]);
                // This check is the same as "null or empty".
                if (list==null || (list != null && list.Length == 0)) {
                    MsgBox.Show(UIStrings.SendToMailLoadListAnnouncement, UIStrings.SendToMailTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                ImageMailer.SendImages(list, null);
            }
        }
        /// <summary>
        /// Scans forward until a list creates the dialog or the arguments run out, and skips
        /// unknown tokens. The TIFF option affects the format only if it appears before the list.
        /// Example: {forceTiff, formatTiff, sendList, "t.lst"} from i=0 sets TIFF at i=1, builds
        /// the dialog at i=3, and exits with i=4.
        /// </summary>
        private static void handle_cmdline_MERGE(string[] args, ref int i)
        {
            
            ImageFormat format = null;
            ImageMergingDialog dialog = null;
            // read the entire arguments list until the image is found
            while (i <args.Length && dialog == null)
            {
                string cmd = args[i].Trim();
                switch (cmd)
                {
                    case Constants.forceTiff:
                        // The value after the option is consumed even when it is not the TIFF
                        // format name. In that case format stays null.
                        string changeFormat = args[++i].Trim();
                        if (changeFormat != null && changeFormat == Constants.formatTiff)
                        {
                            format = ImageFormat.Tiff;
                        }
                        break;
                    case Constants.flagSendList:
                        string[] files = Files.LoadListFromTemp(args[++i]);
                        if (files == null || files.Length == 0)
                        {
                            MsgBox.Show(UIStrings.SendToMailLoadListAnnouncement, UIStrings.SendToMailTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        dialog = new ImageMergingDialog(format, files);
                        break;
                }
                i++;
            }
            

            if (dialog != null)
            {
                dialog.ShowInTaskbar = true;
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dialog.SkinDesign.ApplyColorToAll(Configuration.SkinBaseColor);
                // Application.Run makes the dialog the main form of a new message loop on this
                // thread and returns when it closes.
                Application.Run(dialog);
            }
        }
        /// <summary>
        /// Works like the merge scan. The first single-file or list token builds the dialog, and
        /// later arguments are left for the caller through i.
        /// </summary>
        private static void handle_cmdline_BACKUP(string[] args, ref int i)
        {
            BackupDialog dialog = null;
            while (i < args.Length && dialog==null)
            {
                string cmd = args[i].Trim();
                switch (cmd)
                {
                    case Constants.sendSingleFile:
                        string[] list = new string[1];
                        list[0] = args[++i];
                        dialog = new BackupDialog(list);
                        break;
                    case Constants.sendList:
                        string[] listi = Files.LoadListFromTemp(args[++i]);
                        if (listi == null || listi.Length == 0)
                        {
                            MsgBox.Show(UIStrings.SendToMailLoadListAnnouncement, UIStrings.SendToMailTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        dialog = new BackupDialog(listi);
                        break;
                }
                i++;
            }

            if (dialog != null)
            {
                dialog.ShowInTaskbar = true;
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dialog.SkinDesign.ApplyColorToAll(Configuration.SkinBaseColor);
                Application.Run(dialog);
            }
        }

        // print the specified list of images / read the list from the temp file
        private static void print_the_list(string[] files)
        {
            if (files != null && files.Length > 0)
            {
                // Copied into a List<string> so the call resolves to the List<string> overload and
                // the List<string> branch of the print dispatch.
                List<string> imageList=new List<string>(files.Length);
                imageList.AddRange(files);
                // Example: a single "C:\a\b.jpg" gives the document name "b.jpg". Several files
                // use the localized Print string. No owner window is passed.
                ShowPrintDialog(imageList, (files.Length == 1) ? Path.GetFileName(files[0]) : UIStrings.Print, null);
            }
        }
        

        // terminal services not supported
        public static bool IsTerminalSession()
        {
            // In a remote session, shows an error with the product name placed directly before the
            // localized text, and returns true.
            if (SystemInformation.TerminalServerSession)
            {
                MsgBox.Show(Application.ProductName + UIStrings.TerminalServicesScanerAnnouncement, UIStrings.TerminalServicesScanningTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            return false;
        }

        public static void LoadMainFormMetrics(Form form)
        {
            LoadMainFormMetrics(form, false);
        }

        /// <summary>
        /// Pass true when the caller has already suspended layout and will resume it. Size is
        /// always restored. The saved position is used only if its top-left point lies inside the
        /// primary screen's working area. For example, a point at (-1200, 100) on a monitor left of
        /// the primary one falls back to centering.
        /// </summary>
        public static void LoadMainFormMetrics(Form form, bool layoutSuspended)
        {
            // modifies the inner view form
            if (!layoutSuspended)
            {
                form.SuspendLayout();
            }

            form.Size = new Size(Configuration.MainFormWindowWidth, Configuration.MainFormWindowHeight);
            if (Geometry.IsPointInRectangle(new Point(Configuration.MainFormWindowLocationX, Configuration.MainFormWindowLocationY), Screen.PrimaryScreen.WorkingArea))
            {
                form.Location = new Point(Configuration.MainFormWindowLocationX, Configuration.MainFormWindowLocationY);
            }else
            {
                form.StartPosition = FormStartPosition.CenterScreen;
            }
            form.WindowState = Configuration.MainFormWindowState;

            if (!layoutSuspended)
            {
                form.ResumeLayout(true);
            }

        }

        /// <summary>
        /// Bounds are saved only in the Normal state, so a maximized or minimized window keeps its
        /// last normal geometry. The state itself is always saved, so the next load restores the
        /// normal bounds and then applies the state.
        /// </summary>
        public static void SaveMainFormMatrics(Form form)
        {
            // save user configuration information
            if (form.WindowState == FormWindowState.Normal)
            {
                Configuration.MainFormWindowLocationX = form.Location.X;
                Configuration.MainFormWindowLocationY = form.Location.Y;
                Configuration.MainFormWindowWidth = form.Size.Width;
                Configuration.MainFormWindowHeight = form.Size.Height;
            }
            Configuration.MainFormWindowState = form.WindowState;
        }

        public static string ServicesBaseUrl
        {
            get 
            {
                // An appSettings entry named ServicesBaseUrl in the application configuration file
                // overrides the built-in fallback. The fallback is used when the key is absent.
                return System.Configuration.ConfigurationManager.AppSettings["ServicesBaseUrl"] ?? "http://www.dranefen-solutions.com/app";
            }
        }

        public static void NotifyLaunch(Form parent)
        {
            Configuration.TotalApplicationLaunches++;
            // The counter is raised first, so the dialog appears on launches 3, 48, 93 and so on.
            // For launches 1 and 2, the C# remainder is negative and never zero.
            if ((Configuration.TotalApplicationLaunches - 3) % 45 == 0)
            {
               VisionsSharerForm dialog = new VisionsSharerForm();
                dialog.ShowDialog(parent);
            }

            // TimeSpan.Days counts whole days, so "> 1" needs at least two full days. After 36
            // hours Days is 1 and nothing is sent. The time is recorded only after a report.
            if (Configuration.LastPingTime == DateTime.MinValue || DateTime.Now.Subtract(Configuration.LastPingTime).Days > 1)
            {
                UsageStatisticsManager.AddUsageInformation(0, 0, 11, new UsageParameter("LaunchesCount", Configuration.TotalApplicationLaunches.ToString()));
                Configuration.LastPingTime = DateTime.Now;
            }
        }

        public static void OpenUninstallPage()
        {
            // The query carries the configuration's unique ID and the usage manager's product ID,
            // and Services.OpenUrl opens the result.
            string content = string.Format("http://www.dranefen-solutions.com/uninstall.html?ver={0}&lcid={1}",
                                            Configuration.UniqueID, UsageStatisticsManager.ProductID);
            Services.OpenUrl(content);
        }

        private sealed partial class ThumbnailsPrintArguments
        {
            /// <summary>
            /// Filled through the private setters and read by ShowPrintDialogInternal through the
            /// getters. This bundles the thumbnail map with its image-request handler.
            /// </summary>
            private Dictionary<object, Image> thumbnails;
            private Dranefen.GUI.Dialogs.PrintPreviewDialog.ImageRequestHandler handler;

            public Dictionary<object, Image> GetThumbnails()
            {
                return thumbnails;
            }

            private void SetThumbnails(Dictionary<object, Image> value)
            {
                thumbnails = value;
            }

            public Dranefen.GUI.Dialogs.PrintPreviewDialog.ImageRequestHandler GetHandler()
            {
                return handler;
            }

            private void SetHandler(Dranefen.GUI.Dialogs.PrintPreviewDialog.ImageRequestHandler value)
            {
                handler = value;
            }
        }

        private sealed partial class KeysPrintArguments
        {
            /// <summary>
            /// Keys and their image-request handler, passed together to the print dialog's
            /// SetImage.
            /// </summary>
            private List<object> keys;
            private Dranefen.GUI.Dialogs.PrintPreviewDialog.ImageRequestHandler handler;

            public List<object> GetKeys()
            {
                return keys;
            }

            private void SetKeys(List<object> value)
            {
                keys = value;
            }

            public Dranefen.GUI.Dialogs.PrintPreviewDialog.ImageRequestHandler GetHandler()
            {
                return handler;
            }

            private void SetHandler(Dranefen.GUI.Dialogs.PrintPreviewDialog.ImageRequestHandler value)
            {
                handler = value;
            }
        }

        /// <summary>
        /// These delegate signatures match the methods wrapped for Control.Invoke. The object[]
        /// parameters and the ref flag are how results return to the calling thread.
        /// </summary>
        private delegate void FillFormatParametersDelegate(ImageCodecInfo codecInfo, Control owner, object[] results);
        private delegate void ShowUpgradeNowDialogDelegate(Control owner, int featureID, object[] parameters);
        private delegate void ShowExeceptionDialogDelegate(Exception e, Control owner, ref bool requestedAbort, bool canIgnore);
    }
}
