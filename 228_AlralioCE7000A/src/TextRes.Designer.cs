namespace AlralioCE7000A
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
public partial class TextRes {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal TextRes() {
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlralioCE7000A.TextRes", typeof(TextRes).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }
    
    public static string BLACK_CALIBRATION_REQUIRED {
        get {
            return ResourceManager.GetString("BLACK_CALIBRATION_REQUIRED", resourceCulture);
        }
    }
    
    public static string COM16_WARNING {
        get {
            return ResourceManager.GetString("COM16_WARNING", resourceCulture);
        }
    }
    
    public static string CONNECTION_OK {
        get {
            return ResourceManager.GetString("CONNECTION_OK", resourceCulture);
        }
    }
    
    public static string CURRENT_DOOR_POSITION {
        get {
            return ResourceManager.GetString("CURRENT_DOOR_POSITION", resourceCulture);
        }
    }
    
    public static string CURRENT_LENS_POSITION {
        get {
            return ResourceManager.GetString("CURRENT_LENS_POSITION", resourceCulture);
        }
    }
    
    public static string DARK_LIMIT_TOO_HIGH {
        get {
            return ResourceManager.GetString("DARK_LIMIT_TOO_HIGH", resourceCulture);
        }
    }
    
    public static string DARK_LIMIT_TOO_LOW {
        get {
            return ResourceManager.GetString("DARK_LIMIT_TOO_LOW", resourceCulture);
        }
    }
    
    public static string DOOR_ERROR {
        get {
            return ResourceManager.GetString("DOOR_ERROR", resourceCulture);
        }
    }
    
    public static string DOOR_LENS_MISMATCH_ERROR {
        get {
            return ResourceManager.GetString("DOOR_LENS_MISMATCH_ERROR", resourceCulture);
        }
    }
    
    public static string DOOR_LENS_MISMATCH_TRANSMISSION_ERROR {
        get {
            return ResourceManager.GetString("DOOR_LENS_MISMATCH_TRANSMISSION_ERROR", resourceCulture);
        }
    }
    
    public static string FLOATINGPOINT_DIVISION_BY_ZERO {
        get {
            return ResourceManager.GetString("FLOATINGPOINT_DIVISION_BY_ZERO", resourceCulture);
        }
    }
    
    public static string FLOATINGPOINT_INVALID_OPERAND {
        get {
            return ResourceManager.GetString("FLOATINGPOINT_INVALID_OPERAND", resourceCulture);
        }
    }
    
    public static string FLOATINGPOINT_OVERFLOW {
        get {
            return ResourceManager.GetString("FLOATINGPOINT_OVERFLOW", resourceCulture);
        }
    }
    
    public static string FLOATINGPOINT_UNDERFLOW {
        get {
            return ResourceManager.GetString("FLOATINGPOINT_UNDERFLOW", resourceCulture);
        }
    }
    
    public static string GENERAL_ERROR {
        get {
            return ResourceManager.GetString("GENERAL_ERROR", resourceCulture);
        }
    }
    
    public static string INSTRUMENT_STATUS_ERROR {
        get {
            return ResourceManager.GetString("INSTRUMENT_STATUS_ERROR", resourceCulture);
        }
    }
    
    public static string INSTRUMENT_STATUS_WARNING {
        get {
            return ResourceManager.GetString("INSTRUMENT_STATUS_WARNING", resourceCulture);
        }
    }
    
    public static string LENS_ERROR {
        get {
            return ResourceManager.GetString("LENS_ERROR", resourceCulture);
        }
    }
    
    public static string LIGHT_LIMIT_TOO_HIGH {
        get {
            return ResourceManager.GetString("LIGHT_LIMIT_TOO_HIGH", resourceCulture);
        }
    }
    
    public static string LIGHT_LIMIT_TOO_LOW {
        get {
            return ResourceManager.GetString("LIGHT_LIMIT_TOO_LOW", resourceCulture);
        }
    }
    
    public static string MESSAGE_CALIBRATE_BLACK {
        get {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK", resourceCulture);
        }
    }
    
    public static string MESSAGE_CALIBRATE_BLACK_FAILURE {
        get {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK_FAILURE", resourceCulture);
        }
    }
    
    public static string MESSAGE_CALIBRATE_OK {
        get {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_OK", resourceCulture);
        }
    }
    
    public static string MESSAGE_CALIBRATE_WHITE {
        get {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE", resourceCulture);
        }
    }
    
    public static string MESSAGE_CALIBRATE_WHITE_FAILURE {
        get {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE_FAILURE", resourceCulture);
        }
    }
    
    public static string MESSAGE_CALIBRATION_FAILED {
        get {
            return ResourceManager.GetString("MESSAGE_CALIBRATION_FAILED", resourceCulture);
        }
    }
    
    public static string MESSAGE_DEVICE_NOT_CONNECTED {
        get {
            return ResourceManager.GetString("MESSAGE_DEVICE_NOT_CONNECTED", resourceCulture);
        }
    }
    
    public static string MESSAGE_FAILED_TO_EXTRACT_SPECTRUM {
        get {
            return ResourceManager.GetString("MESSAGE_FAILED_TO_EXTRACT_SPECTRUM", resourceCulture);
        }
    }
    
    public static string MESSAGE_FAILED_TO_INITIALIZE {
        get {
            return ResourceManager.GetString("MESSAGE_FAILED_TO_INITIALIZE", resourceCulture);
        }
    }
    
    public static string MESSAGE_FAILED_TO_OPEN_PORT {
        get {
            return ResourceManager.GetString("MESSAGE_FAILED_TO_OPEN_PORT", resourceCulture);
        }
    }
    
    public static string MESSAGE_INSTRUMENTTYPE {
        get {
            return ResourceManager.GetString("MESSAGE_INSTRUMENTTYPE", resourceCulture);
        }
    }
    
    public static string MESSAGE_TRANSFER_ERRORS_UNSOLVABLE {
        get {
            return ResourceManager.GetString("MESSAGE_TRANSFER_ERRORS_UNSOLVABLE", resourceCulture);
        }
    }
    
    public static string MESSAGE_VERSION {
        get {
            return ResourceManager.GetString("MESSAGE_VERSION", resourceCulture);
        }
    }
    
    public static string NEEDS_CALIBRATION {
        get {
            return ResourceManager.GetString("NEEDS_CALIBRATION", resourceCulture);
        }
    }
    
    public static string NO_ERROR {
        get {
            return ResourceManager.GetString("NO_ERROR", resourceCulture);
        }
    }
    
    public static string RADIOBUTTON_REFL {
        get {
            return ResourceManager.GetString("RADIOBUTTON_REFL", resourceCulture);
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
    
    public static string RADIOBUTTON_UVD65 {
        get {
            return ResourceManager.GetString("RADIOBUTTON_UVD65", resourceCulture);
        }
    }
    
    public static string RADIOBUTTON_UVEXCLUDED {
        get {
            return ResourceManager.GetString("RADIOBUTTON_UVEXCLUDED", resourceCulture);
        }
    }
    
    public static string RADIOBUTTON_UVM01 {
        get {
            return ResourceManager.GetString("RADIOBUTTON_UVM01", resourceCulture);
        }
    }
    
    public static string RADIOBUTTON_UVM02 {
        get {
            return ResourceManager.GetString("RADIOBUTTON_UVM02", resourceCulture);
        }
    }
    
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
    
    public static string RATIOTEST_400_NM_ERROR {
        get {
            return ResourceManager.GetString("RATIOTEST_400_NM_ERROR", resourceCulture);
        }
    }
    
    public static string REPEATABILITY_TEST_ERROR {
        get {
            return ResourceManager.GetString("REPEATABILITY_TEST_ERROR", resourceCulture);
        }
    }
    
    public static string SetConfigurationComplete {
        get {
            return ResourceManager.GetString("SetConfigurationComplete", resourceCulture);
        }
    }
    
    public static string SetConfigurationFailed {
        get {
            return ResourceManager.GetString("SetConfigurationFailed", resourceCulture);
        }
    }
    
    public static string SPECULAR_COMPONENT_ERROR {
        get {
            return ResourceManager.GetString("SPECULAR_COMPONENT_ERROR", resourceCulture);
        }
    }
    
    public static string UV_FILTER_ERROR {
        get {
            return ResourceManager.GetString("UV_FILTER_ERROR", resourceCulture);
        }
    }
    
    public static string WHITE_CALIBRATION_REQUIRED {
        get {
            return ResourceManager.GetString("WHITE_CALIBRATION_REQUIRED", resourceCulture);
        }
    }
}
}
