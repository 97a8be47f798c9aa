namespace Dranefen.ShellExtensions {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Reads Resources.resx and Images.resx, embedded as Dranefen.ShellExtensions.Resources.resources
    // and Dranefen.ShellExtensions.Images.resources.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Resources.ResourceManager imageMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dranefen.ShellExtensions.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   The menu bitmaps, kept in Images.resx (Dranefen.ShellExtensions.Images.resources):
        ///   resource names are unique ignoring case, and the bitmap "print" and the string
        ///   "Print" could not share one file.
        /// </summary>
        internal static global::System.Resources.ResourceManager ImageManager {
            get {
                if (object.ReferenceEquals(imageMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dranefen.ShellExtensions.Images", typeof(Resources).Assembly);
                    imageMan = temp;
                }
                return imageMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap play {
            get {
                object obj = ImageManager.GetObject("play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap floppy {
            get {
                object obj = ImageManager.GetObject("floppy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap paint_can {
            get {
                object obj = ImageManager.GetObject("paint_can", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap magnifier_zoom_in {
            get {
                object obj = ImageManager.GetObject("magnifier_zoom_in", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap print {
            get {
                object obj = ImageManager.GetObject("print", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap share {
            get {
                object obj = ImageManager.GetObject("share", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap mail_send {
            get {
                object obj = ImageManager.GetObject("mail_send", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap page_white_stack {
            get {
                object obj = ImageManager.GetObject("page_white_stack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap lightning {
            get {
                object obj = ImageManager.GetObject("lightning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap VisionsIcon {
            get {
                object obj = ImageManager.GetObject("VisionsIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slideshow.
        /// </summary>
        internal static string BeginSlideshowMenuTitle {
            get {
                return ResourceManager.GetString("BeginSlideshowMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slideshow from this image.
        /// </summary>
        internal static string BeginSlideshowFromFileMenuTitle {
            get {
                return ResourceManager.GetString("BeginSlideshowFromFileMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview.
        /// </summary>
        internal static string PreviewMenuTitle {
            get {
                return ResourceManager.GetString("PreviewMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print....
        /// </summary>
        internal static string PrintMenuTitle {
            get {
                return ResourceManager.GetString("PrintMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        internal static string EditMenuTitle {
            get {
                return ResourceManager.GetString("EditMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Share....
        /// </summary>
        internal static string ShareMenuTitle {
            get {
                return ResourceManager.GetString("ShareMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send by e-mail....
        /// </summary>
        internal static string SendMenuTitle {
            get {
                return ResourceManager.GetString("SendMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge into one image....
        /// </summary>
        internal static string MergeMenuTitle {
            get {
                return ResourceManager.GetString("MergeMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back up....
        /// </summary>
        internal static string BackupMenuTitle {
            get {
                return ResourceManager.GetString("BackupMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quick commands.
        /// </summary>
        internal static string QuickCommandsMenuTitle {
            get {
                return ResourceManager.GetString("QuickCommandsMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flip.
        /// </summary>
        internal static string FlipMenuTitle {
            get {
                return ResourceManager.GetString("FlipMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fix.
        /// </summary>
        internal static string FixMenuTitle {
            get {
                return ResourceManager.GetString("FixMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to 800 x 600.
        /// </summary>
        internal static string Fit800x600MenuTitle {
            get {
                return ResourceManager.GetString("Fit800x600MenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to 1024 x 768.
        /// </summary>
        internal static string Fit1024x768MenuTitle {
            get {
                return ResourceManager.GetString("Fit1024x768MenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to 1280 x 960.
        /// </summary>
        internal static string Fit1280x960MenuTitle {
            get {
                return ResourceManager.GetString("Fit1280x960MenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to 1600 x 1200.
        /// </summary>
        internal static string Fit1600x1200MenuTitle {
            get {
                return ResourceManager.GetString("Fit1600x1200MenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to 1920 x 1440.
        /// </summary>
        internal static string Fit1920x1440MenuTitle {
            get {
                return ResourceManager.GetString("Fit1920x1440MenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to another size....
        /// </summary>
        internal static string FitCustomMenuTitle {
            get {
                return ResourceManager.GetString("FitCustomMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reduce to 50 %.
        /// </summary>
        internal static string ReduceSize50MenuTitle {
            get {
                return ResourceManager.GetString("ReduceSize50MenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enlarge by 100 %.
        /// </summary>
        internal static string IncreaseSize100MenuTitle {
            get {
                return ResourceManager.GetString("IncreaseSize100MenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate 90 degrees clockwise.
        /// </summary>
        internal static string RotateClockwiseMenuTitle {
            get {
                return ResourceManager.GetString("RotateClockwiseMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate 90 degrees counterclockwise.
        /// </summary>
        internal static string RotateCounterclockwiseMenuTitle {
            get {
                return ResourceManager.GetString("RotateCounterclockwiseMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flip horizontally.
        /// </summary>
        internal static string FlipHorizontalyMenuTitle {
            get {
                return ResourceManager.GetString("FlipHorizontalyMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flip vertically.
        /// </summary>
        internal static string FlipVerticalyMenuTitle {
            get {
                return ResourceManager.GetString("FlipVerticalyMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fix brightness and contrast.
        /// </summary>
        internal static string FixBrightnessMenuTitle {
            get {
                return ResourceManager.GetString("FixBrightnessMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fix levels.
        /// </summary>
        internal static string FixLevelsMenuTitle {
            get {
                return ResourceManager.GetString("FixLevelsMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove noise.
        /// </summary>
        internal static string RemoveNoiseMenuTitle {
            get {
                return ResourceManager.GetString("RemoveNoiseMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert to another format....
        /// </summary>
        internal static string ConvertMenuTitle {
            get {
                return ResourceManager.GetString("ConvertMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starts Visions Photo Editor..
        /// </summary>
        internal static string LaunchProgramDesc {
            get {
                return ResourceManager.GetString("LaunchProgramDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starts Visions Photo Editor. The selection holds no image it can open..
        /// </summary>
        internal static string LaunchProgramNoSelectionDesc {
            get {
                return ResourceManager.GetString("LaunchProgramNoSelectionDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows the images in {0} as a slideshow..
        /// </summary>
        internal static string BeginSlideshowCommandDesc {
            get {
                return ResourceManager.GetString("BeginSlideshowCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows the {0} selected images as a slideshow..
        /// </summary>
        internal static string BeginSlideshowTheseCommandDesc {
            get {
                return ResourceManager.GetString("BeginSlideshowTheseCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows the images in the selected folders as a slideshow..
        /// </summary>
        internal static string BeginSlideshowFoldersCommandDesc {
            get {
                return ResourceManager.GetString("BeginSlideshowFoldersCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows the selected images and the images in the selected folders as a slideshow..
        /// </summary>
        internal static string BeginSlideshowSelectionCommandDesc {
            get {
                return ResourceManager.GetString("BeginSlideshowSelectionCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows {0} in the viewer..
        /// </summary>
        internal static string PreviewCommandDesc {
            get {
                return ResourceManager.GetString("PreviewCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows the {0} selected images in the viewer..
        /// </summary>
        internal static string PreviewTheseCommandDesc {
            get {
                return ResourceManager.GetString("PreviewTheseCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows the images in the selected folders in the viewer..
        /// </summary>
        internal static string PreviewFoldersCommandDesc {
            get {
                return ResourceManager.GetString("PreviewFoldersCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shows the selected images and the images in the selected folders in the viewer..
        /// </summary>
        internal static string PreviewSelectionCommandDesc {
            get {
                return ResourceManager.GetString("PreviewSelectionCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prints {0}..
        /// </summary>
        internal static string PrintCommandDesc {
            get {
                return ResourceManager.GetString("PrintCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prints the {0} selected images..
        /// </summary>
        internal static string PrintTheseCommandDesc {
            get {
                return ResourceManager.GetString("PrintTheseCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prints the images in {0}..
        /// </summary>
        internal static string PrintFolderCommandDesc {
            get {
                return ResourceManager.GetString("PrintFolderCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prints the images in the selected folders..
        /// </summary>
        internal static string PrintFoldersCommandDesc {
            get {
                return ResourceManager.GetString("PrintFoldersCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prints the selected images and the images in the selected folders..
        /// </summary>
        internal static string PrintSelectionCommandDesc {
            get {
                return ResourceManager.GetString("PrintSelectionCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opens {0} in the editor..
        /// </summary>
        internal static string EditCommandDesc {
            get {
                return ResourceManager.GetString("EditCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shares {0} online..
        /// </summary>
        internal static string ShareCommandDesc {
            get {
                return ResourceManager.GetString("ShareCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shares the {0} selected images online..
        /// </summary>
        internal static string ShareTheseCommandDesc {
            get {
                return ResourceManager.GetString("ShareTheseCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shares the images in {0} online..
        /// </summary>
        internal static string ShareFolderCommandDesc {
            get {
                return ResourceManager.GetString("ShareFolderCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shares the images in the selected folders online..
        /// </summary>
        internal static string ShareFoldersCommandDesc {
            get {
                return ResourceManager.GetString("ShareFoldersCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shares the selected images and the images in the selected folders online..
        /// </summary>
        internal static string ShareSelectionCommandDesc {
            get {
                return ResourceManager.GetString("ShareSelectionCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sends {0} by e-mail..
        /// </summary>
        internal static string SendCommandDesc {
            get {
                return ResourceManager.GetString("SendCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sends the {0} selected images by e-mail..
        /// </summary>
        internal static string SendTheseCommandDesc {
            get {
                return ResourceManager.GetString("SendTheseCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sends the images in {0} by e-mail..
        /// </summary>
        internal static string SendFolderCommandDesc {
            get {
                return ResourceManager.GetString("SendFolderCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sends the images in the selected folders by e-mail..
        /// </summary>
        internal static string SendFoldersCommandDesc {
            get {
                return ResourceManager.GetString("SendFoldersCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sends the selected images and the images in the selected folders by e-mail..
        /// </summary>
        internal static string SendSelectionCommandDesc {
            get {
                return ResourceManager.GetString("SendSelectionCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merges the {0} selected images into one multi-page image..
        /// </summary>
        internal static string MergeTheseCommandDesc {
            get {
                return ResourceManager.GetString("MergeTheseCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merges the images in {0} into one multi-page image..
        /// </summary>
        internal static string MergeFolderCommandDesc {
            get {
                return ResourceManager.GetString("MergeFolderCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merges the images in the selected folders into one multi-page image..
        /// </summary>
        internal static string MergeFoldersCommandDesc {
            get {
                return ResourceManager.GetString("MergeFoldersCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merges the selected images and the images in the selected folders into one multi-page image..
        /// </summary>
        internal static string MergeSelectionCommandDesc {
            get {
                return ResourceManager.GetString("MergeSelectionCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backs up {0} online..
        /// </summary>
        internal static string BackupCommandDesc {
            get {
                return ResourceManager.GetString("BackupCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backs up the {0} selected images online..
        /// </summary>
        internal static string BackupTheseCommandDesc {
            get {
                return ResourceManager.GetString("BackupTheseCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backs up the images in {0} online..
        /// </summary>
        internal static string BackupFolderCommandDesc {
            get {
                return ResourceManager.GetString("BackupFolderCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backs up the images in the selected folders online..
        /// </summary>
        internal static string BackupFoldersCommandDesc {
            get {
                return ResourceManager.GetString("BackupFoldersCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backs up the selected images and the images in the selected folders online..
        /// </summary>
        internal static string BackupSelectionCommandDesc {
            get {
                return ResourceManager.GetString("BackupSelectionCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: fits the images into 800 x 600 pixels..
        /// </summary>
        internal static string Fit800x600CommandDesc {
            get {
                return ResourceManager.GetString("Fit800x600CommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: fits the images into 1024 x 768 pixels..
        /// </summary>
        internal static string Fit1024x768CommandDesc {
            get {
                return ResourceManager.GetString("Fit1024x768CommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: fits the images into 1280 x 960 pixels..
        /// </summary>
        internal static string Fit1280x960CommandDesc {
            get {
                return ResourceManager.GetString("Fit1280x960CommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: fits the images into 1600 x 1200 pixels..
        /// </summary>
        internal static string Fit1600x1200CommandDesc {
            get {
                return ResourceManager.GetString("Fit1600x1200CommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: fits the images into 1920 x 1440 pixels..
        /// </summary>
        internal static string Fit1920x1440CommandDesc {
            get {
                return ResourceManager.GetString("Fit1920x1440CommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: fits the images into a size you choose..
        /// </summary>
        internal static string FitCustomCommandDesc {
            get {
                return ResourceManager.GetString("FitCustomCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: reduces the images to half their size..
        /// </summary>
        internal static string ReduceSize50CommandDesc {
            get {
                return ResourceManager.GetString("ReduceSize50CommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: enlarges the images to twice their size..
        /// </summary>
        internal static string IncreaseSize100CommandDesc {
            get {
                return ResourceManager.GetString("IncreaseSize100CommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: rotates the images 90 degrees clockwise..
        /// </summary>
        internal static string RotateClockwiseCommandDesc {
            get {
                return ResourceManager.GetString("RotateClockwiseCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: rotates the images 90 degrees counterclockwise..
        /// </summary>
        internal static string RotateCounterclockwiseCommandDesc {
            get {
                return ResourceManager.GetString("RotateCounterclockwiseCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: flips the images horizontally..
        /// </summary>
        internal static string FlipHorizontalyCommandDesc {
            get {
                return ResourceManager.GetString("FlipHorizontalyCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: flips the images vertically..
        /// </summary>
        internal static string FlipVerticalyCommandDesc {
            get {
                return ResourceManager.GetString("FlipVerticalyCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: fixes the brightness and contrast of the images..
        /// </summary>
        internal static string FixBrightnessCommandDesc {
            get {
                return ResourceManager.GetString("FixBrightnessCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: fixes the levels of the images..
        /// </summary>
        internal static string FixLevelsCommandDesc {
            get {
                return ResourceManager.GetString("FixLevelsCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: removes the noise of the images..
        /// </summary>
        internal static string RemoveNoiseCommandDesc {
            get {
                return ResourceManager.GetString("RemoveNoiseCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: saves the images in another format..
        /// </summary>
        internal static string ConvertCommandDesc {
            get {
                return ResourceManager.GetString("ConvertCommandDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --file.
        /// </summary>
        internal static string FileParameter {
            get {
                return ResourceManager.GetString("FileParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --list.
        /// </summary>
        internal static string FolderParameter {
            get {
                return ResourceManager.GetString("FolderParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --drawmode --file "{0}".
        /// </summary>
        internal static string EditFile {
            get {
                return ResourceManager.GetString("EditFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --print --file "{0}".
        /// </summary>
        internal static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --print --list "{0}".
        /// </summary>
        internal static string PrintFolders {
            get {
                return ResourceManager.GetString("PrintFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --sendmail --file "{0}".
        /// </summary>
        internal static string SendFiles {
            get {
                return ResourceManager.GetString("SendFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --sendmail --list "{0}".
        /// </summary>
        internal static string SendFolders {
            get {
                return ResourceManager.GetString("SendFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --merge --list "{0}".
        /// </summary>
        internal static string MergeFolders {
            get {
                return ResourceManager.GetString("MergeFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --backup --file "{0}".
        /// </summary>
        internal static string BackupFiles {
            get {
                return ResourceManager.GetString("BackupFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --backup --list "{0}".
        /// </summary>
        internal static string BackupFolders {
            get {
                return ResourceManager.GetString("BackupFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (empty).
        /// </summary>
        internal static string BeginSlideshowFromFile {
            get {
                return ResourceManager.GetString("BeginSlideshowFromFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (empty).
        /// </summary>
        internal static string BeginSlideshowInSomeFolders {
            get {
                return ResourceManager.GetString("BeginSlideshowInSomeFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (empty).
        /// </summary>
        internal static string PreviewFiles {
            get {
                return ResourceManager.GetString("PreviewFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (empty).
        /// </summary>
        internal static string PreviewFolders {
            get {
                return ResourceManager.GetString("PreviewFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (empty).
        /// </summary>
        internal static string ShareFiles {
            get {
                return ResourceManager.GetString("ShareFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (empty).
        /// </summary>
        internal static string ShareFolders {
            get {
                return ResourceManager.GetString("ShareFolders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special resize800x600 {1} "{0}".
        /// </summary>
        internal static string Fit800x600Command {
            get {
                return ResourceManager.GetString("Fit800x600Command", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special resize1024x768 {1} "{0}".
        /// </summary>
        internal static string Fit1024x768Command {
            get {
                return ResourceManager.GetString("Fit1024x768Command", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special resize1280x960 {1} "{0}".
        /// </summary>
        internal static string Fit1280x960Command {
            get {
                return ResourceManager.GetString("Fit1280x960Command", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special resize1600x1200 {1} "{0}".
        /// </summary>
        internal static string Fit1600x1200Command {
            get {
                return ResourceManager.GetString("Fit1600x1200Command", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special resize1920x1440 {1} "{0}".
        /// </summary>
        internal static string Fit1920x1440Command {
            get {
                return ResourceManager.GetString("Fit1920x1440Command", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special resizeauto {1} "{0}".
        /// </summary>
        internal static string FitCustomCommand {
            get {
                return ResourceManager.GetString("FitCustomCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special resize50 {1} "{0}".
        /// </summary>
        internal static string ReduceSize50Command {
            get {
                return ResourceManager.GetString("ReduceSize50Command", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special resize200 {1} "{0}".
        /// </summary>
        internal static string IncreaseSize100Command {
            get {
                return ResourceManager.GetString("IncreaseSize100Command", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special rotate90 {1} "{0}".
        /// </summary>
        internal static string RotateClockwiseCommand {
            get {
                return ResourceManager.GetString("RotateClockwiseCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special rotate270 {1} "{0}".
        /// </summary>
        internal static string RotateCounterclockwiseCommand {
            get {
                return ResourceManager.GetString("RotateCounterclockwiseCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special fliphorizontal {1} "{0}".
        /// </summary>
        internal static string FlipHorizontalyCommand {
            get {
                return ResourceManager.GetString("FlipHorizontalyCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special flipvertical {1} "{0}".
        /// </summary>
        internal static string FlipVerticalyCommand {
            get {
                return ResourceManager.GetString("FlipVerticalyCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (empty).
        /// </summary>
        internal static string FixBrightnessCommand {
            get {
                return ResourceManager.GetString("FixBrightnessCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (empty).
        /// </summary>
        internal static string FixLevelsCommand {
            get {
                return ResourceManager.GetString("FixLevelsCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (empty).
        /// </summary>
        internal static string RemoveNoiseCommand {
            get {
                return ResourceManager.GetString("RemoveNoiseCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to --process --special convert {1} "{0}".
        /// </summary>
        internal static string ConvertCommand {
            get {
                return ResourceManager.GetString("ConvertCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *.jpg;*.jpeg;*.jpe;*.bmp;*.png;*.gif;*.tif;*.tiff;*.ico.
        /// </summary>
        internal static string SupportedExtensions {
            get {
                return ResourceManager.GetString("SupportedExtensions", resourceCulture);
            }
        }
    }
}
