namespace AlraLioCi6xBase {
    /// <summary>
    ///   Una classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TextRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextRes() {
        }
        
        /// <summary>
        ///   Restituisce la classe ResourceManager nella cache utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlraLioCi6xBase.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite utilizzando questa classe di risorse fortemente tipizzata.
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
      
        public static string BLACK_CALIBRATION {
            get {
                return ResourceManager.GetString("BLACK_CALIBRATION", resourceCulture);
            }
        }
        
        public static string CALIBRATION_ABORTED {
            get {
                return ResourceManager.GetString("CALIBRATION_ABORTED", resourceCulture);
            }
        }
        
        public static string CALIBRATION_COMPLETE {
            get {
                return ResourceManager.GetString("CALIBRATION_COMPLETE", resourceCulture);
            }
        }
        
        public static string CANNOT_CONNECT {
            get {
                return ResourceManager.GetString("CANNOT_CONNECT", resourceCulture);
            }
        }
        
        public static string CannotGetApertureSizeFromDevice {
            get {
                return ResourceManager.GetString("CannotGetApertureSizeFromDevice", resourceCulture);
            }
        }
        
        public static string CannotResetAveragingMode {
            get {
                return ResourceManager.GetString("CannotResetAveragingMode", resourceCulture);
            }
        }
        
        public static string DEVICE_CALIBRATION {
            get {
                return ResourceManager.GetString("DEVICE_CALIBRATION", resourceCulture);
            }
        }
        
        public static string LicenseNotAvailable {
            get {
                return ResourceManager.GetString("LicenseNotAvailable", resourceCulture);
            }
        }
        
        public static string LOAD_DLL_FAILED {
            get {
                return ResourceManager.GetString("LOAD_DLL_FAILED", resourceCulture);
            }
        }
        
        public static string LOAD_DLL_SUCCESS {
            get {
                return ResourceManager.GetString("LOAD_DLL_SUCCESS", resourceCulture);
            }
        }
        
        public static string ProjectName {
            get {
                return ResourceManager.GetString("ProjectName", resourceCulture);
            }
        }
        
        public static string UvCalibration {
            get {
                return ResourceManager.GetString("UvCalibration", resourceCulture);
            }
        }
        
        public static string UvMeasurementModeError {
            get {
                return ResourceManager.GetString("UvMeasurementModeError", resourceCulture);
            }
        }
        
        public static string WHITE_CALIBRATION {
            get {
                return ResourceManager.GetString("WHITE_CALIBRATION", resourceCulture);
            }
        }
    }
}
