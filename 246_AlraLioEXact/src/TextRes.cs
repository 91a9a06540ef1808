namespace AlraLioEXact {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   Written from the driver's callers: the part holds no .resx and no Designer comments for
    ///   these strings, so their texts are not in the tree (resources named "AlraLioEXact.TextRes").
    /// </summary>
    internal class TextRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal TextRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlraLioEXact.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AlralioExactLicenseNotAvailable {
            get {
                return ResourceManager.GetString("AlralioExactLicenseNotAvailable", resourceCulture);
            }
        }

        public static string AUTO_CALIBRATION {
            get {
                return ResourceManager.GetString("AUTO_CALIBRATION", resourceCulture);
            }
        }

        public static string CALIBRATION {
            get {
                return ResourceManager.GetString("CALIBRATION", resourceCulture);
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

        public static string CHANGE_FILTERPOSITION {
            get {
                return ResourceManager.GetString("CHANGE_FILTERPOSITION", resourceCulture);
            }
        }
    }
}
