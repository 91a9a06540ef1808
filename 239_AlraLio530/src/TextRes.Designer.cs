namespace AlraLio530 {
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
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlraLio530.TextRes", typeof(TextRes).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Calibrate {
            get {
                return ResourceManager.GetString("Calibrate", resourceCulture);
            }
        }
        
        public static string CAPTION_CALIBRATE_BLACK {
            get {
                return ResourceManager.GetString("CAPTION_CALIBRATE_BLACK", resourceCulture);
            }
        }
        
        public static string CAPTION_CALIBRATE_WHITE {
            get {
                return ResourceManager.GetString("CAPTION_CALIBRATE_WHITE", resourceCulture);
            }
        }
        
        public static string DEVICE_CALIBRATION {
            get {
                return ResourceManager.GetString("DEVICE_CALIBRATION", resourceCulture);
            }
        }
        
        public static string Error11 {
            get {
                return ResourceManager.GetString("Error11", resourceCulture);
            }
        }
        
        public static string Error12 {
            get {
                return ResourceManager.GetString("Error12", resourceCulture);
            }
        }
        
        public static string Error13 {
            get {
                return ResourceManager.GetString("Error13", resourceCulture);
            }
        }
        
        public static string Error14 {
            get {
                return ResourceManager.GetString("Error14", resourceCulture);
            }
        }
        
        public static string Error15 {
            get {
                return ResourceManager.GetString("Error15", resourceCulture);
            }
        }
        
        public static string Error16 {
            get {
                return ResourceManager.GetString("Error16", resourceCulture);
            }
        }
        
        public static string Error20 {
            get {
                return ResourceManager.GetString("Error20", resourceCulture);
            }
        }
        
        public static string Error21 {
            get {
                return ResourceManager.GetString("Error21", resourceCulture);
            }
        }
        
        public static string Error22 {
            get {
                return ResourceManager.GetString("Error22", resourceCulture);
            }
        }
        
        public static string Error23 {
            get {
                return ResourceManager.GetString("Error23", resourceCulture);
            }
        }
        
        public static string Error24 {
            get {
                return ResourceManager.GetString("Error24", resourceCulture);
            }
        }
        
        public static string Error25 {
            get {
                return ResourceManager.GetString("Error25", resourceCulture);
            }
        }
        
        public static string Error26 {
            get {
                return ResourceManager.GetString("Error26", resourceCulture);
            }
        }
        
        public static string Error27 {
            get {
                return ResourceManager.GetString("Error27", resourceCulture);
            }
        }
        
        public static string Error28 {
            get {
                return ResourceManager.GetString("Error28", resourceCulture);
            }
        }
        
        public static string Error29 {
            get {
                return ResourceManager.GetString("Error29", resourceCulture);
            }
        }
        
        public static string Error2A {
            get {
                return ResourceManager.GetString("Error2A", resourceCulture);
            }
        }
        
        public static string Error30 {
            get {
                return ResourceManager.GetString("Error30", resourceCulture);
            }
        }
        
        public static string Error31 {
            get {
                return ResourceManager.GetString("Error31", resourceCulture);
            }
        }
        
        public static string Error32 {
            get {
                return ResourceManager.GetString("Error32", resourceCulture);
            }
        }
        
        public static string Error33 {
            get {
                return ResourceManager.GetString("Error33", resourceCulture);
            }
        }
        
        public static string Error34 {
            get {
                return ResourceManager.GetString("Error34", resourceCulture);
            }
        }
        
        public static string Error35 {
            get {
                return ResourceManager.GetString("Error35", resourceCulture);
            }
        }
        
        public static string Error36 {
            get {
                return ResourceManager.GetString("Error36", resourceCulture);
            }
        }
        
        public static string Error37 {
            get {
                return ResourceManager.GetString("Error37", resourceCulture);
            }
        }
        
        public static string Error38 {
            get {
                return ResourceManager.GetString("Error38", resourceCulture);
            }
        }
        
        public static string Error39 {
            get {
                return ResourceManager.GetString("Error39", resourceCulture);
            }
        }
        
        public static string Error3A {
            get {
                return ResourceManager.GetString("Error3A", resourceCulture);
            }
        }
        
        public static string Error3B {
            get {
                return ResourceManager.GetString("Error3B", resourceCulture);
            }
        }
        
        public static string Error3C {
            get {
                return ResourceManager.GetString("Error3C", resourceCulture);
            }
        }
        
        public static string Error3D {
            get {
                return ResourceManager.GetString("Error3D", resourceCulture);
            }
        }
        
        public static string Error3E {
            get {
                return ResourceManager.GetString("Error3E", resourceCulture);
            }
        }
        
        public static string GRETAG_ERROR_FAILED_TO_INITIALIZE {
            get {
                return ResourceManager.GetString("GRETAG_ERROR_FAILED_TO_INITIALIZE", resourceCulture);
            }
        }
        
        public static string MESSAGE_CALIBRATE_BLACK {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK", resourceCulture);
            }
        }
        
        public static string MESSAGE_CALIBRATE_WHITE {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE", resourceCulture);
            }
        }
        
        public static string MESSAGE_CALIBRATED {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATED", resourceCulture);
            }
        }
        
        public static string MESSAGE_CONNECTED {
            get {
                return ResourceManager.GetString("MESSAGE_CONNECTED", resourceCulture);
            }
        }
        
        public static string RADIOBUTTON_LOCAL {
            get {
                return ResourceManager.GetString("RADIOBUTTON_LOCAL", resourceCulture);
            }
        }
        
        public static string RADIOBUTTON_REMOTE {
            get {
                return ResourceManager.GetString("RADIOBUTTON_REMOTE", resourceCulture);
            }
        }
        
        public static string ALRALIO_ERROR_CALIBRATION_CANCELLED_BY_USER {
            get {
                return ResourceManager.GetString("ALRALIO_ERROR_CALIBRATION_CANCELLED_BY_USER", resourceCulture);
            }
        }
        
        public static string ALRALIO_ERROR_CALIBRATION_OVER_BLACK_FAILED {
            get {
                return ResourceManager.GetString("ALRALIO_ERROR_CALIBRATION_OVER_BLACK_FAILED", resourceCulture);
            }
        }
        
        public static string ALRALIO_ERROR_CALIBRATION_OVER_WHITE_FAILED {
            get {
                return ResourceManager.GetString("ALRALIO_ERROR_CALIBRATION_OVER_WHITE_FAILED", resourceCulture);
            }
        }
        
        public static string ALRALIO_ERROR_DEVICE_NOT_CALIBRATED {
            get {
                return ResourceManager.GetString("ALRALIO_ERROR_DEVICE_NOT_CALIBRATED", resourceCulture);
            }
        }
        
        public static string ALRALIO_ERROR_DEVICE_NOT_CALIBRATED_MEASUREMENT {
            get {
                return ResourceManager.GetString("ALRALIO_ERROR_DEVICE_NOT_CALIBRATED_MEASUREMENT", resourceCulture);
            }
        }
    }
}
