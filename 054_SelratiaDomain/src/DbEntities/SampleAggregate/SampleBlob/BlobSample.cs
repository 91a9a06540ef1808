/*
 * Holds a sample's stored settings: breakdown levels, target TVI and density values as strings, an
 * illuminant name, an observer code, a print type and flags, each tagged with a short alias
 * through ModelProperty. Its getter methods turn these raw values into resolved standard types.
 * When a value is missing or not recognised, they fall back to the D65 illuminant and the
 * ten-degree observer. The two density strings are written through the base SetValue, while the
 * other backing fields are assigned directly. The facts filter and the visibility collection are
 * created on first access.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using System.ComponentModel;

namespace Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;

/// <summary>
/// The Get methods give read access to the stored values, and the resolving ones never return null.
/// </summary>
public class BlobSample : ModelBase, IReadOnlyBlobSample
{
    [ModelProperty(PropertyAlias = "BrLe")]
    [DefaultValue("")]
    public string BreakdownLevels
    {
        get => breakdownLevels;
        set => breakdownLevels = value;
    }

    [ModelProperty(PropertyAlias = "TaTv")]
    [DefaultValue("")]
    public string TargetTviValues
    {
        get => targetTviValues;
        set => targetTviValues = value;
    }

    [ModelProperty(PropertyAlias = "TaDE")]
    [DefaultValue("")]
    public string TargetDensityIsoEValues
    {
        get => targetDensityIsoEValues;
        set => SetValue(ref targetDensityIsoEValues, value);
    }

    [ModelProperty(PropertyAlias = "TaDT")]
    [DefaultValue("")]
    public string TargetDensityIsoTValues
    {
        get => targetDensityIsoTValues;
        set => SetValue(ref targetDensityIsoTValues, value);
    }

    [ModelProperty(PropertyAlias = "Il")]
    [DefaultValue(nameof(StdIlluminant.D65))]
    public string Illuminant
    {
        get => illuminant;
        set => illuminant = value;
    }

    [ModelProperty(PropertyAlias = "Ob")]
    [DefaultValue(10)]
    public int Observer
    {
        get => observer;
        set => observer = value;
    }

    [ModelProperty(PropertyAlias = "MeTy")]
    [DefaultValue(true)]
    public bool MeasureType
    {
        get => measureType;
        set => measureType = value;
    }
    
    [ModelProperty(PropertyAlias = "PrTy")]
    [DefaultValue(ClassicPrintTypeEnum.Undefined)]
    public ClassicPrintTypeEnum PrintType
    {
        get => printType;
        set => printType = value;
    }
    [ModelProperty(PropertyAlias = "FaCoFiBl")]
    public string? FactsConditionFilterBlob { get; set; }
    [ModelProperty(PropertyAlias = "FaCoFi")]
    public SampleFactsConditionFilter? FactsConditionFilter { get; set; }

    public SampleFactsConditionFilter GetFactsConditionFilter()
    {
        // The new filter is stored in the property, so the property and later calls share the same
        // instance.
        return FactsConditionFilter ??= new SampleFactsConditionFilter();
    }
    
    [ModelProperty(PropertyAlias = "OnOvWhMe")]
    public bool OnlyOverWhiteMeasurement { get; set; }

    [ModelProperty(PropertyAlias = "Vi")]
    public virtual ManualTrackingCollection<Visibility> Visibilities => visibilities ??= [];

    public string GetBreakdownLevels()
    {
        return BreakdownLevels;
    }

    public string GetTargetTviValues()
    {
        return TargetTviValues;
    }

    public string GetTargetDensityIsoEValues()
    {
        return TargetDensityIsoEValues;
    }

    public string GetTargetDensityIsoTValues()
    {
        return TargetDensityIsoTValues;
    }

    public ClassicPrintType GetClassicPrintType()
    {
        return ClassicPrintType.FromEnumOrDefault(PrintType);
    }

    public StdIlluminant GetStdIlluminant()
    {
        // If FromString yields null for the stored name, D65 is used instead.
        return StdIlluminant.FromString(Illuminant) ?? StdIlluminant.D65;
    }

    public int GetObserverCode()
    {
        // Zero, which is the int default of an unset field, maps to the ten-degree code; any other
        // value is returned unchanged, even one StdObserver does not know.
        return Observer == 0 ? StdObserver.TenDegree.Observer : Observer;
    }

    public StdObserver GetStdObserver()
    {
        // Codes that FromInt does not recognise fall back to TenDegree, so Observer 0 resolves
        // through the ten-degree code to TenDegree.
        return StdObserver.FromInt(GetObserverCode()) ?? StdObserver.TenDegree;
    }

    public StdIlluminantObserver GetStdIlluminantObserver()
    {
        // An illuminant and observer pair with no known combination falls back to D65 with the
        // ten-degree observer.
        return StdIlluminantObserver.TryFromIllAndObs(GetStdIlluminant(), GetStdObserver()) ??
               StdIlluminantObserver.D65TenDegree;
    }

    public void SetIlluminantObserver(StdIlluminantObserver? stdIlluminantObserver)
    {
        // A null argument sets Illuminant to null and resets Observer to the ten-degree code.
        Illuminant = stdIlluminantObserver?.Illuminant?.Illuminant;
        Observer = stdIlluminantObserver?.Observer?.Observer ?? StdObserver.TenDegree.Observer;
    }

    private string breakdownLevels;
    private string targetTviValues;
    private string targetDensityIsoEValues;
    private string targetDensityIsoTValues;
    private string illuminant;
    private int observer;
    private bool measureType;
    private ClassicPrintTypeEnum printType;
    private ManualTrackingCollection<Visibility>? visibilities;
}
