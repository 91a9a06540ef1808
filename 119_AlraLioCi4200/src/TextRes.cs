namespace AlraLioCi4200 {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   Written from the driver's callers: the part holds no .resx and no Designer comments for
    ///   these strings, so their texts are not in the tree (resources named "AlraLioCi4200.TextRes").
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlraLioCi4200.TextRes", typeof(TextRes).Assembly);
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

        public static string AlralioCi4200LicenseNotAvailable {
            get {
                return ResourceManager.GetString("AlralioCi4200LicenseNotAvailable", resourceCulture);
            }
        }

        public static string BlackCalibration {
            get {
                return ResourceManager.GetString("BlackCalibration", resourceCulture);
            }
        }

        public static string UvCalibration {
            get {
                return ResourceManager.GetString("UvCalibration", resourceCulture);
            }
        }

        public static string WhiteCalibration {
            get {
                return ResourceManager.GetString("WhiteCalibration", resourceCulture);
            }
        }
    }
}
