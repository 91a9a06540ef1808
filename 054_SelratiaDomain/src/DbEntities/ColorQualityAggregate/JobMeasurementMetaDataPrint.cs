/*
 * Holds the fields shared by print measurement metadata: classification, an optional breakdown
 * level, grid coordinates, nominal tone values and manual density readings. Subclasses supply the
 * channel-specific parts through the abstract GetRealBreakdownLevel, ProcessColorIndex and
 * GenericDisplayName. The full-tone tests here combine Classification with those results. Set is
 * protected; the CMYK subclass calls it after copying its own channels.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public abstract class JobMeasurementMetaDataPrint : AbstractJobMeasurementMetaData
{
    /// <summary>
    /// The backing field fulltoneId is initialized to -1 further down, so a new instance reports -1
    /// until a value is assigned.
    /// </summary>
    [ModelProperty(PropertyAlias = "FuId")]
    public int FulltoneId
    {
        get { return fulltoneId; }
        set { SetValue(ref fulltoneId, value, nameof(FulltoneId)); }
    }

    private PrintMeasurementClassification classification;
    [ModelProperty(PropertyAlias = "Cl")]
    public PrintMeasurementClassification Classification
    {
        get { return classification; }
        set { SetValue(ref classification, value, nameof(Classification)); }
    }

    private double? breakdownLevel;
    [ModelProperty(PropertyAlias = "BrLe")]
    public double? BreakdownLevel
    {
        get { return breakdownLevel; }
        set { SetValue(ref breakdownLevel, value, nameof(BreakdownLevel)); }
    }

    private int xCoord;
    [ModelProperty(PropertyAlias = "XCo")]
    public int XCoord
    {
        get { return xCoord; }
        set { SetValue(ref xCoord, value, nameof(XCoord)); }
    }

    private int yCoord;
    [ModelProperty(PropertyAlias = "YCo")]
    public int YCoord
    {
        get { return yCoord; }
        set { SetValue(ref yCoord, value, nameof(YCoord)); }
    }

    [Transient]
    public string Coordinates => numberToLetterConverter.Convert(yCoord) + " " + xCoord.ToString("000");

    private double? nominalTvi;

    [ModelProperty(PropertyAlias = "NTvi")]
    public double? NominalTvi
    {
        get { return nominalTvi; }
        set { SetValue(ref nominalTvi, value, nameof(NominalTvi)); }
    }

    private double? nominalSctv;
    [ModelProperty(PropertyAlias = "NSctv")]
    public double? NominalSctv
    {
        get { return nominalSctv; }
        set { SetValue(ref nominalSctv, value, nameof(NominalSctv)); }
    }

    private double? manualDensity;
    [ModelProperty(PropertyAlias = "MaDe")]
    public double? ManualDensity
    {
        get { return manualDensity; }
        set { SetValue(ref manualDensity, value, nameof(ManualDensity)); }
    }

    private double? manualDensityLambdaMax;
    [ModelProperty(PropertyAlias = "MaDeLaMa")]
    public double? ManualDensityLambdaMax
    {
        get { return manualDensityLambdaMax; }
        set { SetValue(ref manualDensityLambdaMax, value, nameof(ManualDensityLambdaMax)); }
    }

    public abstract double? GetRealBreakdownLevel();
    private int fulltoneId = -1;
    /// <summary>
    /// Resolved through ServiceLocator.ObjectFactory once per instance, when field initializers run
    /// at construction.
    /// </summary>
    private readonly INumberToLetterConverter numberToLetterConverter = ServiceLocator.ObjectFactory.Create<INumberToLetterConverter>();

    public abstract ProcessColorIndexEnum ProcessColorIndex
    {
        get;
    }

    public abstract string GenericDisplayName
    {
        get;
    }

    /// <summary>
    /// Copies every shared field, including FulltoneId, and leaves subclass fields untouched.
    /// </summary>
    protected void Set(JobMeasurementMetaDataPrint toTakeFrom)
    {
        Check.ArgumentNullCheck(toTakeFrom, nameof(toTakeFrom), nameof(Set));
        FulltoneId = toTakeFrom.FulltoneId;
        Classification = toTakeFrom.Classification;
        BreakdownLevel = toTakeFrom.BreakdownLevel;
        XCoord = toTakeFrom.XCoord;
        YCoord = toTakeFrom.YCoord;
        NominalTvi = toTakeFrom.NominalTvi;
        NominalSctv = toTakeFrom.NominalSctv;
        ManualDensity = toTakeFrom.ManualDensity;
        ManualDensityLambdaMax = toTakeFrom.ManualDensityLambdaMax;
    }

    public bool IsPrimary()
    {
        return Classification == PrintMeasurementClassification.Primary;
    }

    public bool IsSubstrate()
    {
        return Classification == PrintMeasurementClassification.Substrate;
    }

    public bool IsSpotColor()
    {
        return Classification == PrintMeasurementClassification.SpotColor;
    }

    protected bool IsGrayBalance()
    {
        return Classification == PrintMeasurementClassification.GrayBalance;
    }

    public bool IsFullTone()
    {
        return IsFullTonePrimary() || IsFullToneSpotColor();
    }

    public bool IsFullTonePrimary()
    {
        // This is a lifted comparison: if GetRealBreakdownLevel returns null, null < 100 is false,
        // so the primary counts as full tone. Otherwise a level of 100 or more is full tone, and
        // 99.5 is not.
        return IsPrimary() && !(GetRealBreakdownLevel() < 100);
    }

    public bool IsFullToneSpotColor()
    {
        // A missing BreakdownLevel counts as full tone. Otherwise 100 minus the level must fall
        // below double.Epsilon, so 100 and 120 qualify while 99.9 does not.
        return IsSpotColor() && (BreakdownLevel == null || 100.0 - BreakdownLevel < double.Epsilon);
    }
}
