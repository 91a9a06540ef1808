// The driver's string resources (TextRes), written from the members its files read; the
// original .Designer.cs and .resx were not in the tree, so their texts are not known here.
namespace VelleVik {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VelleVik.TextRes", typeof(TextRes).Assembly);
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

        internal static string ABSOLUTE_WHITE_CALIBRATION {
            get {
                return ResourceManager.GetString("ABSOLUTE_WHITE_CALIBRATION", resourceCulture);
            }
        }

        internal static string ABSOLUTE_WHITE_CALIBRATION_COMPLETED {
            get {
                return ResourceManager.GetString("ABSOLUTE_WHITE_CALIBRATION_COMPLETED", resourceCulture);
            }
        }

        internal static string CALIBRATIONERROR {
            get {
                return ResourceManager.GetString("CALIBRATIONERROR", resourceCulture);
            }
        }

        internal static string CALIBRATION_IN_PROGRESS {
            get {
                return ResourceManager.GetString("CALIBRATION_IN_PROGRESS", resourceCulture);
            }
        }

        internal static string ER_DEFAULT {
            get {
                return ResourceManager.GetString("ER_DEFAULT", resourceCulture);
            }
        }

        internal static string ER_DEVICE_BUSY {
            get {
                return ResourceManager.GetString("ER_DEVICE_BUSY", resourceCulture);
            }
        }

        internal static string ER_DEVICE_NOT_CONNECTED {
            get {
                return ResourceManager.GetString("ER_DEVICE_NOT_CONNECTED", resourceCulture);
            }
        }

        internal static string ER_DEVICE_SLEEP {
            get {
                return ResourceManager.GetString("ER_DEVICE_SLEEP", resourceCulture);
            }
        }

        internal static string ER_IMAGE_PATH_NOTVAILED {
            get {
                return ResourceManager.GetString("ER_IMAGE_PATH_NOTVAILED", resourceCulture);
            }
        }

        internal static string ER_MEASUREMENT_ABORTED {
            get {
                return ResourceManager.GetString("ER_MEASUREMENT_ABORTED", resourceCulture);
            }
        }

        internal static string ER_MEASUREMENT_TO {
            get {
                return ResourceManager.GetString("ER_MEASUREMENT_TO", resourceCulture);
            }
        }

        internal static string ER_NO_PATCHES {
            get {
                return ResourceManager.GetString("ER_NO_PATCHES", resourceCulture);
            }
        }

        internal static string ER_NUMBER_OF_LEADING {
            get {
                return ResourceManager.GetString("ER_NUMBER_OF_LEADING", resourceCulture);
            }
        }

        internal static string ER_NUMBER_OF_TRAILING {
            get {
                return ResourceManager.GetString("ER_NUMBER_OF_TRAILING", resourceCulture);
            }
        }

        internal static string ER_PATCH_OUT_OFRANGE {
            get {
                return ResourceManager.GetString("ER_PATCH_OUT_OFRANGE", resourceCulture);
            }
        }

        internal static string ER_SCAN_OUT_OFRANGE {
            get {
                return ResourceManager.GetString("ER_SCAN_OUT_OFRANGE", resourceCulture);
            }
        }

        internal static string ER_TCPIP_CONNECTION {
            get {
                return ResourceManager.GetString("ER_TCPIP_CONNECTION", resourceCulture);
            }
        }

        internal static string ER_TIMEOUT_DLIST {
            get {
                return ResourceManager.GetString("ER_TIMEOUT_DLIST", resourceCulture);
            }
        }

        internal static string ER_TIME_OUT {
            get {
                return ResourceManager.GetString("ER_TIME_OUT", resourceCulture);
            }
        }

        internal static string ER_TRANSMISSION_ERROR {
            get {
                return ResourceManager.GetString("ER_TRANSMISSION_ERROR", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOBOOLEAN {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOBOOLEAN", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOBYTE {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOBYTE", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TODENSITY {
            get {
                return ResourceManager.GetString("ER_UNABLE_TODENSITY", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TODOUBLE {
            get {
                return ResourceManager.GetString("ER_UNABLE_TODOUBLE", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOILLUMINATE {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOILLUMINATE", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOINT32 {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOINT32", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOINTEGER {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOINTEGER", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOMEASUREMENT {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOMEASUREMENT", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOOBSERVER {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOOBSERVER", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOPOLARIZATION {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOPOLARIZATION", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOPOSITIVENEGATIVE {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOPOSITIVENEGATIVE", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOSCREEN {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOSCREEN", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOSERIALNUMBER {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOSERIALNUMBER", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOTYPET {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOTYPET", resourceCulture);
            }
        }

        internal static string ER_UNABLE_TOWHITE {
            get {
                return ResourceManager.GetString("ER_UNABLE_TOWHITE", resourceCulture);
            }
        }

        internal static string ER_UNKNOWN_ERROR_SCAN {
            get {
                return ResourceManager.GetString("ER_UNKNOWN_ERROR_SCAN", resourceCulture);
            }
        }

        internal static string ER_UNK_IMAGETYPE {
            get {
                return ResourceManager.GetString("ER_UNK_IMAGETYPE", resourceCulture);
            }
        }

        internal static string ER_USB_ERROR {
            get {
                return ResourceManager.GetString("ER_USB_ERROR", resourceCulture);
            }
        }

        internal static string ER_USB_ERROR_2 {
            get {
                return ResourceManager.GetString("ER_USB_ERROR_2", resourceCulture);
            }
        }

        internal static string ER_USB_ERROR_3 {
            get {
                return ResourceManager.GetString("ER_USB_ERROR_3", resourceCulture);
            }
        }

        internal static string ER_WHITE_C_INVALID {
            get {
                return ResourceManager.GetString("ER_WHITE_C_INVALID", resourceCulture);
            }
        }

        internal static string MESSAGE_FIRMWARE_VERSION {
            get {
                return ResourceManager.GetString("MESSAGE_FIRMWARE_VERSION", resourceCulture);
            }
        }

        internal static string MESSAGE_INSTRUMENT_TYPE {
            get {
                return ResourceManager.GetString("MESSAGE_INSTRUMENT_TYPE", resourceCulture);
            }
        }

        internal static string MESSAGE_SERIAL_NUMBER {
            get {
                return ResourceManager.GetString("MESSAGE_SERIAL_NUMBER", resourceCulture);
            }
        }

        internal static string RADIOBUTTON_WAVELENGTH_31 {
            get {
                return ResourceManager.GetString("RADIOBUTTON_WAVELENGTH_31", resourceCulture);
            }
        }

        internal static string RADIOBUTTON_WAVELENGTH_36 {
            get {
                return ResourceManager.GetString("RADIOBUTTON_WAVELENGTH_36", resourceCulture);
            }
        }

        internal static string SW_CALIBRATION {
            get {
                return ResourceManager.GetString("SW_CALIBRATION", resourceCulture);
            }
        }
    }
}
