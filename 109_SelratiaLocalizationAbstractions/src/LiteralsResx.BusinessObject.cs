#pragma warning disable 1591

namespace Selratia.Localization.Abstractions {
    /// <summary>
    ///   Literals the business objects use; their values are in LiteralsResx.resx.
    /// </summary>
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Looks up a localized string similar to Sparkle.
        /// </summary>
        public static string Sparkle {
            get {
                return ResourceManager.GetString("Sparkle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specular component.
        /// </summary>
        public static string SpecularComponent {
            get {
                return ResourceManager.GetString("SpecularComponent", resourceCulture);
            }
        }
    }
}
