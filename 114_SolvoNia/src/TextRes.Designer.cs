namespace SolvoNia
{
    /// <summary>
    ///  La classe est utilisé dans l'initiation des ressources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]


    internal class TextRes
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextRes()
        {
        }

        /// <summary>
        ///  Retourne le cache de l'instance ResourceManager utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    var temp = new global::System.Resources.ResourceManager("SolvoNia.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressources fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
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

        internal static string ERROR_BAD_COMMAND
        {
            get
            {
                return ResourceManager.GetString("ERROR_BAD_COMMAND", resourceCulture);
            }
        }

        internal static string GROUP_APERTURE
        {
            get
            {
                return ResourceManager.GetString("GROUP_APERTURE", resourceCulture);
            }
        }

        internal static string GROUP_COMPORT
        {
            get
            {
                return ResourceManager.GetString("GROUP_COMPORT", resourceCulture);
            }
        }

        internal static string GROUP_MODE
        {
            get
            {
                return ResourceManager.GetString("GROUP_MODE", resourceCulture);
            }
        }

        internal static string GROUP_SPECULAR_COMPONENT
        {
            get
            {
                return ResourceManager.GetString("GROUP_SPECULAR_COMPONENT", resourceCulture);
            }
        }

        internal static string LINK_WHITE_TILE_DATA
        {
            get
            {
                return ResourceManager.GetString("LINK_WHITE_TILE_DATA", resourceCulture);
            }
        }

        internal static string MESSAGE_CALIBRATE_BLACK
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK", resourceCulture);
            }
        }

        internal static string MESSAGE_CALIBRATE_BLACK_FAILED
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK_FAILED", resourceCulture);
            }
        }

        internal static string MESSAGE_CALIBRATE_FAILED_TO_RESET
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_FAILED_TO_RESET", resourceCulture);
            }
        }

        internal static string MESSAGE_CALIBRATE_GENERAL
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_GENERAL", resourceCulture);
            }
        }

        internal static string MESSAGE_CALIBRATE_OK
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_OK", resourceCulture);
            }
        }

        internal static string MESSAGE_CALIBRATE_WHITE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE", resourceCulture);
            }
        }

        internal static string MESSAGE_CALIBRATE_WHITE_FAILED
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE_FAILED", resourceCulture);
            }
        }

        internal static string MESSAGE_DETECTED_DEVICE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_DETECTED_DEVICE", resourceCulture);
            }
        }

        internal static string MESSAGE_DEVICE_NOT_CONNECTED
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_DEVICE_NOT_CONNECTED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DURING_MEASUREMENT
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_DURING_MEASUREMENT", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_NO_WHITE_MEAS_DATA
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_NO_WHITE_MEAS_DATA", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_NO_WHITE_TILE_DATA
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_ERROR_NO_WHITE_TILE_DATA", resourceCulture);
            }
        }

        internal static string MESSAGE_FAILED_TO_EXTRACT_SPECTRUM
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_FAILED_TO_EXTRACT_SPECTRUM", resourceCulture);
            }
        }

        internal static string MESSAGE_FAILED_TO_INITIALIZE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_FAILED_TO_INITIALIZE", resourceCulture);
            }
        }

        internal static string MESSAGE_FIRMWARE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_FIRMWARE", resourceCulture);
            }
        }

        internal static string MESSAGE_SERIAL_NUMBER
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_SERIAL_NUMBER", resourceCulture);
            }
        }

        internal static string MESSAGE_TRANSFER_ERRORS_UNSOLVABLE
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_TRANSFER_ERRORS_UNSOLVABLE", resourceCulture);
            }
        }

        internal static string MESSAGE_WARNING_CALIBRATION_NECESSARY
        {
            get
            {
                return ResourceManager.GetString("MESSAGE_WARNING_CALIBRATION_NECESSARY", resourceCulture);
            }
        }

        internal static string RADIOBUTTON_APERTURE_LAV
        {
            get
            {
                return ResourceManager.GetString("RADIOBUTTON_APERTURE_LAV", resourceCulture);
            }
        }

        internal static string RADIOBUTTON_APERTURE_SAV
        {
            get
            {
                return ResourceManager.GetString("RADIOBUTTON_APERTURE_SAV", resourceCulture);
            }
        }

        internal static string RADIOBUTTON_APERTURE_USAV
        {
            get
            {
                return ResourceManager.GetString("RADIOBUTTON_APERTURE_USAV", resourceCulture);
            }
        }

        internal static string RADIOBUTTON_MODE_LOCAL
        {
            get
            {
                return ResourceManager.GetString("RADIOBUTTON_MODE_LOCAL", resourceCulture);
            }
        }

        internal static string RADIOBUTTON_MODE_REMOTE
        {
            get
            {
                return ResourceManager.GetString("RADIOBUTTON_MODE_REMOTE", resourceCulture);
            }
        }

        internal static string RADIOBUTTON_SPECULAR_EXCLUDED
        {
            get
            {
                return ResourceManager.GetString("RADIOBUTTON_SPECULAR_EXCLUDED", resourceCulture);
            }
        }

        internal static string RADIOBUTTON_SPECULAR_INCLUDED
        {
            get
            {
                return ResourceManager.GetString("RADIOBUTTON_SPECULAR_INCLUDED", resourceCulture);
            }
        }

        internal static string TITLE_CALIBRATION_MESSAGEBOX
        {
            get
            {
                return ResourceManager.GetString("TITLE_CALIBRATION_MESSAGEBOX", resourceCulture);
            }
        }

        internal static string TITLE_CHECK_CONNECTION_MESSAGEBOX
        {
            get
            {
                return ResourceManager.GetString("TITLE_CHECK_CONNECTION_MESSAGEBOX", resourceCulture);
            }
        }

        internal static string TITLE_ERROR_MESSAGEBOX_TRANSFER
        {
            get
            {
                return ResourceManager.GetString("TITLE_ERROR_MESSAGEBOX_TRANSFER", resourceCulture);
            }
        }
    }
}
