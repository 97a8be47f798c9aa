namespace Dranefen.Update {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   Reads Resources.resx (Dranefen.Update.Resources.resources): the wizard's art and the names of PendingActions.xml.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dranefen.Update.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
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
        
        internal static System.Drawing.Bitmap WizardSidebar {
            get {
                object obj = ResourceManager.GetObject("WizardSidebar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LoaderUpdater*.
        /// </summary>
        internal static string UpdateFilesWildcard {
            get {
                return ResourceManager.GetString("UpdateFilesWildcard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PendingUpdaterFiles.
        /// </summary>
        internal static string PendingUpdaterFiles {
            get {
                return ResourceManager.GetString("PendingUpdaterFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Count.
        /// </summary>
        internal static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PendingUpdaterFile.
        /// </summary>
        internal static string PendingUpdaterFile {
            get {
                return ResourceManager.GetString("PendingUpdaterFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ExecuteWhenDone.
        /// </summary>
        internal static string ExecuteWhenDone {
            get {
                return ResourceManager.GetString("ExecuteWhenDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CommandToExecuteWhenDone.
        /// </summary>
        internal static string CommandToExecuteWhenDone {
            get {
                return ResourceManager.GetString("CommandToExecuteWhenDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MainModuleProcessIDs.
        /// </summary>
        internal static string MainModuleProcessIDs {
            get {
                return ResourceManager.GetString("MainModuleProcessIDs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MainModuleProcessID.
        /// </summary>
        internal static string MainModuleProcessID {
            get {
                return ResourceManager.GetString("MainModuleProcessID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Action.
        /// </summary>
        internal static string Action {
            get {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TemporaryName.
        /// </summary>
        internal static string TemporaryName {
            get {
                return ResourceManager.GetString("TemporaryName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RealName.
        /// </summary>
        internal static string RealName {
            get {
                return ResourceManager.GetString("RealName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TargetPath.
        /// </summary>
        internal static string TargetPath {
            get {
                return ResourceManager.GetString("TargetPath", resourceCulture);
            }
        }
    }
}
