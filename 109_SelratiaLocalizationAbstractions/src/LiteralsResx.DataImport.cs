#pragma warning disable 1591

namespace Selratia.Localization.Abstractions {
    /// <summary>
    ///   Literals the data importers use; their values are in LiteralsResx.resx.
    /// </summary>
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Looks up a localized string similar to No source file or folder is specified..
        /// </summary>
        public static string SOURCE_FILE_NOT_SPECIFIED {
            get {
                return ResourceManager.GetString("SOURCE_FILE_NOT_SPECIFIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import started..
        /// </summary>
        public static string SMNX_IMPORT_STARTED {
            get {
                return ResourceManager.GetString("SMNX_IMPORT_STARTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file version {0} is not supported..
        /// </summary>
        public static string SMNX_UNSUPPORTED_VERSION {
            get {
                return ResourceManager.GetString("SMNX_UNSUPPORTED_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file {0} cannot be read..
        /// </summary>
        public static string SMNX_ERROR_CANT_READ_FILE {
            get {
                return ResourceManager.GetString("SMNX_ERROR_CANT_READ_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file contains no samples..
        /// </summary>
        public static string SMNX_NO_SAMPLES {
            get {
                return ResourceManager.GetString("SMNX_NO_SAMPLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The standard {0} was not found..
        /// </summary>
        public static string SMNX_STANDARD_NOT_FOUND {
            get {
                return ResourceManager.GetString("SMNX_STANDARD_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some tolerance deltas of the file are unknown here and were not imported..
        /// </summary>
        public static string SMNX_DELTAS_IN_COLIBRI_UNKNOWN {
            get {
                return ResourceManager.GetString("SMNX_DELTAS_IN_COLIBRI_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to nm.
        /// </summary>
        public static string nm {
            get {
                return ResourceManager.GetString("nm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to absolute.
        /// </summary>
        public static string absolute {
            get {
                return ResourceManager.GetString("ABSOLUTE_UNIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to sml.
        /// </summary>
        public static string sml {
            get {
                return ResourceManager.GetString("sml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Constructed by SpectraMagic NX.
        /// </summary>
        public static string Constructed_by_Spectramagic_NX {
            get {
                return ResourceManager.GetString("Constructed_by_Spectramagic_NX", resourceCulture);
            }
        }
    }
}
