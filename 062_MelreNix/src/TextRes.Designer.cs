// The driver's string resources (TextRes), written from the members its files read; the
// original .Designer.cs and .resx were not in the tree, so their texts are not known here.
namespace MelreNix {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TextRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal TextRes() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelreNix.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string BlackCalibrationInvalid {
            get {
                return ResourceManager.GetString("BlackCalibrationInvalid", resourceCulture);
            }
        }
        
        internal static string CannotDeleteData {
            get {
                return ResourceManager.GetString("CannotDeleteData", resourceCulture);
            }
        }
        
        internal static string CannotLoadLibraryByksic32 {
            get {
                return ResourceManager.GetString("CannotLoadLibraryByksic32", resourceCulture);
            }
        }
        
        internal static string CannotLoadLibraryFtd2xx {
            get {
                return ResourceManager.GetString("CannotLoadLibraryFtd2xx", resourceCulture);
            }
        }
        
        internal static string CannotOpenComPort {
            get {
                return ResourceManager.GetString("CannotOpenComPort", resourceCulture);
            }
        }
        
        internal static string CannotOpenUsbPort {
            get {
                return ResourceManager.GetString("CannotOpenUsbPort", resourceCulture);
            }
        }
        
        internal static string CannotWriteToUnit {
            get {
                return ResourceManager.GetString("CannotWriteToUnit", resourceCulture);
            }
        }
        
        internal static string ChecksumError {
            get {
                return ResourceManager.GetString("ChecksumError", resourceCulture);
            }
        }
        
        internal static string CommandInvalid {
            get {
                return ResourceManager.GetString("CommandInvalid", resourceCulture);
            }
        }
        
        internal static string CommandInvalidOrNotAllowed {
            get {
                return ResourceManager.GetString("CommandInvalidOrNotAllowed", resourceCulture);
            }
        }
        
        internal static string CommandNotImplemented {
            get {
                return ResourceManager.GetString("CommandNotImplemented", resourceCulture);
            }
        }
        
        internal static string CommandParameterInvalid {
            get {
                return ResourceManager.GetString("CommandParameterInvalid", resourceCulture);
            }
        }
        
        internal static string CrcChecksumError {
            get {
                return ResourceManager.GetString("CrcChecksumError", resourceCulture);
            }
        }
        
        internal static string DidNotReceiveAllCmdBytes {
            get {
                return ResourceManager.GetString("DidNotReceiveAllCmdBytes", resourceCulture);
            }
        }
        
        internal static string DidNotReceiveExpectedAck {
            get {
                return ResourceManager.GetString("DidNotReceiveExpectedAck", resourceCulture);
            }
        }
        
        internal static string DidNotReceiveExpectedRts {
            get {
                return ResourceManager.GetString("DidNotReceiveExpectedRts", resourceCulture);
            }
        }
        
        internal static string DidNotReceiveExpectedSoh {
            get {
                return ResourceManager.GetString("DidNotReceiveExpectedSoh", resourceCulture);
            }
        }
        
        internal static string DidNotReceiveExpectedStx {
            get {
                return ResourceManager.GetString("DidNotReceiveExpectedStx", resourceCulture);
            }
        }
        
        internal static string IllegalArgumentInFunctionCall {
            get {
                return ResourceManager.GetString("IllegalArgumentInFunctionCall", resourceCulture);
            }
        }
        
        internal static string InstrumentSearch {
            get {
                return ResourceManager.GetString("InstrumentSearch", resourceCulture);
            }
        }
        
        internal static string InvalidKennung {
            get {
                return ResourceManager.GetString("InvalidKennung", resourceCulture);
            }
        }
        
        internal static string InvalidLenght {
            get {
                return ResourceManager.GetString("InvalidLenght", resourceCulture);
            }
        }
        
        internal static string MaxNumberOverflow {
            get {
                return ResourceManager.GetString("MaxNumberOverflow", resourceCulture);
            }
        }
        
        internal static string MemoryFull {
            get {
                return ResourceManager.GetString("MemoryFull", resourceCulture);
            }
        }
        
        internal static string MoreSpaceNeededForOutput {
            get {
                return ResourceManager.GetString("MoreSpaceNeededForOutput", resourceCulture);
            }
        }
        
        internal static string NoInstrumentFound {
            get {
                return ResourceManager.GetString("NoInstrumentFound", resourceCulture);
            }
        }
        
        internal static string NotEnoughMemoryForRequest {
            get {
                return ResourceManager.GetString("NotEnoughMemoryForRequest", resourceCulture);
            }
        }
        
        internal static string NotValidResponse {
            get {
                return ResourceManager.GetString("NotValidResponse", resourceCulture);
            }
        }
        
        internal static string PleaseUseNewMelveNexProtocol {
            get {
                return ResourceManager.GetString("PleaseUseNewMelveNexProtocol", resourceCulture);
            }
        }
        
        internal static string ProbablyNoInstrument {
            get {
                return ResourceManager.GetString("ProbablyNoInstrument", resourceCulture);
            }
        }
        
        internal static string ProbablyNoUnit {
            get {
                return ResourceManager.GetString("ProbablyNoUnit", resourceCulture);
            }
        }
        
        internal static string RADIOBUTTON_45_0 {
            get {
                return ResourceManager.GetString("RADIOBUTTON_45_0", resourceCulture);
            }
        }
        
        internal static string RADIOBUTTON_DEFAULT_CORRECTION_MODE {
            get {
                return ResourceManager.GetString("RADIOBUTTON_DEFAULT_CORRECTION_MODE", resourceCulture);
            }
        }
        
        internal static string RADIOBUTTON_MULTIANGLE {
            get {
                return ResourceManager.GetString("RADIOBUTTON_MULTIANGLE", resourceCulture);
            }
        }
        
        internal static string RADIOBUTTON_REVERT_CORRECTION_MODE {
            get {
                return ResourceManager.GetString("RADIOBUTTON_REVERT_CORRECTION_MODE", resourceCulture);
            }
        }
        
        internal static string ReceivedNegativeAck {
            get {
                return ResourceManager.GetString("ReceivedNegativeAck", resourceCulture);
            }
        }
        
        internal static string SAMPLECURVATUR_FLAT {
            get {
                return ResourceManager.GetString("SAMPLECURVATUR_FLAT", resourceCulture);
            }
        }
        
        internal static string SAMPLECURVATUR_HIGH {
            get {
                return ResourceManager.GetString("SAMPLECURVATUR_HIGH", resourceCulture);
            }
        }
        
        internal static string SAMPLECURVATUR_LOW {
            get {
                return ResourceManager.GetString("SAMPLECURVATUR_LOW", resourceCulture);
            }
        }
        
        internal static string SAMPLECURVATUR_MEDIUM {
            get {
                return ResourceManager.GetString("SAMPLECURVATUR_MEDIUM", resourceCulture);
            }
        }
        
        internal static string SAMPLECURVATUR_OFF {
            get {
                return ResourceManager.GetString("SAMPLECURVATUR_OFF", resourceCulture);
            }
        }
        
        internal static string TimeoutReadData {
            get {
                return ResourceManager.GetString("TimeoutReadData", resourceCulture);
            }
        }
        
        internal static string TimeoutWriteData {
            get {
                return ResourceManager.GetString("TimeoutWriteData", resourceCulture);
            }
        }
        
        internal static string WrongInstrument {
            get {
                return ResourceManager.GetString("WrongInstrument", resourceCulture);
            }
        }
    }
}
