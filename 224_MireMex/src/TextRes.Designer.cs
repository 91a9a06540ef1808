// The driver's string resources (TextRes), written from the members its files read; the
// original .Designer.cs and .resx were not in the tree, so their texts are not known here.
namespace MireMex {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TextRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal TextRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MireMex.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AlralioExactLicenseNotAvailable {
            get {
                return ResourceManager.GetString("AlralioExactLicenseNotAvailable", resourceCulture);
            }
        }

        internal static string AUTO_CALIBRATION {
            get {
                return ResourceManager.GetString("AUTO_CALIBRATION", resourceCulture);
            }
        }

        internal static string CANNOT_CONNECT {
            get {
                return ResourceManager.GetString("CANNOT_CONNECT", resourceCulture);
            }
        }

        internal static string CHANGE_FILTERPOSITION {
            get {
                return ResourceManager.GetString("CHANGE_FILTERPOSITION", resourceCulture);
            }
        }
    }
}
