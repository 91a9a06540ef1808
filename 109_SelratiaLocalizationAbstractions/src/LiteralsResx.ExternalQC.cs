#pragma warning disable 1591

namespace Selratia.Localization.Abstractions {
    /// <summary>
    ///   Literals the external QC adapters use; their values are in LiteralsResx.resx.
    /// </summary>
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Looks up a localized string similar to The standard was not found..
        /// </summary>
        public static string STANDARD_NOT_FOUND {
            get {
                return ResourceManager.GetString("STANDARD_NOT_FOUND", resourceCulture);
            }
        }
    }
}
