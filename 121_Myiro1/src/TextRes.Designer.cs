namespace Myiro1 {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class TextRes {
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal TextRes() {
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Myiro1.TextRes", typeof(TextRes).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		internal static string CannotGetNumberOfConnectedDevices {
			get {
				return ResourceManager.GetString("CannotGetNumberOfConnectedDevices", resourceCulture);
			}
		}
		
		internal static string CheckConnectionSuccessMessage {
			get {
				return ResourceManager.GetString("CheckConnectionSuccessMessage", resourceCulture);
			}
		}
		
		internal static string ConfigurationFailed {
			get {
				return ResourceManager.GetString("ConfigurationFailed", resourceCulture);
			}
		}
		
		internal static string DevicesScanningFailed {
			get {
				return ResourceManager.GetString("DevicesScanningFailed", resourceCulture);
			}
		}
		
		internal static string MeasurementFailed {
			get {
				return ResourceManager.GetString("MeasurementFailed", resourceCulture);
			}
		}
		
		internal static string MeasurementFailed0 {
			get {
				return ResourceManager.GetString("MeasurementFailed0", resourceCulture);
			}
		}
		
		internal static string MeasurementFailedTimeout {
			get {
				return ResourceManager.GetString("MeasurementFailedTimeout", resourceCulture);
			}
		}
		
		internal static string NoConnectedDevice {
			get {
				return ResourceManager.GetString("NoConnectedDevice", resourceCulture);
			}
		}
		
		internal static string NoDeviceConnectedTo0 {
			get {
				return ResourceManager.GetString("NoDeviceConnectedTo0", resourceCulture);
			}
		}
		
		internal static string PerformWhiteCalibration {
			get {
				return ResourceManager.GetString("PerformWhiteCalibration", resourceCulture);
			}
		}
		
		internal static string Scan {
			get {
				return ResourceManager.GetString("Scan", resourceCulture);
			}
		}
		
		internal static string ScanMeasurementsCanOnlyBeStartedByPressingTheMeasurementButtonOnTheDevice {
			get {
				return ResourceManager.GetString("ScanMeasurementsCanOnlyBeStartedByPressingTheMeasurementButtonOnTheDevice", resourceCulture);
			}
		}
		
		internal static string Spot {
			get {
				return ResourceManager.GetString("Spot", resourceCulture);
			}
		}
		
		internal static string TextFdxError {
			get {
				return ResourceManager.GetString("TextFdxError", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorArgument {
			get {
				return ResourceManager.GetString("TextFdxErrorArgument", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorCalculate {
			get {
				return ResourceManager.GetString("TextFdxErrorCalculate", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorCantUsed {
			get {
				return ResourceManager.GetString("TextFdxErrorCantUsed", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorCMOSOverflow {
			get {
				return ResourceManager.GetString("TextFdxErrorCMOSOverflow", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorCNF {
			get {
				return ResourceManager.GetString("TextFdxErrorCNF", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorCommunicationChecksum {
			get {
				return ResourceManager.GetString("TextFdxErrorCommunicationChecksum", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorCommunicationParam {
			get {
				return ResourceManager.GetString("TextFdxErrorCommunicationParam", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorCommunicationReceive {
			get {
				return ResourceManager.GetString("TextFdxErrorCommunicationReceive", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorCommunicationSend {
			get {
				return ResourceManager.GetString("TextFdxErrorCommunicationSend", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorCommunicationTimeout {
			get {
				return ResourceManager.GetString("TextFdxErrorCommunicationTimeout", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorConnect {
			get {
				return ResourceManager.GetString("TextFdxErrorConnect", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorConnectAlready {
			get {
				return ResourceManager.GetString("TextFdxErrorConnectAlready", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorConnectTimeout {
			get {
				return ResourceManager.GetString("TextFdxErrorConnectTimeout", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorDisconnect {
			get {
				return ResourceManager.GetString("TextFdxErrorDisconnect", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorInstrumentInformation {
			get {
				return ResourceManager.GetString("TextFdxErrorInstrumentInformation", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorInstrumentUnavailable {
			get {
				return ResourceManager.GetString("TextFdxErrorInstrumentUnavailable", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorMeasureRequestCritical {
			get {
				return ResourceManager.GetString("TextFdxErrorMeasureRequestCritical", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorMeasureRequestDeviceADConversion {
			get {
				return ResourceManager.GetString("TextFdxErrorMeasureRequestDeviceADConversion", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorMeasureRequestLedAppliedVoltage {
			get {
				return ResourceManager.GetString("TextFdxErrorMeasureRequestLedAppliedVoltage", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorMeasureRequestMeasureInterrupted {
			get {
				return ResourceManager.GetString("TextFdxErrorMeasureRequestMeasureInterrupted", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorMeasureRequestMeasuring {
			get {
				return ResourceManager.GetString("TextFdxErrorMeasureRequestMeasuring", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorNAK {
			get {
				return ResourceManager.GetString("TextFdxErrorNAK", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorNAV {
			get {
				return ResourceManager.GetString("TextFdxErrorNAV", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorNDT {
			get {
				return ResourceManager.GetString("TextFdxErrorNDT", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorNEQ {
			get {
				return ResourceManager.GetString("TextFdxErrorNEQ", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorNoData {
			get {
				return ResourceManager.GetString("TextFdxErrorNoData", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorNotCalibrated {
			get {
				return ResourceManager.GetString("TextFdxErrorNotCalibrated", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorNSP {
			get {
				return ResourceManager.GetString("TextFdxErrorNSP", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorOutOfRange {
			get {
				return ResourceManager.GetString("TextFdxErrorOutOfRange", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorPatchNotDetected {
			get {
				return ResourceManager.GetString("TextFdxErrorPatchNotDetected", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorPatchNotMatch {
			get {
				return ResourceManager.GetString("TextFdxErrorPatchNotMatch", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorScanMeasureOperationWrong {
			get {
				return ResourceManager.GetString("TextFdxErrorScanMeasureOperationWrong", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorScanSpeedFast {
			get {
				return ResourceManager.GetString("TextFdxErrorScanSpeedFast", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorScanSpeedSlow {
			get {
				return ResourceManager.GetString("TextFdxErrorScanSpeedSlow", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorScanStartLate {
			get {
				return ResourceManager.GetString("TextFdxErrorScanStartLate", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorScanStartTooEarly {
			get {
				return ResourceManager.GetString("TextFdxErrorScanStartTooEarly", resourceCulture);
			}
		}
		
		internal static string TextFdxErrorTooFewData {
			get {
				return ResourceManager.GetString("TextFdxErrorTooFewData", resourceCulture);
			}
		}
		
		internal static string TextFdxSuccess {
			get {
				return ResourceManager.GetString("TextFdxSuccess", resourceCulture);
			}
		}
		
		internal static string TextFdxWarningBatteryEmpty {
			get {
				return ResourceManager.GetString("TextFdxWarningBatteryEmpty", resourceCulture);
			}
		}
		
		internal static string TextFdxWarningWCalibTemp {
			get {
				return ResourceManager.GetString("TextFdxWarningWCalibTemp", resourceCulture);
			}
		}
		
		internal static string TextTextFdxWarningInitialDateSettings {
			get {
				return ResourceManager.GetString("TextTextFdxWarningInitialDateSettings", resourceCulture);
			}
		}
		
		internal static string TextUnsupportedError0 {
			get {
				return ResourceManager.GetString("TextUnsupportedError0", resourceCulture);
			}
		}
		
		internal static string TooManyConnectedDevices {
			get {
				return ResourceManager.GetString("TooManyConnectedDevices", resourceCulture);
			}
		}
		
		internal static string UnsupportedDevice {
			get {
				return ResourceManager.GetString("UnsupportedDevice", resourceCulture);
			}
		}
	}
}
