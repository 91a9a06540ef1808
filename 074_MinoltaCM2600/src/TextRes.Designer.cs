namespace MinoltaCM2600
{
    /// <summary>
    /// Strongly typed resource class for looking up localized strings.
    /// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	public class TextRes {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal TextRes() {
		}

		/// <summary>
		/// Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MinoltaCM2600.TextRes", typeof(TextRes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		/// Overrides the current thread's CurrentUICulture property for all
		/// resource lookups using this strongly typed resource class.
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
		
		/// <summary>
		///   Looks up a localized string similar to Calibrate.
		/// </summary>
		public static string CAPTION_CALIBRATE {
			get {
				return ResourceManager.GetString("CAPTION_CALIBRATE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Calibrating BLACK.
		/// </summary>
		public static string CAPTION_CALIBRATE_BLACK {
			get {
				return ResourceManager.GetString("CAPTION_CALIBRATE_BLACK", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Calibrating WHITE.
		/// </summary>
		public static string CAPTION_CALIBRATE_WHITE {
			get {
				return ResourceManager.GetString("CAPTION_CALIBRATE_WHITE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Error.
		/// </summary>
		public static string CAPTION_ERROR {
			get {
				return ResourceManager.GetString("CAPTION_ERROR", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Connect.
		/// </summary>
		public static string CAPTION_INIT_INSTRUMENT {
			get {
				return ResourceManager.GetString("CAPTION_INIT_INSTRUMENT", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Measure Color.
		/// </summary>
		public static string CAPTION_MEASURE {
			get {
				return ResourceManager.GetString("CAPTION_MEASURE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Warning.
		/// </summary>
		public static string CAPTION_WARNING {
			get {
				return ResourceManager.GetString("CAPTION_WARNING", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to COM{0}: Port could not be opened.
		/// </summary>
		public static string ER_COULD_NOT_OPEN_PORT {
			get {
				return ResourceManager.GetString("ER_COULD_NOT_OPEN_PORT", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Instrument was disconnected!\n No serial port available.
		/// </summary>
		public static string ER_DISCONNECTED {
			get {
				return ResourceManager.GetString("ER_DISCONNECTED", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to No ports available.
		/// </summary>
		public static string ER_NO_COM_PORTS {
			get {
				return ResourceManager.GetString("ER_NO_COM_PORTS", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to No color values was transmitted.
		/// </summary>
		public static string ER_NO_VALUES_RETURNED {
			get {
				return ResourceManager.GetString("ER_NO_VALUES_RETURNED", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Instrument is not in online mode.
		/// </summary>
		public static string ER_NOT_ONLINE {
			get {
				return ResourceManager.GetString("ER_NOT_ONLINE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Not ready to send measurement!\n\rInstrument might be in online mode.\n\rPlease turn it to remote mode befor continue..
		/// </summary>
		public static string ER_NOT_READY_TO_SEND {
			get {
				return ResourceManager.GetString("ER_NOT_READY_TO_SEND", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Port is used by another application.
		/// </summary>
		public static string ER_PORT_NOT_AVAILABLE {
			get {
				return ResourceManager.GetString("ER_PORT_NOT_AVAILABLE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Returned data package is to short.\nCheck instrument settings.
		/// </summary>
		public static string ER_RETURNED_MSG_TO_SHORT {
			get {
				return ResourceManager.GetString("ER_RETURNED_MSG_TO_SHORT", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unknown problem.\nCheck instrument settings and connection.
		/// </summary>
		public static string ER_UNKNOWN {
			get {
				return ResourceManager.GetString("ER_UNKNOWN", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Unknown Error.
		/// </summary>
		public static string ER_UNKNOWN_CODE {
			get {
				return ResourceManager.GetString("ER_UNKNOWN_CODE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Standard Error; Not applicable.
		/// </summary>
		public static string ER00 {
			get {
				return ResourceManager.GetString("ER00", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Command Syntax Error.
		/// </summary>
		public static string ER01 {
			get {
				return ResourceManager.GetString("ER01", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Execution Error; Measurement data is not available.
		/// </summary>
		public static string ER02 {
			get {
				return ResourceManager.GetString("ER02", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Standard Error; Condition is prohibited, or command cannot be executed.
		/// </summary>
		public static string ER05 {
			get {
				return ResourceManager.GetString("ER05", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Execution Error; White calibration data error.
		/// </summary>
		public static string ER07 {
			get {
				return ResourceManager.GetString("ER07", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Execution Error; File not found.
		/// </summary>
		public static string ER11 {
			get {
				return ResourceManager.GetString("ER11", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Specific Error; Double beam BLACK check failure. 
		///Specific Error; Single beam white calibration.
		/// </summary>
		public static string ER13 {
			get {
				return ResourceManager.GetString("ER13", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Standard Error; Invalid data format.
		/// </summary>
		public static string ER17 {
			get {
				return ResourceManager.GetString("ER17", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Execution Error; Missing of White calibration data.
		/// </summary>
		public static string ER18 {
			get {
				return ResourceManager.GetString("ER18", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Specific Error; Target Shift Error.
		/// </summary>
		public static string ER24 {
			get {
				return ResourceManager.GetString("ER24", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Specific Error; Light source life warning.
		/// </summary>
		public static string ER25 {
			get {
				return ResourceManager.GetString("ER25", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Specific Error; Condition mismatch error.
		/// </summary>
		public static string ER26 {
			get {
				return ResourceManager.GetString("ER26", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Specific Error; Optical component error.
		/// </summary>
		public static string ER27 {
			get {
				return ResourceManager.GetString("ER27", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Specific Error; Low battery voltage.
		/// </summary>
		public static string ER28 {
			get {
				return ResourceManager.GetString("ER28", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Specific Error; Black calibration error.
		/// </summary>
		public static string ER30 {
			get {
				return ResourceManager.GetString("ER30", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Instrument is not ready.
		/// </summary>
		public static string ERROR_INSTRUMENT_NOT_READY {
			get {
				return ResourceManager.GetString("ERROR_INSTRUMENT_NOT_READY", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to There was an error while measuring.
		/// </summary>
		public static string ERROR_MEASUREMENT {
			get {
				return ResourceManager.GetString("ERROR_MEASUREMENT", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Error transmitting measure data.
		/// </summary>
		public static string ERROR_TRANSMITTING_DATA {
			get {
				return ResourceManager.GetString("ERROR_TRANSMITTING_DATA", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Serial number:.
		/// </summary>
		public static string MESSAGE_BODY_NUMBER {
			get {
				return ResourceManager.GetString("MESSAGE_BODY_NUMBER", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Start Black Calibration.
		/// </summary>
		public static string MESSAGE_CALIBRATE_BLACK {
			get {
				return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Start White Calibration.
		/// </summary>
		public static string MESSAGE_CALIBRATE_WHITE {
			get {
				return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Instrument has been calibrated.
		/// </summary>
		public static string MESSAGE_CALIBRATED {
			get {
				return ResourceManager.GetString("MESSAGE_CALIBRATED", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Cannot calibrate when instrument is in local trigger!.
		/// </summary>
		public static string MESSAGE_CANNOT_CALIBRATE_DURING_LOCAL_TRIGGER_MODE {
			get {
				return ResourceManager.GetString("MESSAGE_CANNOT_CALIBRATE_DURING_LOCAL_TRIGGER_MODE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Check Connection and Settings!.
		/// </summary>
		public static string MESSAGE_CHECK_CONNECTION {
			get {
				return ResourceManager.GetString("MESSAGE_CHECK_CONNECTION", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Instrument is Connected.
		/// </summary>
		public static string MESSAGE_CONNECTED {
			get {
				return ResourceManager.GetString("MESSAGE_CONNECTED", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Error during calibration!.
		/// </summary>
		public static string MESSAGE_ERROR_IN_CALIBRATION {
			get {
				return ResourceManager.GetString("MESSAGE_ERROR_IN_CALIBRATION", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Error during transaction with Instrument!.
		/// </summary>
		public static string MESSAGE_ERROR_IN_TRANSACT {
			get {
				return ResourceManager.GetString("MESSAGE_ERROR_IN_TRANSACT", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Product type:.
		/// </summary>
		public static string MESSAGE_PRODUCT_TYPE {
			get {
				return ResourceManager.GetString("MESSAGE_PRODUCT_TYPE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to ROM version:.
		/// </summary>
		public static string MESSAGE_ROM_VERSION {
			get {
				return ResourceManager.GetString("MESSAGE_ROM_VERSION", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to CM2500d.
		/// </summary>
		public static string MODEL_CM2500 {
			get {
				return ResourceManager.GetString("MODEL_CM2500", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to CM2600d.
		/// </summary>
		public static string MODEL_CM2600 {
			get {
				return ResourceManager.GetString("MODEL_CM2600", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to White calibration sensor stain error (ER27).
		/// </summary>
		public static string OK02 {
			get {
				return ResourceManager.GetString("OK02", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to White calibration data error (ER 07).
		/// </summary>
		public static string OK09 {
			get {
				return ResourceManager.GetString("OK09", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Light source life warning (ER25).
		/// </summary>
		public static string OK10 {
			get {
				return ResourceManager.GetString("OK10", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to 400.
		/// </summary>
		public static string RADIOBUTTON_CUTOFF_400 {
			get {
				return ResourceManager.GetString("RADIOBUTTON_CUTOFF_400", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Local Trigger.
		/// </summary>
		public static string RADIOBUTTON_LOCAL {
			get {
				return ResourceManager.GetString("RADIOBUTTON_LOCAL", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to MAV.
		/// </summary>
		public static string RADIOBUTTON_MAV {
			get {
				return ResourceManager.GetString("RADIOBUTTON_MAV", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to No Cut Off.
		/// </summary>
		public static string RADIOBUTTON_NO_CUTOFF {
			get {
				return ResourceManager.GetString("RADIOBUTTON_NO_CUTOFF", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Remote Trigger.
		/// </summary>
		public static string RADIOBUTTON_REMOTE {
			get {
				return ResourceManager.GetString("RADIOBUTTON_REMOTE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SAV.
		/// </summary>
		public static string RADIOBUTTON_SAV {
			get {
				return ResourceManager.GetString("RADIOBUTTON_SAV", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SCE.
		/// </summary>
		public static string RADIOBUTTON_SCE {
			get {
				return ResourceManager.GetString("RADIOBUTTON_SCE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SCI.
		/// </summary>
		public static string RADIOBUTTON_SCI {
			get {
				return ResourceManager.GetString("RADIOBUTTON_SCI", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to SCI/SCE.
		/// </summary>
		public static string RADIOBUTTON_SCISCE {
			get {
				return ResourceManager.GetString("RADIOBUTTON_SCISCE", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to 360-740 nm.
		/// </summary>
		public static string RADIOBUTTON_WAVELENGTH_31 {
			get {
				return ResourceManager.GetString("RADIOBUTTON_WAVELENGTH_31", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to 400-730 nm.
		/// </summary>
		public static string RADIOBUTTON_WAVELENGTH_36 {
			get {
				return ResourceManager.GetString("RADIOBUTTON_WAVELENGTH_36", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Specular Excluded.
		/// </summary>
		public static string SPECULAR_EXCLUDED {
			get {
				return ResourceManager.GetString("SPECULAR_EXCLUDED", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Specular Included.
		/// </summary>
		public static string SPECULAR_INCLUDED {
			get {
				return ResourceManager.GetString("SPECULAR_INCLUDED", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Wait while instrument take black calibration ...\n\nDo not touch the instrument!.
		/// </summary>
		public static string WAIT_FOR_AFTER_BLACK_CALIBRATION {
			get {
				return ResourceManager.GetString("WAIT_FOR_AFTER_BLACK_CALIBRATION", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Wait while instrument take white calibration ...\n\n Put tile on the sample port!.
		/// </summary>
		public static string WAIT_FOR_AFTER_WHITE_CALIBRATION {
			get {
				return ResourceManager.GetString("WAIT_FOR_AFTER_WHITE_CALIBRATION", resourceCulture);
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Please wait while instrument measure sample.
		/// </summary>
		public static string WAIT_FOR_MEASURE_RESULT {
			get {
				return ResourceManager.GetString("WAIT_FOR_MEASURE_RESULT", resourceCulture);
			}
		}
	}
}
