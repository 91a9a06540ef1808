namespace TordeNo;



[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal class TextRes {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal TextRes() {
    }
    
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager {
        get {
            if ((resourceMan == null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TordeNo.TextRes", typeof(TextRes).Assembly);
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

    internal static string DEVICE_CALIBRATED {
        get {
            return ResourceManager.GetString("DEVICE_CALIBRATED", resourceCulture);
        }
    }
    
    internal static string DEVICE_CALIBRATION {
        get {
            return ResourceManager.GetString("DEVICE_CALIBRATION", resourceCulture);
        }
    }
    
    internal static string DEVICE_MEASUREMENT {
        get {
            return ResourceManager.GetString("DEVICE_MEASUREMENT", resourceCulture);
        }
    }
    
    internal static string ERR_CLOSED {
        get {
            return ResourceManager.GetString("ERR_CLOSED", resourceCulture);
        }
    }
    
    internal static string ERR_DLL_NOT_FOUND {
        get {
            return ResourceManager.GetString("ERR_DLL_NOT_FOUND", resourceCulture);
        }
    }
    
    internal static string ERR_HARD {
        get {
            return ResourceManager.GetString("ERR_HARD", resourceCulture);
        }
    }
    
    internal static string ERR_INT_SENSOR {
        get {
            return ResourceManager.GetString("ERR_INT_SENSOR", resourceCulture);
        }
    }
    
    internal static string ERR_MAXMES {
        get {
            return ResourceManager.GetString("ERR_MAXMES", resourceCulture);
        }
    }
    
    internal static string ERR_MAXREF {
        get {
            return ResourceManager.GetString("ERR_MAXREF", resourceCulture);
        }
    }
    
    internal static string ERR_MINREF {
        get {
            return ResourceManager.GetString("ERR_MINREF", resourceCulture);
        }
    }
    
    internal static string ERR_NO_PARAMETERFILE {
        get {
            return ResourceManager.GetString("ERR_NO_PARAMETERFILE", resourceCulture);
        }
    }
    
    internal static string ERR_OPEN_PORT_NO_ACCESS {
        get {
            return ResourceManager.GetString("ERR_OPEN_PORT_NO_ACCESS", resourceCulture);
        }
    }
    
    internal static string ERR_OPEN_PORT_NOT_EXIST {
        get {
            return ResourceManager.GetString("ERR_OPEN_PORT_NOT_EXIST", resourceCulture);
        }
    }
    
    internal static string ERR_PARAMFILE_CORRUPT {
        get {
            return ResourceManager.GetString("ERR_PARAMFILE_CORRUPT", resourceCulture);
        }
    }
    
    internal static string ERR_PROC_NOT_FOUND {
        get {
            return ResourceManager.GetString("ERR_PROC_NOT_FOUND", resourceCulture);
        }
    }
    
    internal static string ERR_READ {
        get {
            return ResourceManager.GetString("ERR_READ", resourceCulture);
        }
    }
    
    internal static string ERR_SHUTTER_JAM {
        get {
            return ResourceManager.GetString("ERR_SHUTTER_JAM", resourceCulture);
        }
    }
    
    internal static string ERR_SHUTTER_NCLOSE {
        get {
            return ResourceManager.GetString("ERR_SHUTTER_NCLOSE", resourceCulture);
        }
    }
    
    internal static string ERR_SHUTTER_NOPEN {
        get {
            return ResourceManager.GetString("ERR_SHUTTER_NOPEN", resourceCulture);
        }
    }
    
    internal static string ERR_SHUTTER_STATUS {
        get {
            return ResourceManager.GetString("ERR_SHUTTER_STATUS", resourceCulture);
        }
    }
    
    internal static string ERR_WRITE {
        get {
            return ResourceManager.GetString("ERR_WRITE", resourceCulture);
        }
    }
    
    internal static string ERR_WRONG_COMMAND {
        get {
            return ResourceManager.GetString("ERR_WRONG_COMMAND", resourceCulture);
        }
    }
    
    internal static string ERR_WRONG_RESPONSE {
        get {
            return ResourceManager.GetString("ERR_WRONG_RESPONSE", resourceCulture);
        }
    }
    
    internal static string ERROR_DEVICE_NOT_CALIBRATED_MEASUREMENT {
        get {
            return ResourceManager.GetString("ERROR_DEVICE_NOT_CALIBRATED_MEASUREMENT", resourceCulture);
        }
    }

    internal static string MESSAGE_CALIBRATE_BLACK {
        get {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK", resourceCulture);
        }
    }
    
    internal static string MESSAGE_CALIBRATE_WHITE {
        get {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE", resourceCulture);
        }
    }
    
    internal static string MESSAGE_CONNECTED {
        get {
            return ResourceManager.GetString("MESSAGE_CONNECTED", resourceCulture);
        }
    }
    
    internal static string MESSAGE_DEVICE_NAME {
        get {
            return ResourceManager.GetString("MESSAGE_DEVICE_NAME", resourceCulture);
        }
    }
    
    internal static string MESSAGE_INITIALIZATION_FAILED {
        get {
            return ResourceManager.GetString("MESSAGE_INITIALIZATION_FAILED", resourceCulture);
        }
    }
    
    internal static string MESSAGE_MODEL {
        get {
            return ResourceManager.GetString("MESSAGE_MODEL", resourceCulture);
        }
    }
    
    internal static string MESSAGE_SERIAL_NUMBER {
        get {
            return ResourceManager.GetString("MESSAGE_SERIAL_NUMBER", resourceCulture);
        }
    }

    internal static string WARN_BUSY {
        get {
            return ResourceManager.GetString("WARN_BUSY", resourceCulture);
        }
    }
}
