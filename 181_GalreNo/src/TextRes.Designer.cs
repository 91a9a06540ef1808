namespace GalreNo {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TextRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GalreNo.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CAPTION_CALIBRATE {
            get {
                return ResourceManager.GetString("CAPTION_CALIBRATE", resourceCulture);
            }
        }
        
        internal static string CAPTION_CALIBRATE_BLACK {
            get {
                return ResourceManager.GetString("CAPTION_CALIBRATE_BLACK", resourceCulture);
            }
        }
        
        internal static string CAPTION_CALIBRATE_WHITE {
            get {
                return ResourceManager.GetString("CAPTION_CALIBRATE_WHITE", resourceCulture);
            }
        }
        
        internal static string CAPTION_ERROR {
            get {
                return ResourceManager.GetString("CAPTION_ERROR", resourceCulture);
            }
        }
        
        internal static string CAPTION_ERROR_MESSAGEBOX_TRANSFER {
            get {
                return ResourceManager.GetString("CAPTION_ERROR_MESSAGEBOX_TRANSFER", resourceCulture);
            }
        }
        
        internal static string CAPTION_INITIALIZING_INSTRUMENT {
            get {
                return ResourceManager.GetString("CAPTION_INITIALIZING_INSTRUMENT", resourceCulture);
            }
        }
        
        internal static string CAPTION_MEASURE {
            get {
                return ResourceManager.GetString("CAPTION_MEASURE", resourceCulture);
            }
        }
        
        internal static string CAPTION_ON_RECEIVE_EXCEPTION {
            get {
                return ResourceManager.GetString("CAPTION_ON_RECEIVE_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string CAPTION_WARNING {
            get {
                return ResourceManager.GetString("CAPTION_WARNING", resourceCulture);
            }
        }
        
        internal static string ER_UNKNOWN_CODE {
            get {
                return ResourceManager.GetString("ER_UNKNOWN_CODE", resourceCulture);
            }
        }
        
        internal static string ER00 {
            get {
                return ResourceManager.GetString("ER00", resourceCulture);
            }
        }
        
        internal static string ER02 {
            get {
                return ResourceManager.GetString("ER02", resourceCulture);
            }
        }
        
        internal static string ER03 {
            get {
                return ResourceManager.GetString("ER03", resourceCulture);
            }
        }
        
        internal static string ER05 {
            get {
                return ResourceManager.GetString("ER05", resourceCulture);
            }
        }
        
        internal static string ER07 {
            get {
                return ResourceManager.GetString("ER07", resourceCulture);
            }
        }
        
        internal static string ER08 {
            get {
                return ResourceManager.GetString("ER08", resourceCulture);
            }
        }
        
        internal static string ER10 {
            get {
                return ResourceManager.GetString("ER10", resourceCulture);
            }
        }
        
        internal static string ER11 {
            get {
                return ResourceManager.GetString("ER11", resourceCulture);
            }
        }
        
        internal static string ER13 {
            get {
                return ResourceManager.GetString("ER13", resourceCulture);
            }
        }
        
        internal static string ER17 {
            get {
                return ResourceManager.GetString("ER17", resourceCulture);
            }
        }
        
        internal static string ER18 {
            get {
                return ResourceManager.GetString("ER18", resourceCulture);
            }
        }
        
        internal static string ER20 {
            get {
                return ResourceManager.GetString("ER20", resourceCulture);
            }
        }
        
        internal static string ER22 {
            get {
                return ResourceManager.GetString("ER22", resourceCulture);
            }
        }
        
        internal static string ER24 {
            get {
                return ResourceManager.GetString("ER24", resourceCulture);
            }
        }
        
        internal static string ER25 {
            get {
                return ResourceManager.GetString("ER25", resourceCulture);
            }
        }
        
        internal static string ER27 {
            get {
                return ResourceManager.GetString("ER27", resourceCulture);
            }
        }
        
        internal static string ER28 {
            get {
                return ResourceManager.GetString("ER28", resourceCulture);
            }
        }
        
        internal static string ER35 {
            get {
                return ResourceManager.GetString("ER35", resourceCulture);
            }
        }
        
        internal static string ER36 {
            get {
                return ResourceManager.GetString("ER36", resourceCulture);
            }
        }
        
        internal static string ERROR_COULD_NOT_OPEN_PORT {
            get {
                return ResourceManager.GetString("ERROR_COULD_NOT_OPEN_PORT", resourceCulture);
            }
        }
        
        internal static string ERROR_DISCONNECTED {
            get {
                return ResourceManager.GetString("ERROR_DISCONNECTED", resourceCulture);
            }
        }
        
        internal static string ERROR_FATAL {
            get {
                return ResourceManager.GetString("ERROR_FATAL", resourceCulture);
            }
        }
        
        internal static string ERROR_INSTRUMENT_NOT_READY {
            get {
                return ResourceManager.GetString("ERROR_INSTRUMENT_NOT_READY", resourceCulture);
            }
        }
        
        internal static string ERROR_SAV_NOT_CM600 {
            get {
                return ResourceManager.GetString("ERROR_SAV_NOT_CM600", resourceCulture);
            }
        }
        
        internal static string ERROR_TIMEOUT_RECEIVING_DATA {
            get {
                return ResourceManager.GetString("ERROR_TIMEOUT_RECEIVING_DATA", resourceCulture);
            }
        }
        
        internal static string ERROR_TRANSMITTING_DATA {
            get {
                return ResourceManager.GetString("ERROR_TRANSMITTING_DATA", resourceCulture);
            }
        }
        
        internal static string GROUP_APERTURE {
            get {
                return ResourceManager.GetString("GROUP_APERTURE", resourceCulture);
            }
        }
        
        internal static string GROUP_COMPORT {
            get {
                return ResourceManager.GetString("GROUP_COMPORT", resourceCulture);
            }
        }
        
        internal static string GROUP_LOCAL_TRIGGER {
            get {
                return ResourceManager.GetString("GROUP_LOCAL_TRIGGER", resourceCulture);
            }
        }
        
        internal static string GROUP_SPECULAR_COMPONENT {
            get {
                return ResourceManager.GetString("GROUP_SPECULAR_COMPONENT", resourceCulture);
            }
        }
        
        internal static string GROUP_TRIGGER_MODE {
            get {
                return ResourceManager.GetString("GROUP_TRIGGER_MODE", resourceCulture);
            }
        }
        
        internal static string GROUP_WHITE_TILE {
            get {
                return ResourceManager.GetString("GROUP_WHITE_TILE", resourceCulture);
            }
        }
        
        internal static string LINK_WHITE_TILE_DATA {
            get {
                return ResourceManager.GetString("LINK_WHITE_TILE_DATA", resourceCulture);
            }
        }
        
        internal static string MESSAGE_CALIBRATE_BLACK {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK", resourceCulture);
            }
        }
        
        internal static string MESSAGE_CALIBRATE_WHITE {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE", resourceCulture);
            }
        }
        
        internal static string MESSAGE_CALIBRATED {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATED", resourceCulture);
            }
        }
        
        internal static string MESSAGE_CONNECTED {
            get {
                return ResourceManager.GetString("MESSAGE_CONNECTED", resourceCulture);
            }
        }
        
        internal static string MESSAGE_ERROR_IN_CALIBRATION {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_IN_CALIBRATION", resourceCulture);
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
        
        internal static string MESSAGE_NOT_CALIBRATED {
            get {
                return ResourceManager.GetString("MESSAGE_NOT_CALIBRATED", resourceCulture);
            }
        }
        
        internal static string MESSAGE_RESTART_LOCAL_TRIGGER_MANUALLY {
            get {
                return ResourceManager.GetString("MESSAGE_RESTART_LOCAL_TRIGGER_MANUALLY", resourceCulture);
            }
        }
        
        internal static string MESSAGE_SERIAL_NUMBER {
            get {
                return ResourceManager.GetString("MESSAGE_SERIAL_NUMBER", resourceCulture);
            }
        }
        
        internal static string MESSAGE_TRANSFER_ERRORS_UNSOLVABLE {
            get {
                return ResourceManager.GetString("MESSAGE_TRANSFER_ERRORS_UNSOLVABLE", resourceCulture);
            }
        }
        
        internal static string MODEL_CM600 {
            get {
                return ResourceManager.GetString("MODEL_CM600", resourceCulture);
            }
        }
        
        internal static string MODEL_CM700 {
            get {
                return ResourceManager.GetString("MODEL_CM700", resourceCulture);
            }
        }
        
        internal static string OK00 {
            get {
                return ResourceManager.GetString("OK00", resourceCulture);
            }
        }
        
        internal static string OK02 {
            get {
                return ResourceManager.GetString("OK02", resourceCulture);
            }
        }
        
        internal static string OK03 {
            get {
                return ResourceManager.GetString("OK03", resourceCulture);
            }
        }
        
        internal static string OK04 {
            get {
                return ResourceManager.GetString("OK04", resourceCulture);
            }
        }
        
        internal static string OK09 {
            get {
                return ResourceManager.GetString("OK09", resourceCulture);
            }
        }
        
        internal static string RADIOBUTTON_APERTURE_MAV {
            get {
                return ResourceManager.GetString("RADIOBUTTON_APERTURE_MAV", resourceCulture);
            }
        }
        
        internal static string RADIOBUTTON_APERTURE_SAV {
            get {
                return ResourceManager.GetString("RADIOBUTTON_APERTURE_SAV", resourceCulture);
            }
        }
        
        internal static string RADIOBUTTON_LOCAL {
            get {
                return ResourceManager.GetString("RADIOBUTTON_LOCAL", resourceCulture);
            }
        }
        
        internal static string RADIOBUTTON_REMOTE {
            get {
                return ResourceManager.GetString("RADIOBUTTON_REMOTE", resourceCulture);
            }
        }
        
        internal static string RADIOBUTTON_SPECULAR_EXCLUDED {
            get {
                return ResourceManager.GetString("RADIOBUTTON_SPECULAR_EXCLUDED", resourceCulture);
            }
        }
        
        internal static string RADIOBUTTON_SPECULAR_INCLUDED {
            get {
                return ResourceManager.GetString("RADIOBUTTON_SPECULAR_INCLUDED", resourceCulture);
            }
        }
        
        internal static string RADIOBUTTON_SPECULAR_INCLUDEDEXCLUDED {
            get {
                return ResourceManager.GetString("RADIOBUTTON_SPECULAR_INCLUDEDEXCLUDED", resourceCulture);
            }
        }
        
        internal static string TEXT_ROM_VERSION {
            get {
                return ResourceManager.GetString("TEXT_ROM_VERSION", resourceCulture);
            }
        }
        
        internal static string TEXT_SERIAL_NUMBER {
            get {
                return ResourceManager.GetString("TEXT_SERIAL_NUMBER", resourceCulture);
            }
        }
    }
}
