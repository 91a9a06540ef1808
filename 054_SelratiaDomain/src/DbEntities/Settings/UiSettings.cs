/*
 * Per-user UI preferences kept on a ModelBase entity: each value lives in a private field, and the
 * property setters write it through SetValuePersistent or SetValue instead of assigning the field.
 * Status bar flags are stored as bool?, so a field that was never set reads as true and every
 * status bar item is shown by default. The theme is kept as a raw enum that
 * UiStyle.GetUiStyleByEnum maps to a style, falling back to Light.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.Settings;

public class UiSettings : ModelBase
{
    /// <summary>
    /// Non-nullable, so an unset value is the enum's zero value rather than null.
    /// </summary>
    private UiStyleEnumeration uiStyle;

    [ModelProperty(PropertyAlias = "fag")]
    public UiStyleEnumeration UiStyle
    {
        get => uiStyle;
        set => SetValuePersistent(ref uiStyle, value);
    }

    private bool? statusBarEnabled;

    [ModelProperty(PropertyAlias = "StBaEn")]
    public bool StatusBarEnabled
    {
        get => statusBarEnabled ?? true;
        set => SetValuePersistent(ref statusBarEnabled, value);
    }
    
    private bool? statusBarDisplayDatabase;

    [ModelProperty(PropertyAlias = "StBaDiDa")]
    public bool StatusBarDisplayDatabase
    {
        get => statusBarDisplayDatabase ?? true;
        set => SetValuePersistent(ref statusBarDisplayDatabase, value);
    }
    
    private bool? statusBarDisplayUsername;

    [ModelProperty(PropertyAlias = "StBaDiUs")]
    public bool StatusBarDisplayUsername
    {
        get => statusBarDisplayUsername ?? true;
        set => SetValuePersistent(ref statusBarDisplayUsername, value);
    }
    
    private bool? statusBarDisplayVersion;

    [ModelProperty(PropertyAlias = "StBaDiVe")]
    public bool StatusBarDisplayVersion
    {
        get => statusBarDisplayVersion ?? true;
        set => SetValuePersistent(ref statusBarDisplayVersion, value);
    }
    
    private bool? statusBarDisplaySpectrometer;

    [ModelProperty(PropertyAlias = "StBaDiSp")]
    public bool StatusBarDisplaySpectrometer
    {
        get => statusBarDisplaySpectrometer ?? true;
        set => SetValuePersistent(ref statusBarDisplaySpectrometer, value);
    }

    private bool? statusBarDisplayRemainingLicensePeriod;
    
    [ModelProperty(PropertyAlias = "StBaReLiPe")]
    public bool StatusBarDisplayRemainingLicensePeriod
    {
        get => statusBarDisplayRemainingLicensePeriod ?? true;
        set => SetValuePersistent(ref statusBarDisplayRemainingLicensePeriod, value);
    }
    
    private bool? statusBarDisplayMemoryUsage;

    /// <summary>
    /// Declared bool?, unlike its siblings, yet the getter never returns null: assigning null
    /// stores null, which then reads back as true.
    /// </summary>
    [ModelProperty(PropertyAlias = "StBaDiMeUs")]
    public bool? StatusBarDisplayMemoryUsage
    {
        get => statusBarDisplayMemoryUsage ?? true;
        set => SetValuePersistent(ref statusBarDisplayMemoryUsage, value);
    }

    /// <summary>
    /// A plain bool, so unlike the status bar flags this defaults to false.
    /// </summary>
    private bool shadePreviewDisplayValuesForAllIlluminants;

    [ModelProperty(PropertyAlias = "ShPrDiAlIl")]
    public bool ShadePreviewDisplayValuesForAllIlluminants
    {
        get => shadePreviewDisplayValuesForAllIlluminants;
        set => SetValuePersistent(ref shadePreviewDisplayValuesForAllIlluminants, value);
    }

    private int? recipeDownloadFormatId;

    /// <summary>
    /// Nullable with no fallback, so it returns null until a format id is set.
    /// </summary>
    [ModelProperty(PropertyAlias = "ReDoFoId")]
    public int? RecipeDownloadFormatId
    {
        get => recipeDownloadFormatId;
        set => SetValue(ref recipeDownloadFormatId, value);
    }
    
    private DeltaESearchTypeEnum? deltaETypeId;

    [ModelProperty(PropertyAlias = "DeETyId")]
    public DeltaESearchTypeEnum? DeltaETypeId
    {
        get => deltaETypeId;
        set => SetValue(ref deltaETypeId, value);
    }

    private bool? confirmClose;

    /// <summary>
    /// ConfirmClose itself still returns null when unset; this helper applies the default, so null
    /// gives true and false stays false.
    /// </summary>
    public bool GetConfirmCloseOrDefault()
    {
        return ConfirmClose ?? true;
    }

    [ModelProperty(PropertyAlias = "CoCl")]
    public bool? ConfirmClose
    {
        get => confirmClose;
        set => SetValue(ref confirmClose, value);
    }

    /// <summary>
    /// An int, so a record that never chose a widget reports 0.
    /// </summary>
    private int averageMeasuringWidgetId;

    [ModelProperty(PropertyAlias = "AvMeWiId")]
    public int AverageMeasuringWidgetId
    {
        get => averageMeasuringWidgetId;
        set => SetValue(ref averageMeasuringWidgetId, value);
    }

    private TemperatureUnitsEnum? temperatureUnit;

    [ModelProperty(PropertyAlias = "TempUn")]
    public TemperatureUnitsEnum TemperatureUnit
    {
        // Falls back to Temperature.DefaultEnum() only while the field is null; once any unit is
        // assigned, the stored value wins, even if it equals the default.
        get => temperatureUnit ?? Temperature.DefaultEnum();
        set => SetValue(ref temperatureUnit, value);
    }
}
