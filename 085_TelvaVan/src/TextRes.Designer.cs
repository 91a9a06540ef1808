namespace TelvaVan;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>

public class TextRes
{
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal TextRes() { }

    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if (resourceMan is null)
            {
                resourceMan = new global::System.Resources.ResourceManager("TelvaVan.TextRes", typeof(TextRes).Assembly);
            }
            return resourceMan;
        }
    }

    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Hold device vertically. Then slightly press the trigger button. Please note: Do not touch measurement surface.
    /// </summary>
    public static string MESSAGE_CALIBRATE_BLACK
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Black calibration failed!
    /// </summary>
    public static string MESSAGE_CALIBRATE_BLACK_FAILED
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_BLACK_FAILED", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Calibration OK!.
    /// </summary>
    public static string MESSAGE_CALIBRATE_OK
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_OK", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Place device on top of calibration tile with opening facing down. Then press the trigger button. During white calibration the light source makes a strong &apos;click&apos;! Wait until green LED the comes on.
    /// </summary>
    public static string MESSAGE_CALIBRATE_WHITE
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to White calibration failed! Calibration tile too far away?
    /// </summary>
    public static string MESSAGE_CALIBRATE_WHITE_FAILED
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_CALIBRATE_WHITE_FAILED", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Instrument not connected.
    /// </summary>
    public static string MESSAGE_DEVICE_NOT_CONNECTED
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_DEVICE_NOT_CONNECTED", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Failed to extract spectra.
    /// </summary>
    public static string MESSAGE_FAILED_TO_EXTRACT_SPECTRUM
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_FAILED_TO_EXTRACT_SPECTRUM", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Failed to initialize instrument.
    /// </summary>
    public static string MESSAGE_FAILED_TO_INITIALIZE
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_FAILED_TO_INITIALIZE", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Failed to open COM port.
    /// </summary>
    public static string MESSAGE_FAILED_TO_OPEN_PORT
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_FAILED_TO_OPEN_PORT", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Instrument type: Colori 5.
    /// </summary>
    public static string MESSAGE_INSTRUMENTTYPE
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_INSTRUMENTTYPE", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Serial number: .
    /// </summary>
    public static string MESSAGE_SERIALNUMBER
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_SERIALNUMBER", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Transfer errors unsolvable.
    /// </summary>
    public static string MESSAGE_TRANSFER_ERRORS_UNSOLVABLE
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_TRANSFER_ERRORS_UNSOLVABLE", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Recalibrating instrument is recommended.
    /// </summary>
    public static string MESSAGE_WARNING_CALIBRATION_TOO_OLD
    {
        get
        {
            return ResourceManager.GetString("MESSAGE_WARNING_CALIBRATION_TOO_OLD", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to please run calibration.
    /// </summary>
    public static string NEEDS_CALIBRATION
    {
        get
        {
            return ResourceManager.GetString("NEEDS_CALIBRATION", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to Mounted plate is different from current setting.
    /// </summary>
    public static string WARNING_MOUNT_PLATE
    {
        get
        {
            return ResourceManager.GetString("WARNING_MOUNT_PLATE", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to The current AV combination is undefined.
    /// </summary>
    public static string WARNING_UNDEFINED_APERTUE
    {
        get
        {
            return ResourceManager.GetString("WARNING_UNDEFINED_APERTUE", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized string similar to The current combination excludes the mounted plate.
    /// </summary>
    public static string WARNING_WRONG_PLATE
    {
        get
        {
            return ResourceManager.GetString("WARNING_WRONG_PLATE", resourceCulture);
        }
    }
}
