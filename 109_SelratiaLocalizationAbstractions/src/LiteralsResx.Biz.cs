#pragma warning disable 1591

namespace Selratia.Localization.Abstractions {
    /// <summary>
    ///   Literals the business services use; their values are in LiteralsResx.resx.
    /// </summary>
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Looks up a localized string similar to Some ingredients are missing optical data.
        /// </summary>
        public static string SomeIngredientsMissingOpticalData {
            get {
                return ResourceManager.GetString("SomeIngredientsMissingOpticalData", resourceCulture);
            }
        }
    }
}
