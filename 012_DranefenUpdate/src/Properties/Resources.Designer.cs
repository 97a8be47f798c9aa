namespace Dranefen.Update.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   Reads Properties/Resources.resx (Dranefen.Update.Properties.Resources.resources): the HTTP requests to the update server.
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dranefen.Update.Properties.Resources", typeof(Resources).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to username={0}&amp;password={1}&amp;file={2}&amp;folder={3}.
        /// </summary>
        internal static string HttpRequestBodyFormat {
            get {
                return ResourceManager.GetString("HttpRequestBodyFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to application/x-www-form-urlencoded.
        /// </summary>
        internal static string HttpRequestBodyContentType {
            get {
                return ResourceManager.GetString("HttpRequestBodyContentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dranefen Update.
        /// </summary>
        internal static string HttpUserAgent {
            get {
                return ResourceManager.GetString("HttpUserAgent", resourceCulture);
            }
        }
    }
}
