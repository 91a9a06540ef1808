#pragma warning disable 1591

namespace Selratia.Localization.Abstractions {
    /// <summary>
    ///   Literals the services use; their values are in LiteralsResx.resx.
    /// </summary>
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Looks up a localized string similar to The date of sample {0} could not be converted.
        /// </summary>
        public static string SMNX_DATECONVERSION_FAILED {
            get {
                return ResourceManager.GetString("SMNX_DATECONVERSION_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error importing sample {0}.
        /// </summary>
        public static string SMNX_ERROR_IMPORTING_SAMPLE {
            get {
                return ResourceManager.GetString("SMNX_ERROR_IMPORTING_SAMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The group traits of the file could not be read.
        /// </summary>
        public static string SMNX_ERROR_WITH_GROUPTRAITS {
            get {
                return ResourceManager.GetString("SMNX_ERROR_WITH_GROUPTRAITS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The artificial spectrum of sample {0} does not match.
        /// </summary>
        public static string SMNX_IMPORT_ARTIFICIAL_SPECTRUM_DOES_NOT_MATCH {
            get {
                return ResourceManager.GetString("SMNX_IMPORT_ARTIFICIAL_SPECTRUM_DOES_NOT_MATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The SpectraMagic NX import failed: .
        /// </summary>
        public static string SMNX_IMPORT_FAILED {
            get {
                return ResourceManager.GetString("SMNX_IMPORT_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file contains no standards.
        /// </summary>
        public static string SMNX_NO_STANDARDS {
            get {
                return ResourceManager.GetString("SMNX_NO_STANDARDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample {0} is imported as a single sample.
        /// </summary>
        public static string SMNX_SAMPLE_AS_SINGLE_SAMPLE {
            get {
                return ResourceManager.GetString("SMNX_SAMPLE_AS_SINGLE_SAMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown case.
        /// </summary>
        public static string SMNX_UNKNOWN_CASE {
            get {
                return ResourceManager.GetString("SMNX_UNKNOWN_CASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The geometry {0} is not supported.
        /// </summary>
        public static string SMNX_UNSUPPORTED_GEOMETRY {
            get {
                return ResourceManager.GetString("SMNX_UNSUPPORTED_GEOMETRY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The measurement type {0} is not supported.
        /// </summary>
        public static string SMNX_UNSUPPORTED_MEASUREMENT_TYPE {
            get {
                return ResourceManager.GetString("SMNX_UNSUPPORTED_MEASUREMENT_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancellation requested.
        /// </summary>
        public static string SelratiaTaskStatusCancellationRequested {
            get {
                return ResourceManager.GetString("SelratiaTaskStatusCancellationRequested", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some data is missing.
        /// </summary>
        public static string SomeDataIsMissing {
            get {
                return ResourceManager.GetString("SomeDataIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum format {0} of the IFRX file {1} differs from the one used.
        /// </summary>
        public static string SpectrumFormatFromIfrxFile {
            get {
                return ResourceManager.GetString("SpectrumFormatFromIfrxFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The spectrum format with {0} values of ink {1} differs from the one used.
        /// </summary>
        public static string SpectrumFormatFromInk {
            get {
                return ResourceManager.GetString("SpectrumFormatFromInk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Over black: .
        /// </summary>
        public static string SpectrumNameOverBlackPrefix {
            get {
                return ResourceManager.GetString("SpectrumNameOverBlackPrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Over white: .
        /// </summary>
        public static string SpectrumNameOverWhitePrefix {
            get {
                return ResourceManager.GetString("SpectrumNameOverWhitePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard {0} successfully imported.
        /// </summary>
        public static string Standard0SuccessfullyImported {
            get {
                return ResourceManager.GetString("Standard0SuccessfullyImported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard {0} successfully saved.
        /// </summary>
        public static string Standard0SuccessfullySaved {
            get {
                return ResourceManager.GetString("Standard0SuccessfullySaved", resourceCulture);
            }
        }
    }
}
