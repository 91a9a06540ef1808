/*
 * Describes a CMYK print measurement patch by its four ink values, on top of the classification
 * and breakdown level kept in JobMeasurementMetaDataPrint. The IsPrimaryPure and IsGrayBalance
 * checks test which channels are non-zero. ProcessColorIndex, the display names,
 * GetRealBreakdownLevel, JobLimitGroup and NumberOfInks are all derived from those checks together
 * with Classification. A channel below double.Epsilon counts as absent, so zero or negative values
 * are treated alike. Set copies a whole patch from another instance.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class JobMeasurementMetaDataCmykPrint : JobMeasurementMetaDataPrint
{
    private double cyan;
    [ModelProperty(PropertyAlias = "Cy")]
    public double Cyan
    {
        get { return cyan; }
        set { SetValuePersistent(ref cyan, value, nameof(Cyan)); }
    }

    private double magenta;
    [ModelProperty(PropertyAlias = "Ma")]
    public double Magenta
    {
        get { return magenta; }
        set { SetValuePersistent(ref magenta, value, nameof(Magenta)); }
    }

    private double yellow;
    [ModelProperty(PropertyAlias = "Ye")]
    public double Yellow
    {
        get { return yellow; }
        set { SetValuePersistent(ref yellow, value, nameof(Yellow)); }
    }

    private double black;
    [ModelProperty(PropertyAlias = "Bl")]
    public double Black
    {
        get { return black; }
        set { SetValuePersistent(ref black, value, nameof(Black)); }
    }

    /// <summary>
    /// Requires a full-tone primary first, then asks whether its single non-zero channel is the one
    /// requested. For example, Primary with Cyan 100 and the rest 0 gives true for Cyan and false
    /// for Magenta, while Cyan 60 gives false for every index. Undefined gives false, and an enum
    /// value outside the listed cases throws.
    /// </summary>
    public bool IsFullTonePrimaryFor(ProcessColorIndex processColorIndex)
    {
        if (!IsFullTonePrimary())
        {
            return false;
        }

        return processColorIndex.TypeEnum switch
        {
            ProcessColorIndexEnum.Cyan => IsPrimaryPureCyan(),
            ProcessColorIndexEnum.Magenta => IsPrimaryPureMagenta(),
            ProcessColorIndexEnum.Yellow => IsPrimaryPureYellow(),
            ProcessColorIndexEnum.Black => IsPrimaryPureBlack(),
            ProcessColorIndexEnum.Undefined => false,
            _ => throw new ArgumentOutOfRangeException(nameof(processColorIndex), processColorIndex, "Unknown processColorIndex")
        };
    }

    /// <summary>
    /// Pure means Classification is Primary, this channel is above zero and the other three are
    /// below double.Epsilon. The other three IsPrimaryPure methods follow the same pattern, and
    /// since no double lies strictly between zero and double.Epsilon, at most one of them can be
    /// true for a patch.
    /// </summary>
    public bool IsPrimaryPureCyan()
    {
        return IsPrimary() && Cyan > default(double) && Magenta < double.Epsilon && Yellow < double.Epsilon && Black < double.Epsilon;
    }

    public bool IsPrimaryPureMagenta()
    {
        return IsPrimary() && Cyan < double.Epsilon && Magenta > default(double) && Yellow < double.Epsilon && Black < double.Epsilon;
    }

    public bool IsPrimaryPureYellow()
    {
        return IsPrimary() && Cyan < double.Epsilon && Magenta < double.Epsilon && Yellow > default(double) && Black < double.Epsilon;
    }

    public bool IsPrimaryPureBlack()
    {
        return IsPrimary() && Cyan < double.Epsilon && Magenta < double.Epsilon && Yellow < double.Epsilon && Black > default(double);
    }

    public bool IsGrayBalanceCmy()
    {
        // CMY gray balance needs at least one of cyan, magenta or yellow above double.Epsilon with
        // black absent. IsGrayBalanceK below is the black-only counterpart, so a patch with both
        // CMY and black matches neither.
        return IsGrayBalance() && (Cyan > double.Epsilon || Magenta > double.Epsilon || Yellow > double.Epsilon) && Black < double.Epsilon;
    }

    public bool IsGrayBalanceK()
    {
        return IsGrayBalance() && Cyan < double.Epsilon && Magenta < double.Epsilon && Yellow < double.Epsilon && Black > double.Epsilon;
    }

    /// <summary>
    /// Computed on every read and not persisted. Because at most one pure check can hold, the order
    /// of the checks does not change the result, and any non-primary or mixed patch yields
    /// Undefined.
    /// </summary>
    [Transient]
    public override ProcessColorIndexEnum ProcessColorIndex
    {
        get
        {
            if (IsPrimaryPureCyan())
            {
                return ProcessColorIndexEnum.Cyan;
            }

            if (IsPrimaryPureMagenta())
            {
                return ProcessColorIndexEnum.Magenta;
            }

            if (IsPrimaryPureYellow())
            {
                return ProcessColorIndexEnum.Yellow;
            }

            if (IsPrimaryPureBlack())
            {
                return ProcessColorIndexEnum.Black;
            }

            return ProcessColorIndexEnum.Undefined;
        }
    }

    [Transient(PropertyAlias = "GeDiNa")]
    public override string GenericDisplayName => ComposeDisplayName(null);

    /// <summary>
    /// Runs the argument through Check.ArgumentStringIsNotNullOrWhiteSpace, then inserts it between
    /// the prefix and any percentage; GenericDisplayName passes null instead.
    /// </summary>
    public string SpecificDisplayName(string optionalString)
    {
        Check.ArgumentStringIsNotNullOrWhiteSpace(optionalString, nameof(optionalString), nameof(SpecificDisplayName));

        return ComposeDisplayName(optionalString);
    }

    /// <summary>
    /// Picks a prefix from Classification and, for primaries and partial spot colors, a percentage
    /// from Math.Round (round-half-to-even by default) padded to two digits. For example, Primary
    /// with Cyan 7.4 and optional string "A" gives "CA-07%", and with null gives "C07%". A primary
    /// with no pure channel yields an empty string.
    /// </summary>
    private string ComposeDisplayName(string optionalString)
    {
        switch (Classification)
        {
            case PrintMeasurementClassification.Undefined:
                return string.Empty;

            case PrintMeasurementClassification.Primary:
                if (IsPrimaryPureCyan())
                {
                    return Compose("C", optionalString, $"{Math.Round(Cyan):00}%");
                }

                if (IsPrimaryPureMagenta())
                {
                    return Compose("M", optionalString, $"{Math.Round(Magenta):00}%");
                }

                if (IsPrimaryPureYellow())
                {
                    return Compose("Y", optionalString, $"{Math.Round(Yellow):00}%");
                }

                if (IsPrimaryPureBlack())
                {
                    return Compose("K", optionalString, $"{Math.Round(Black):00}%");
                }

                return string.Empty;

            case PrintMeasurementClassification.SpotColor:
                // intentional: naming for spots: SC for full tone SC 20% for 20% SC...
                if (IsFullToneSpotColor())
                {
                    return Compose("SC", optionalString, "");
                }

                // Only positive levels that are not full tone reach here; a null or zero level
                // gives an empty string. For example, level 20 without an optional string gives
                // "SC20%".
                if (BreakdownLevel != null && BreakdownLevel > default(double))
                {
                    return Compose("SC", optionalString, $"{Math.Round(BreakdownLevel.Value):00}%");
                }

                return string.Empty;

            case PrintMeasurementClassification.Secondary:
                return Compose("Se", optionalString, "");
            case PrintMeasurementClassification.Tertiary:
                return Compose("Te", optionalString, "");
            case PrintMeasurementClassification.Substrate:
                return Compose("S", optionalString, "");
            case PrintMeasurementClassification.GrayBalance:
                return Compose("GB", optionalString, "");
            default:
                throw new ArgumentOutOfRangeException(nameof(Classification), Classification, null);
        }
    }

    /// <summary>
    /// Adds a dash only when both the optional string and the end are non-blank. For example,
    /// ("GB", "X", "") gives "GBX", ("K", "X", "40%") gives "KX-40%", and ("K", null, "40%") gives
    /// "K40%".
    /// </summary>
    private static string Compose(string begin, string optionalString, string end)
    {
        var  stringBuilder = begin;
        
        if (!string.IsNullOrWhiteSpace(optionalString))
        {
            stringBuilder += optionalString;
        }
        
        if (!string.IsNullOrWhiteSpace(optionalString) && !string.IsNullOrWhiteSpace(end))
        {
            stringBuilder += "-";
        }

        if (!string.IsNullOrWhiteSpace(end))
        {
            stringBuilder += end;
        }
        return stringBuilder;
    }

    /// <summary>
    /// Returns the tint actually printed. Substrate gives 0, a pure primary gives its single
    /// non-zero channel, spot colors and undefined patches give the stored BreakdownLevel, and
    /// secondaries, tertiaries and gray balances give null. A primary with no pure channel breaks
    /// out of the switch and returns default, which for double? is null; IsFullTonePrimary builds
    /// on this value.
    /// </summary>
    public override double? GetRealBreakdownLevel()
    {
        switch (Classification)
        {
            case PrintMeasurementClassification.Substrate:
                return 0.0;
            case PrintMeasurementClassification.Primary:
                if (IsPrimaryPureCyan())
                {
                    return Cyan;
                }

                if (IsPrimaryPureMagenta())
                {
                    return Magenta;
                }

                if (IsPrimaryPureYellow())
                {
                    return Yellow;
                }

                if (IsPrimaryPureBlack())
                {
                    return Black;
                }

                break;
            case PrintMeasurementClassification.SpotColor:
                return BreakdownLevel;
            case PrintMeasurementClassification.Undefined:
                return BreakdownLevel;
            case PrintMeasurementClassification.Secondary:
            case PrintMeasurementClassification.Tertiary:
            case PrintMeasurementClassification.GrayBalance:
                return null;
            default:
                throw new ArgumentOutOfRangeException(nameof(Classification), Classification, "Unknown Classification");
        }

        return default;
    }

    public void Set(JobMeasurementMetaDataCmykPrint toTakeFrom)
    {
        Check.ArgumentNullCheck(toTakeFrom, nameof(toTakeFrom), nameof(Set));

        Cyan = toTakeFrom.Cyan;
        Magenta = toTakeFrom.Magenta;
        Yellow = toTakeFrom.Yellow;
        Black = toTakeFrom.Black;

        // The cast makes overload resolution pick the protected base Set for the shared fields;
        // without it the call would bind back to this method and recurse.
        Set((JobMeasurementMetaDataPrint)toTakeFrom);
    }

    public bool FitsGroup(JobLimitGroupType groupType)
    {
        // JobLimitGroupType.All matches every patch; any other group is compared with == against
        // JobLimitGroup(). Anything thrown there, such as for a gray balance that is neither CMY
        // nor K, propagates.
        return groupType == JobLimitGroupType.All || JobLimitGroup() == groupType;
    }

    /// <summary>
    /// Primaries and spot colors split into solids and tone values by their full-tone test. For
    /// example, Primary with Magenta 100 is SolidsProcessColors and Magenta 40 is
    /// ToneValueProcessColors. Undefined returns null.
    /// </summary>
    public JobLimitGroupType JobLimitGroup()
    {
        switch (Classification)
        {
            case PrintMeasurementClassification.Undefined:
                return null;
            case PrintMeasurementClassification.Primary:
                if (IsFullTone())
                {
                    return JobLimitGroupType.SolidsProcessColors;
                }

                return JobLimitGroupType.ToneValueProcessColors;
            case PrintMeasurementClassification.Secondary:
                return JobLimitGroupType.SolidsSecondaries;
            case PrintMeasurementClassification.Tertiary:
                return JobLimitGroupType.SolidsTertiaries;
            case PrintMeasurementClassification.SpotColor:
                if (IsFullToneSpotColor())
                {
                    return JobLimitGroupType.SolidsSpotColors;
                }

                return JobLimitGroupType.ToneValueSpotColors;
            case PrintMeasurementClassification.GrayBalance:
                // Black-only is tested before CMY. A gray balance with every channel absent, or
                // with black alongside CMY, matches neither and throws.
                if (IsGrayBalanceK())
                {
                    return JobLimitGroupType.GrayBalancesK;
                }
                if (IsGrayBalanceCmy())
                {
                    return JobLimitGroupType.GrayBalancesCmy;
                }
    
                throw new InvalidOperationException("wrong gray balance type");
            case PrintMeasurementClassification.Substrate:
                return JobLimitGroupType.Substrates;
            default:
                throw new ArgumentOutOfRangeException(nameof(Classification), Classification, "Unknown classification");
        }
    }

    public int NumberOfInks()
    {
        // Counts channels above double.Epsilon, giving 0 to 4. For example, Cyan 100, Magenta 40,
        // Yellow 0 and Black 0 gives 2.
        var ret = 0;

        if (Cyan > double.Epsilon) { ret += 1; }
        if (Magenta > double.Epsilon) { ret += 1; }
        if (Yellow > double.Epsilon) { ret += 1; }
        if (Black > double.Epsilon) { ret += 1; }
        
        return ret;
    }
}
