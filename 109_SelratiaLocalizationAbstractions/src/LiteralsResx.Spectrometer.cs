#pragma warning disable 1591

namespace Selratia.Localization.Abstractions {
    /// <summary>
    ///   Literals the spectrometer drivers use; their values are in LiteralsResx.resx.
    /// </summary>
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Looks up a localized string similar to The standard already exists in the instrument..
        /// </summary>
        public static string STANDARD_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("STANDARD_ALREADY_EXISTS", resourceCulture);
            }
        }
    }
}
