/*
 * A strongly typed accessor for the string resources under the base name "EvleRel.TextRes" in this
 * assembly. One ResourceManager is created on first use and cached in a static field; each string
 * property looks up its own key through it with the culture held in Culture.
 */
namespace EvleRel {
    using System;
    
    
    /// <summary>
    ///   The driver's string resources ("EvleRel.TextRes"), with the keys the driver reads. The
    ///   part has no TextRes.resx and no generated class with the texts: the values are not
    ///   in the tree, so no .resx is embedded and each lookup throws MissingManifestResourceException.
    /// </summary>
    internal class TextRes {
        
        /// <summary>
        /// Stays null until ResourceManager is first read.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal TextRes() {
        }
        
        /// <summary>
        /// The first read creates the manager and stores it; every later read returns that same
        /// instance.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EvleRel.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Null by default, in which case the ResourceManager looks up each string with the
        /// thread's current UI culture; setting it affects every later lookup by every property.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each property passes its own name as the key, so renaming a property does not change the
        /// key it looks up.
        /// </summary>
        internal static string CheckConnectionSuccessMessage {
            get {
                return ResourceManager.GetString("CheckConnectionSuccessMessage", resourceCulture);
            }
        }

        internal static string InstrumentIsNotCalibrated {
            get {
                return ResourceManager.GetString("InstrumentIsNotCalibrated", resourceCulture);
            }
        }

        internal static string NoSpectrum {
            get {
                return ResourceManager.GetString("NoSpectrum", resourceCulture);
            }
        }

        internal static string OperationFailed {
            get {
                return ResourceManager.GetString("OperationFailed", resourceCulture);
            }
        }

        internal static string PerformWhiteCalibration {
            get {
                return ResourceManager.GetString("PerformWhiteCalibration", resourceCulture);
            }
        }

        internal static string UnsupportedInstrument {
            get {
                return ResourceManager.GetString("UnsupportedInstrument", resourceCulture);
            }
        }
    }
}
