namespace SelreRelMiniScanEZ4000S {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // The part's texts (resource SelreRelMiniScanEZ4000S.TextRes); the .resx with their values is not part of the tree,
    // so only the members the part reads are declared here.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TextRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelreRelMiniScanEZ4000S.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string DeleteSamplesComplete {
            get {
                return ResourceManager.GetString("DeleteSamplesComplete", resourceCulture);
            }
        }
        
        internal static string DeleteSamplesFailed {
            get {
                return ResourceManager.GetString("DeleteSamplesFailed", resourceCulture);
            }
        }
        
        internal static string DeleteStandardsComplete {
            get {
                return ResourceManager.GetString("DeleteStandardsComplete", resourceCulture);
            }
        }
        
        internal static string DeleteStandardsFailed {
            get {
                return ResourceManager.GetString("DeleteStandardsFailed", resourceCulture);
            }
        }
    }
}
