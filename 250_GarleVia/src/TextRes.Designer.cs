namespace GarleVia
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class TextRes
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal TextRes()
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("GarleVia.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string APERTURE_AUTO
        {
            get
            {
                return ResourceManager.GetString("APERTURE_AUTO", resourceCulture);
            }
        }

        public static string APERTURE_LAV
        {
            get
            {
                return ResourceManager.GetString("APERTURE_LAV", resourceCulture);
            }
        }

        public static string APERTURE_MAV
        {
            get
            {
                return ResourceManager.GetString("APERTURE_MAV", resourceCulture);
            }
        }

        public static string APERTURE_SAV
        {
            get
            {
                return ResourceManager.GetString("APERTURE_SAV", resourceCulture);
            }
        }

        public static string APERTURE_USAV
        {
            get
            {
                return ResourceManager.GetString("APERTURE_USAV", resourceCulture);
            }
        }

        public static string APERTURE_VARIABLE
        {
            get
            {
                return ResourceManager.GetString("APERTURE_VARIABLE", resourceCulture);
            }
        }

        public static string APERTURE_XLAV
        {
            get
            {
                return ResourceManager.GetString("APERTURE_XLAV", resourceCulture);
            }
        }

        public static string APERTURE_XUSAV
        {
            get
            {
                return ResourceManager.GetString("APERTURE_XUSAV", resourceCulture);
            }
        }

        public static string CAPTION_CALIBRATE_BLACK
        {
            get
            {
                return ResourceManager.GetString("CAPTION_CALIBRATE_BLACK", resourceCulture);
            }
        }

        public static string CAPTION_CALIBRATE_GLOSS
        {
            get
            {
                return ResourceManager.GetString("CAPTION_CALIBRATE_GLOSS", resourceCulture);
            }
        }

        public static string CAPTION_CALIBRATE_WHITE_FAILED
        {
            get
            {
                return ResourceManager.GetString("CAPTION_CALIBRATE_WHITE_FAILED", resourceCulture);
            }
        }

        public static string CAPTION_CALIBRATE_WHITE_REFLECTION
        {
            get
            {
                return ResourceManager.GetString("CAPTION_CALIBRATE_WHITE_REFLECTION", resourceCulture);
            }
        }

        public static string CAPTION_CALIBRATE_WHITE_TRANSMISSION
        {
            get
            {
                return ResourceManager.GetString("CAPTION_CALIBRATE_WHITE_TRANSMISSION", resourceCulture);
            }
        }

        public static string CAPTION_GREEN_REFERENCE_MEASUREMENT
        {
            get
            {
                return ResourceManager.GetString("CAPTION_GREEN_REFERENCE_MEASUREMENT", resourceCulture);
            }
        }

        public static string ERROR_BAD_COMMAND
        {
            get
            {
                return ResourceManager.GetString("ERROR_BAD_COMMAND", resourceCulture);
            }
        }

        public static string FILTER_400
        {
            get
            {
                return ResourceManager.GetString("FILTER_400", resourceCulture);
            }
        }

        public static string FILTER_420
        {
            get
            {
                return ResourceManager.GetString("FILTER_420", resourceCulture);
            }
        }

        public static string FILTER_460
        {
            get
            {
                return ResourceManager.GetString("FILTER_460", resourceCulture);
            }
        }

        public static string FILTER_NONE
        {
            get
            {
                return ResourceManager.GetString("FILTER_NONE", resourceCulture);
            }
        }

        public static string GROUP_MODE
        {
            get
            {
                return ResourceManager.GetString("GROUP_MODE", resourceCulture);
            }
        }

        public static string MESSAGE_AUTOMATIC_APERTURE_NOT_DETECTED
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_AUTOMATIC_APERTURE_NOT_DETECTED", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_BLACK_FAILED
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK_FAILED", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_BLACK_GLOSS_FAILED
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK_GLOSS_FAILED", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_BLACK_REFLECTION
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK_REFLECTION", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_BLACK_TRANSMISSION
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK_TRANSMISSION", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_DIAGNOSTIC
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_DIAGNOSTIC", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_FAILED_TO_RESET
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_FAILED_TO_RESET", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_GENERAL
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_GENERAL", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_GLOSS
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_GLOSS", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_GLOSS_FAILED
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_GLOSS_FAILED", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_OK
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_OK", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_WHITE_FAILED
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE_FAILED", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_WHITE_REFLECTION
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE_REFLECTION", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_WHITE_TILE_FAILURE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE_TILE_FAILURE", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATE_WHITE_TRANSMISSION
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE_TRANSMISSION", resourceCulture);
            }
        }

        public static string MESSAGE_CALIBRATION_INTERVALL_TOO_HIGH
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATION_INTERVALL_TOO_HIGH", resourceCulture);
            }
        }

        public static string MESSAGE_DETECTED_DEVICE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_DETECTED_DEVICE", resourceCulture);
            }
        }

        public static string MESSAGE_DEVICE_NOT_CONNECTED
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_DEVICE_NOT_CONNECTED", resourceCulture);
            }
        }

        public static string MESSAGE_ERROR_APERTURE_SIZE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_APERTURE_SIZE", resourceCulture);
            }
        }

        public static string MESSAGE_ERROR_APERTURE_TIMEOUT
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_APERTURE_TIMEOUT", resourceCulture);
            }
        }

        public static string MESSAGE_ERROR_DURING_MEASUREMENT
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_DURING_MEASUREMENT", resourceCulture);
            }
        }

        public static string MESSAGE_ERROR_FILTER_TIMEOUT
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_FILTER_TIMEOUT", resourceCulture);
            }
        }

        public static string MESSAGE_ERROR_FILTER_VALUE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_FILTER_VALUE", resourceCulture);
            }
        }

        public static string MESSAGE_ERROR_NO_WHITE_TILE_DATA
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_NO_WHITE_TILE_DATA", resourceCulture);
            }
        }

        public static string MESSAGE_ERROR_SPECULAR_PORT_POSITION
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_SPECULAR_PORT_POSITION", resourceCulture);
            }
        }

        public static string MESSAGE_ERROR_SPECULAR_PORT_TIMEOUT
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_SPECULAR_PORT_TIMEOUT", resourceCulture);
            }
        }

        public static string MESSAGE_ERROR_WHILE_SETTING_CALIBRATION_TIME_INTERVAL
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_WHILE_SETTING_CALIBRATION_TIME_INTERVAL", resourceCulture);
            }
        }

        public static string MESSAGE_FAILED_TO_EXTRACT_SPECTRUM
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_FAILED_TO_EXTRACT_SPECTRUM", resourceCulture);
            }
        }

        public static string MESSAGE_FAILED_TO_INITIALIZE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_FAILED_TO_INITIALIZE", resourceCulture);
            }
        }

        public static string MESSAGE_FAILED_TO_OPEN_PORT
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_FAILED_TO_OPEN_PORT", resourceCulture);
            }
        }

        public static string MESSAGE_FIRMWARE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_FIRMWARE", resourceCulture);
            }
        }

        public static string MESSAGE_GREEN_CALIBRATION_DONE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_GREEN_CALIBRATION_DONE", resourceCulture);
            }
        }

        public static string MESSAGE_MEASUREMENT_AREA_LARGER_THAN_PHYSICAL_APERTURE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_MEASUREMENT_AREA_LARGER_THAN_PHYSICAL_APERTURE", resourceCulture);
            }
        }

        public static string MESSAGE_MISSING_GREEN_TILE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_MISSING_GREEN_TILE", resourceCulture);
            }
        }

        public static string MESSAGE_NO_RESPONSE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_NO_RESPONSE", resourceCulture);
            }
        }

        public static string MESSAGE_SERIAL_NUMBER
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_SERIAL_NUMBER", resourceCulture);
            }
        }

        public static string MESSAGE_SETTING_AND_PHYSICAL_APERTURE_MISMATCH
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_SETTING_AND_PHYSICAL_APERTURE_MISMATCH", resourceCulture);
            }
        }

        public static string MESSAGE_TRANSFER_ERRORS_UNSOLVABLE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_TRANSFER_ERRORS_UNSOLVABLE", resourceCulture);
            }
        }

        public static string MESSAGE_UNKNOWN_INSTRUMENT_TYPE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_UNKNOWN_INSTRUMENT_TYPE", resourceCulture);
            }
        }

        public static string MESSAGE_WARNING_CALIBRATION_NECESSARY
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_WARNING_CALIBRATION_NECESSARY", resourceCulture);
            }
        }

        public static string MESSAGE_WARNING_CALIBRATION_TOO_OLD
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_WARNING_CALIBRATION_TOO_OLD", resourceCulture);
            }
        }

        public static string MESSAGE_WIRELESS_DEVICE_NOT_CONNECTED
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_WIRELESS_DEVICE_NOT_CONNECTED", resourceCulture);
            }
        }

        public static string MODE_LOCAL
        {
            get
            {
                return ResourceManager.GetString("MODE_LOCAL", resourceCulture);
            }
        }

        public static string MODE_REMOTE
        {
            get
            {
                return ResourceManager.GetString("MODE_REMOTE", resourceCulture);
            }
        }

        public static string QuestionCalibrateNow
        {
            get
            {
                return ResourceManager.GetString("QuestionCalibrateNow", resourceCulture);
            }
        }

        public static string REFLECTANCE
        {
            get
            {
                return ResourceManager.GetString("REFLECTANCE", resourceCulture);
            }
        }

        public static string SPECULAR_EXCLUDED
        {
            get
            {
                return ResourceManager.GetString("SPECULAR_EXCLUDED", resourceCulture);
            }
        }

        public static string SPECULAR_INCLUDED
        {
            get
            {
                return ResourceManager.GetString("SPECULAR_INCLUDED", resourceCulture);
            }
        }

        public static string Transmittance
        {
            get
            {
                return ResourceManager.GetString("Transmittance", resourceCulture);
            }
        }

        public static string WAVELENGTH_31
        {
            get
            {
                return ResourceManager.GetString("WAVELENGTH_31", resourceCulture);
            }
        }

        public static string WAVELENGTH_36
        {
            get
            {
                return ResourceManager.GetString("WAVELENGTH_36", resourceCulture);
            }
        }
    }
}
