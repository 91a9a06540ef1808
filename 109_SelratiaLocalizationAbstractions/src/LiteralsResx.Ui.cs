#pragma warning disable 1591

namespace Selratia.Localization.Abstractions {
    /// <summary>
    ///   Literals the web UI view models use; their values are in LiteralsResx.resx.
    /// </summary>
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Looks up a localized string similar to Some calculations went wrong..
        /// </summary>
        public static string SomeCalculationsWentWrong {
            get {
                return ResourceManager.GetString("SomeCalculationsWentWrong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Something went wrong. Please contact support..
        /// </summary>
        public static string SomethingWentWrongPleaseContactSupport {
            get {
                return ResourceManager.GetString("SomethingWentWrongPleaseContactSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort order.
        /// </summary>
        public static string SortOrder {
            get {
                return ResourceManager.GetString("SortOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solid.
        /// </summary>
        public static string Solid {
            get {
                return ResourceManager.GetString("Solid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spectrum.
        /// </summary>
        public static string SPECTRUM {
            get {
                return ResourceManager.GetString("SPECTRUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spectrum origin.
        /// </summary>
        public static string SPECTRUM_ORIGIN {
            get {
                return ResourceManager.GetString("SPECTRUM_ORIGIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spectrometer.
        /// </summary>
        public static string Spectrometer {
            get {
                return ResourceManager.GetString("Spectrometer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Absorbance.
        /// </summary>
        public static string SpectrumChartAbsorbanceYLabel {
            get {
                return ResourceManager.GetString("SpectrumChartAbsorbanceYLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reflectance [%].
        /// </summary>
        public static string SpectrumChartDefaultYLabel {
            get {
                return ResourceManager.GetString("SpectrumChartDefaultYLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deviation.
        /// </summary>
        public static string SpectrumChartDeviationYLabel {
            get {
                return ResourceManager.GetString("SpectrumChartDeviationYLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transmission [%].
        /// </summary>
        public static string SpectrumChartTransmissionYLabel {
            get {
                return ResourceManager.GetString("SpectrumChartTransmissionYLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wavelength [nm].
        /// </summary>
        public static string SpectrumChartXLabel {
            get {
                return ResourceManager.GetString("SpectrumChartXLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed.
        /// </summary>
        public static string Speed {
            get {
                return ResourceManager.GetString("Speed", resourceCulture);
            }
        }
    }
}
