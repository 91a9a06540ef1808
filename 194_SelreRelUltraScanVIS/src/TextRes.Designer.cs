#pragma warning disable 1591

namespace SelreRelUltraScanVIS {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TextRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextRes() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelreRelUltraScanVIS.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string CAPTION_CALIBRATE {
            get { return ResourceManager.GetString("CAPTION_CALIBRATE", resourceCulture); }
        }
        
        public static string CAPTION_CALIBRATE_BLACK {
            get { return ResourceManager.GetString("CAPTION_CALIBRATE_BLACK", resourceCulture); }
        }
        
        public static string CAPTION_CALIBRATE_WHITE {
            get { return ResourceManager.GetString("CAPTION_CALIBRATE_WHITE", resourceCulture); }
        }
        
        public static string CAPTION_MEASURE {
            get { return ResourceManager.GetString("CAPTION_MEASURE", resourceCulture); }
        }
        
        public static string ERROR_TIMEOUT {
            get { return ResourceManager.GetString("ERROR_TIMEOUT", resourceCulture); }
        }
        
        public static string MESSAGE_CALIBRATE_BLACK {
            get { return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK", resourceCulture); }
        }

        public static string MESSAGE_CALIBRATE_WARNING {
            get { return ResourceManager.GetString("MESSAGE_CALIBRATE_WARNING", resourceCulture); }
        }
        
        public static string MESSAGE_CALIBRATE_WHITE {
            get { return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE", resourceCulture); }
        }
        
        public static string MESSAGE_CALIBRATED {
            get { return ResourceManager.GetString("MESSAGE_CALIBRATED", resourceCulture); }
        }
        
        public static string MESSAGE_CONNECTED {
            get { return ResourceManager.GetString("MESSAGE_CONNECTED", resourceCulture); }
        }
        
        public static string MESSAGE_FATAL_ERROR {
            get { return ResourceManager.GetString("MESSAGE_FATAL_ERROR", resourceCulture); }
        }
        
        public static string MESSAGE_INSTRUMENT_NOT_READY {
            get { return ResourceManager.GetString("MESSAGE_INSTRUMENT_NOT_READY", resourceCulture); }
        }
        
        public static string MESSAGE_INVALID_BLACK_CALIBRATION {
            get { return ResourceManager.GetString("MESSAGE_INVALID_BLACK_CALIBRATION", resourceCulture); }
        }
        
        public static string MESSAGE_INVALID_WHITE_CALIBRATION {
            get { return ResourceManager.GetString("MESSAGE_INVALID_WHITE_CALIBRATION", resourceCulture); }
        }
        
        public static string MESSAGE_MEASURE_CALIBRATION_EXPIRED {
            get { return ResourceManager.GetString("MESSAGE_MEASURE_CALIBRATION_EXPIRED", resourceCulture); }
        }
        
        public static string MESSAGE_MEASUREMENT_ERROR {
            get { return ResourceManager.GetString("MESSAGE_MEASUREMENT_ERROR", resourceCulture); }
        }

        public static string MESSAGE_ROM_VERSION {
            get { return ResourceManager.GetString("MESSAGE_ROM_VERSION", resourceCulture); }
        }
        
        public static string MESSAGE_SERIAL_NUMBER {
            get { return ResourceManager.GetString("MESSAGE_SERIAL_NUMBER", resourceCulture); }
        }
        
        public static string RADIOBUTTON_CUTOFF_CUSTOM {
            get { return ResourceManager.GetString("RADIOBUTTON_CUTOFF_CUSTOM", resourceCulture); }
        }
        
        public static string RADIOBUTTON_CUTOFF_IN {
            get { return ResourceManager.GetString("RADIOBUTTON_CUTOFF_IN", resourceCulture); }
        }
        
        public static string RADIOBUTTON_CUTOFF_NOMINAL {
            get { return ResourceManager.GetString("RADIOBUTTON_CUTOFF_NOMINAL", resourceCulture); }
        }
        
        public static string RADIOBUTTON_CUTOFF_NONE {
            get { return ResourceManager.GetString("RADIOBUTTON_CUTOFF_NONE", resourceCulture); }
        }
        
        public static string RADIOBUTTON_LAV {
            get { return ResourceManager.GetString("RADIOBUTTON_LAV", resourceCulture); }
        }
        
        public static string RADIOBUTTON_MAV {
            get { return ResourceManager.GetString("RADIOBUTTON_MAV", resourceCulture); }
        }
        
        public static string RADIOBUTTON_REFL {
            get { return ResourceManager.GetString("RADIOBUTTON_REFL", resourceCulture); }
        }
        
        public static string RADIOBUTTON_SAV {
            get { return ResourceManager.GetString("RADIOBUTTON_SAV", resourceCulture); }
        }
        
        public static string RADIOBUTTON_SCE {
            get { return ResourceManager.GetString("RADIOBUTTON_SCE", resourceCulture); }
        }
        
        public static string RADIOBUTTON_SCI {
            get { return ResourceManager.GetString("RADIOBUTTON_SCI", resourceCulture); }
        }

        public static string RADIOBUTTON_TRANS {
            get { return ResourceManager.GetString("RADIOBUTTON_TRANS", resourceCulture); }
        }
    }
}
#pragma warning restore 1591
