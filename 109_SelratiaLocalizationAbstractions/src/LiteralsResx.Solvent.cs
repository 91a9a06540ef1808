#pragma warning disable 1591

namespace Selratia.Localization.Abstractions {
    public partial class LiteralsResx {
        
        /// <summary>
        ///   The localized name of the solvent ingredient type (resource key SOLVENT).
        /// </summary>
        public static string SOLVENT {
            get {
                return ResourceManager.GetString("SOLVENT", resourceCulture);
            }
        }
    }
}
