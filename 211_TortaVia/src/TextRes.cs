/*
 * Supplies localized captions, messages, error texts and control labels as static string
 * properties, each reading one fixed key from the "TortaVia.TextRes" resources embedded in this
 * assembly. Every property goes through the single lazily created ResourceManager and passes the
 * shared Culture value, so the culture chosen before a read decides which translation that read
 * returns. The class holds no per-instance state and does no formatting or caching of strings
 * itself; each property read performs a fresh lookup.
 */
namespace TortaVia {
    /// <summary>
    /// The DebuggerNonUserCode attribute makes the debugger step over these accessors by default,
    /// so stepping into a property read returns straight to the calling code.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class TextRes {
        
        /// <summary>
        /// Stays null until the ResourceManager getter first runs; from then on the same manager
        /// serves every lookup for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, and passed as the culture argument to every GetString call below; with
        /// null, ResourceManager uses the calling thread's CurrentUICulture instead. Because the
        /// field is static, one assignment affects all callers and threads.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static, so nothing needs an instance; the internal modifier still keeps
        /// outside assemblies from creating one.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextRes() {
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creating the manager only on first use means merely loading the class does no
                // resource work; later reads reuse the stored instance.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the namespace-qualified name of the embedded
                    // resources; if it does not, construction still succeeds but the first
                    // GetString call throws MissingManifestResourceException. Passing this class's
                    // own assembly means satellite assemblies are searched relative to it.
                    resourceMan = new global::System.Resources.ResourceManager(
                        "TortaVia.TextRes", typeof(TextRes).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns exactly what was last assigned, including null; it does not report the
                // UI culture actually used for lookups when the field is null.
                return resourceCulture;
            }
            set {
                // No validation happens here; a culture without satellite resources is accepted
                // and lookups simply fall back to the neutral strings.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Every property from here on follows the same pattern: the key literal matches the
        /// property name, and when the key exists neither in the chosen culture nor in the neutral
        /// resources GetString returns null, which the caller then receives unchanged.
        /// </summary>
        public static string CAPTION_CALIBRATE_BLACK_REFLECTANCE {
            get {
                return ResourceManager.GetString("CAPTION_CALIBRATE_BLACK_REFLECTANCE", resourceCulture);
            }
        }

        /// <summary>
        /// The CAPTION_ properties come in reflectance and transmission pairs; each pair member is
        /// a separate key, so adding a translation requires entries for both.
        /// </summary>
        public static string CAPTION_CALIBRATE_BLACK_TRANSMISSION {
            get {
                return ResourceManager.GetString("CAPTION_CALIBRATE_BLACK_TRANSMISSION", resourceCulture);
            }
        }

        public static string CAPTION_CALIBRATE_WHITE_REFLECTANCE {
            get {
                return ResourceManager.GetString("CAPTION_CALIBRATE_WHITE_REFLECTANCE", resourceCulture);
            }
        }

        public static string CAPTION_CALIBRATE_WHITE_TRANSMISSION {
            get {
                return ResourceManager.GetString("CAPTION_CALIBRATE_WHITE_TRANSMISSION", resourceCulture);
            }
        }
        
        public static string CAPTION_CALIBRATED_REFLECTANCE {
            get {
                return ResourceManager.GetString("CAPTION_CALIBRATED_REFLECTANCE", resourceCulture);
            }
        }
        
        
        public static string CAPTION_CALIBRATED_TRANSMISSION {
            get {
                return ResourceManager.GetString("CAPTION_CALIBRATED_TRANSMISSION", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lookups happen at read time, so a caption read inside an error handler reflects the
        /// culture in force at that moment rather than at startup.
        /// </summary>
        public static string CAPTION_ERROR_MESSAGEBOX_TRANSFER {
            get {
                return ResourceManager.GetString("CAPTION_ERROR_MESSAGEBOX_TRANSFER", resourceCulture);
            }
        }
        
        
        public static string CAPTION_MEASURE {
            get {
                return ResourceManager.GetString("CAPTION_MEASURE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two message-box caption keys are independent of the message body keys; a caller
        /// combines them, as this class never pairs a caption with a text.
        /// </summary>
        public static string CAPTION_MESSAGEBOX_ERROR {
            get {
                return ResourceManager.GetString("CAPTION_MESSAGEBOX_ERROR", resourceCulture);
            }
        }
        
        public static string CAPTION_MESSAGEBOX_WARNING {
            get {
                return ResourceManager.GetString("CAPTION_MESSAGEBOX_WARNING", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ER_ keys return plain strings with no arguments; if a stored text contains
        /// placeholders, filling them is up to the caller, since nothing here calls string.Format.
        /// </summary>
        public static string ER_COULD_NOT_OPEN_PORT {
            get {
                return ResourceManager.GetString("ER_COULD_NOT_OPEN_PORT", resourceCulture);
            }
        }
        
        public static string ER_DISCONNECTED {
            get {
                return ResourceManager.GetString("ER_DISCONNECTED", resourceCulture);
            }
        }
        
        public static string ER_NO_COM_PORTS {
            get {
                return ResourceManager.GetString("ER_NO_COM_PORTS", resourceCulture);
            }
        }
        
        public static string ER_NO_VALUES_RETURNED {
            get {
                return ResourceManager.GetString("ER_NO_VALUES_RETURNED", resourceCulture);
            }
        }
        
        public static string ER_NOT_ONLINE {
            get {
                return ResourceManager.GetString("ER_NOT_ONLINE", resourceCulture);
            }
        }
        
        public static string ER_NOT_READY_TO_SEND {
            get {
                return ResourceManager.GetString("ER_NOT_READY_TO_SEND", resourceCulture);
            }
        }
        
        public static string ER_PORT_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("ER_PORT_NOT_AVAILABLE", resourceCulture);
            }
        }
        
        public static string ER_RETURNED_MSG_TO_SHORT {
            get {
                return ResourceManager.GetString("ER_RETURNED_MSG_TO_SHORT", resourceCulture);
            }
        }
        
        /// <summary>
        /// ER_UNKNOWN and ER_UNKNOWN_CODE are two distinct keys; each one is read only when its own
        /// property is accessed.
        /// </summary>
        public static string ER_UNKNOWN {
            get {
                return ResourceManager.GetString("ER_UNKNOWN", resourceCulture);
            }
        }
        
        public static string ER_UNKNOWN_CODE {
            get {
                return ResourceManager.GetString("ER_UNKNOWN_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The keys with a two-digit suffix are matched by exact text only; this class holds no
        /// mapping from a number to a key, so code that picks a message from a numeric value must
        /// select the property itself, and a suffix without a property here has no text available
        /// through this class.
        /// </summary>
        public static string ER00 {
            get {
                return ResourceManager.GetString("ER00", resourceCulture);
            }
        }
        
        public static string ER02 {
            get {
                return ResourceManager.GetString("ER02", resourceCulture);
            }
        }
        
        public static string ER05 {
            get {
                return ResourceManager.GetString("ER05", resourceCulture);
            }
        }
        
        public static string ER07 {
            get {
                return ResourceManager.GetString("ER07", resourceCulture);
            }
        }
        
        public static string ER11 {
            get {
                return ResourceManager.GetString("ER11", resourceCulture);
            }
        }
        
        public static string ER13 {
            get {
                return ResourceManager.GetString("ER13", resourceCulture);
            }
        }
        
        public static string ER17 {
            get {
                return ResourceManager.GetString("ER17", resourceCulture);
            }
        }
        
        public static string ER18 {
            get {
                return ResourceManager.GetString("ER18", resourceCulture);
            }
        }
        
        public static string ER24 {
            get {
                return ResourceManager.GetString("ER24", resourceCulture);
            }
        }
        
        public static string ER25 {
            get {
                return ResourceManager.GetString("ER25", resourceCulture);
            }
        }
        
        public static string ER26 {
            get {
                return ResourceManager.GetString("ER26", resourceCulture);
            }
        }
        
        public static string ER28 {
            get {
                return ResourceManager.GetString("ER28", resourceCulture);
            }
        }
        
        public static string ER30 {
            get {
                return ResourceManager.GetString("ER30", resourceCulture);
            }
        }
        
        public static string ER37 {
            get {
                return ResourceManager.GetString("ER37", resourceCulture);
            }
        }
        
        public static string ER38 {
            get {
                return ResourceManager.GetString("ER38", resourceCulture);
            }
        }
        
        public static string ER99 {
            get {
                return ResourceManager.GetString("ER99", resourceCulture);
            }
        }
        
        /// <summary>
        /// ERROR_ keys use a different prefix from the ER_ keys above; the prefix is part of the
        /// key, so the resource file must spell it exactly as written here.
        /// </summary>
        public static string ERROR_TIMEOUT {
            get {
                return ResourceManager.GetString("ERROR_TIMEOUT", resourceCulture);
            }
        }
        
        public static string ERROR_TRANSMITTING_DATA {
            get {
                return ResourceManager.GetString("ERROR_TRANSMITTING_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        /// The GROUP_ strings are labels for grouping controls; reading them again after a Culture
        /// change is what lets an open form switch language.
        /// </summary>
        public static string GROUP_AREA {
            get {
                return ResourceManager.GetString("GROUP_AREA", resourceCulture);
            }
        }
        
        public static string GROUP_COMPORT {
            get {
                return ResourceManager.GetString("GROUP_COMPORT", resourceCulture);
            }
        }
        
        public static string GROUP_MODE {
            get {
                return ResourceManager.GetString("GROUP_MODE", resourceCulture);
            }
        }
        
        public static string GROUP_SPECULAR {
            get {
                return ResourceManager.GetString("GROUP_SPECULAR", resourceCulture);
            }
        }
        
        public static string GROUP_UVAMOUNT {
            get {
                return ResourceManager.GetString("GROUP_UVAMOUNT", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each MESSAGE_CALIBRATE_ text is its own entry, separate from the matching CAPTION_
        /// entry, so a dialog usually reads two properties to build its title and body.
        /// </summary>
        public static string MESSAGE_CALIBRATE_BLACK_REFLECTANCE {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK_REFLECTANCE", resourceCulture);
            }
        }
        
        public static string MESSAGE_CALIBRATE_BLACK_TRANSMISSION {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK_TRANSMISSION", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key extends the plain black-transmission key with an extra suffix; the two are
        /// looked up independently and neither falls back to the other.
        /// </summary>
        public static string MESSAGE_CALIBRATE_BLACK_TRANSMISSION_MOUNT_LAV {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK_TRANSMISSION_MOUNT_LAV", resourceCulture);
            }
        }
        
        public static string MESSAGE_CALIBRATE_WHITE_REFLECTANCE {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE_REFLECTANCE", resourceCulture);
            }
        }
        
        public static string MESSAGE_CALIBRATE_WHITE_TRANSMISSION {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE_TRANSMISSION", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal here is spelled differently from the CAPTION_CALIBRATED_REFLECTANCE key;
        /// a lookup succeeds only when the resource entry uses this exact spelling, and renaming
        /// the property alone would not change the key it reads.
        /// </summary>
        public static string MESSAGE_CALIBRATED_REFECTANCE {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATED_REFECTANCE", resourceCulture);
            }
        }
        
        public static string MESSAGE_CALIBRATED_TRANSMISSION {
            get {
                return ResourceManager.GetString("MESSAGE_CALIBRATED_TRANSMISSION", resourceCulture);
            }
        }
        
        public static string MESSAGE_CONNECTED {
            get {
                return ResourceManager.GetString("MESSAGE_CONNECTED", resourceCulture);
            }
        }
        
        public static string MESSAGE_ERROR_IN_CALIBRATION {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_IN_CALIBRATION", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every property here, this performs a full ResourceManager lookup on each read, so
        /// reading it during shutdown still needs the resources to be loadable.
        /// </summary>
        public static string MESSAGE_FATAL_ERROR {
            get {
                return ResourceManager.GetString("MESSAGE_FATAL_ERROR", resourceCulture);
            }
        }
        
        public static string MESSAGE_INSTRUMENT_NOT_CONNECTED {
            get {
                return ResourceManager.GetString("MESSAGE_INSTRUMENT_NOT_CONNECTED", resourceCulture);
            }
        }
        
        public static string MESSAGE_INSTRUMENT_NOT_READY {
            get {
                return ResourceManager.GetString("MESSAGE_INSTRUMENT_NOT_READY", resourceCulture);
            }
        }
        
        public static string MESSAGE_NOT_CALIBRATED {
            get {
                return ResourceManager.GetString("MESSAGE_NOT_CALIBRATED", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the text is returned; any value such as a version or serial number shown beside it
        /// has to be appended or formatted by the caller.
        /// </summary>
        public static string MESSAGE_ROM_VERSION {
            get {
                return ResourceManager.GetString("MESSAGE_ROM_VERSION", resourceCulture);
            }
        }
        
        public static string MESSAGE_SERIAL_NUMBER {
            get {
                return ResourceManager.GetString("MESSAGE_SERIAL_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        /// The OK keys with a two-digit suffix are read by exact name like the ER keys; no numeric
        /// conversion takes place.
        /// </summary>
        public static string OK02 {
            get {
                return ResourceManager.GetString("OK02", resourceCulture);
            }
        }
        
        public static string OK09 {
            get {
                return ResourceManager.GetString("OK09", resourceCulture);
            }
        }
        
        public static string OK10 {
            get {
                return ResourceManager.GetString("OK10", resourceCulture);
            }
        }
        
        /// <summary>
        /// The RADIOBUTTON_ properties give the texts for option controls; their suffixes are used
        /// only as part of the key and are not interpreted anywhere in this class.
        /// </summary>
        public static string RADIOBUTTON_LAV {
            get {
                return ResourceManager.GetString("RADIOBUTTON_LAV", resourceCulture);
            }
        }
        
        public static string RADIOBUTTON_MAV {
            get {
                return ResourceManager.GetString("RADIOBUTTON_MAV", resourceCulture);
            }
        }
        
        public static string RADIOBUTTON_REFL {
            get {
                return ResourceManager.GetString("RADIOBUTTON_REFL", resourceCulture);
            }
        }
        
        public static string RADIOBUTTON_SAV {
            get {
                return ResourceManager.GetString("RADIOBUTTON_SAV", resourceCulture);
            }
        }
        
        public static string RADIOBUTTON_SCE {
            get {
                return ResourceManager.GetString("RADIOBUTTON_SCE", resourceCulture);
            }
        }
        
        public static string RADIOBUTTON_SCI {
            get {
                return ResourceManager.GetString("RADIOBUTTON_SCI", resourceCulture);
            }
        }
        
        public static string RADIOBUTTON_TRANS {
            get {
                return ResourceManager.GetString("RADIOBUTTON_TRANS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digits at the end belong to the key name; this class does not parse or use them as
        /// numbers.
        /// </summary>
        public static string RADIOBUTTON_WAVELENGTH_31 {
            get {
                return ResourceManager.GetString("RADIOBUTTON_WAVELENGTH_31", resourceCulture);
            }
        }
        
        public static string RADIOBUTTON_WAVELENGTH_36 {
            get {
                return ResourceManager.GetString("RADIOBUTTON_WAVELENGTH_36", resourceCulture);
            }
        }
        
        /// <summary>
        /// The WAIT_FOR_ texts are fetched in the same way as the rest, so a caller showing one
        /// while waiting gets the translation for the culture set at that moment.
        /// </summary>
        public static string WAIT_FOR_AFTER_BLACK_CALIBRATION {
            get {
                return ResourceManager.GetString("WAIT_FOR_AFTER_BLACK_CALIBRATION", resourceCulture);
            }
        }
        
        public static string WAIT_FOR_AFTER_WHITE_CALIBRATION {
            get {
                return ResourceManager.GetString("WAIT_FOR_AFTER_WHITE_CALIBRATION", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last accessor; adding a new text means adding a matching resource entry and a property
        /// of this same form, with the key literal identical to the entry name.
        /// </summary>
        public static string WAIT_FOR_MEASURE_RESULT {
            get {
                return ResourceManager.GetString("WAIT_FOR_MEASURE_RESULT", resourceCulture);
            }
        }
    }
}
