/*
 * Extension methods on IFactsCondition that check whether one condition's facts pass a filter
 * condition, copy facts from one condition to another, and turn raw fields into typed values.
 * Matching compares five facts: specular geometry, instrument type, serial number, filter type and
 * aperture. Instrument type, serial number and aperture pass when the filter's value is a wildcard
 * or equals the test's value. Geometry and filter type pass when the filter-side value's CanAccept
 * accepts the test-side value. FitsFactsFilter stops at the first fact that fails, while
 * FitsFactsFilterDetailed checks all five and reports each mismatch.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Extensions.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Text;

namespace Selratia.Domain.Extensions;

public static class FactsConditionExtension
{
    /// <summary>
    /// A null condition yields Wildcard. Otherwise the pair is built from GeometryType() and
    /// SpecularType(), which also fall back to wildcards for null input.
    /// </summary>
    public static SpecularGeometryType GetSpecularGeometryType(this IFactsCondition factsCondition)
    {
        if (factsCondition == null) return SpecularGeometryType.Wildcard;
        // The geometry is passed before the specular type, which is the reverse of the method's
        // name.
        return SpecularGeometryType.FromSpecularAndGeometryOrDefault(factsCondition.GeometryType(), factsCondition.SpecularType());
    }

    /// <summary>
    /// Returns true only when all five checks pass. Checks run in the order shown, and the first
    /// false result returns at once without running the later checks.
    /// </summary>
    public static bool FitsFactsFilter(
        this IFactsCondition testCondition,
        IFactsCondition filterCondition)
    {
        if (!FitsSpecularGeometryType(testCondition, filterCondition))
        {
            return false;
        }

        if (!FitsInstrumentType(testCondition, filterCondition))
        {
            return false;
        }

        if (!FitsSerialNumber(testCondition, filterCondition))
        {
            return false;
        }

        if (!FitsFilterType(testCondition, filterCondition))
        {
            return false;
        }

        if (!FitsAperture(testCondition, filterCondition))
        {
            return false;
        }

        return true;
    }

    internal static bool FitsAperture(IFactsCondition testCondition, IFactsCondition filterCondition)
    {
        // Only a wildcard on the filter side counts. A wildcard aperture on the test side against
        // a concrete filter aperture fails unless the two values are equal.
        return Constants.Constants.IsApertureWildcard(filterCondition.Aperture) || 
               filterCondition.Aperture == testCondition.Aperture;
    }

    internal static bool FitsFilterType(IFactsCondition testCondition, IFactsCondition filterCondition)
    {
        // A missing filter type on either side is read as Wildcard, and a null conversion result
        // also falls back to Wildcard, so missing values reach CanAccept as Wildcard rather than
        // null.
        var filterCondFilterType =
            (filterCondition.ColorQualityFilterType ?? ColorQualityFilterType.Wildcard).ToFilterTypeCombined() ??
            FilterTypeCombined.Wildcard;
        var testCondFilterType =
            (testCondition.ColorQualityFilterType ?? ColorQualityFilterType.Wildcard).ToFilterTypeCombined() ??
            FilterTypeCombined.Wildcard;

        // The direction matters: the filter's value decides whether it accepts the test's value,
        // so swapping the arguments can change the result.
        return filterCondFilterType.CanAccept(testCondFilterType);
    }

    internal static bool FitsSerialNumber(IFactsCondition testCondition, IFactsCondition filterCondition)
    {
        return Constants.Constants.IsInstrumentSerialNumberWildcard(filterCondition.InstrumentSerialNumber) || 
               filterCondition.InstrumentSerialNumber == testCondition.InstrumentSerialNumber;
    }

    internal static bool FitsInstrumentType(IFactsCondition testCondition, IFactsCondition filterCondition)
    {
        return Spectrometer.Abstractions.Constants.InstrumentType.IsWildcard(filterCondition.InstrumentTypeId) || 
               filterCondition.InstrumentTypeId == testCondition.InstrumentTypeId;
    }

    internal static bool FitsSpecularGeometryType(IFactsCondition testCondition, IFactsCondition filterCondition)
    {
        // Uses the same filter-accepts-test direction as FitsFilterType, with null conditions read
        // as the Wildcard pair.
        return filterCondition.GetSpecularGeometryType().CanAccept(testCondition.GetSpecularGeometryType());
    }

    /// <summary>
    /// Copies the fact values from the given condition. Enables complete change of the existing values.
    /// </summary>
    public static void TakeOverFacts(this IFactsCondition condition, IFactsCondition toTakeOverCondition)
    {
        // When the source is D8SciSce, the target keeps its current specular settings and only the
        // fields below are overwritten.
        if (toTakeOverCondition.GetSpecularGeometryType() != SpecularGeometryType.D8SciSce)
        {
            condition.TakeOverSpecularCondition(toTakeOverCondition);
        }
        // These assignments run whatever the source holds, so a null field in the source clears
        // the matching field in the target.
        condition.Geometry = toTakeOverCondition.Geometry;
        condition.InstrumentTypeId = toTakeOverCondition.InstrumentTypeId;
        condition.InstrumentSerialNumber = toTakeOverCondition.InstrumentSerialNumber;
        condition.ColorQualityFilterType = toTakeOverCondition.ColorQualityFilterType;
        condition.Aperture = toTakeOverCondition.Aperture;
        condition.CutOff = toTakeOverCondition.CutOff;
        condition.BandpassCorrectedState = toTakeOverCondition.BandpassCorrectedState;
    }

    public static GeometryType GeometryType(this IFactsCondition factsCondition)
    {
        // The property pattern fails both for a null condition and for a null Geometry, and both
        // cases yield Wildcard.
        if (factsCondition is { Geometry: not null }) return Spectrometer.Abstractions.Constants.GeometryType.GetGeometryType(factsCondition.Geometry);
        return Spectrometer.Abstractions.Constants.GeometryType.Wildcard;
    }

    public static ColorQualityFilterType FilterType(this IFactsCondition factsCondition)
    {
        if (factsCondition == null)
        {
            return ColorQualityFilterType.Wildcard;
        }

        // CutOff takes priority: when it is set, FilterTypeId is ignored, even if it names a
        // different filter type.
        if (factsCondition.CutOff != null)
        {
            return ColorQualityFilterType.GetFilterTypeByCode(factsCondition.CutOff);
        }

        return ColorQualityFilterType.FromId(factsCondition.FilterTypeId);
    }

    public static ColorQualityFilterType FilterTypOrWildCard(this IFactsCondition factsCondition)
    {
        // Covers the case where the CutOff or id lookup in FilterType() finds nothing and returns
        // null.
        return factsCondition.FilterType() ?? ColorQualityFilterType.Wildcard;
    }
    

    public static FilterCutoffType? TryGetFilterCutoffType(this IFactsCondition factsCondition)
    {
        if (factsCondition == null) return null;
        // A null CutOff is passed on unchanged, and the OrNull lookup decides the result.
        return FilterCutoffType.FromCutoffOrNull(factsCondition.CutOff);
    }

    public static SpecularType SpecularType(this IFactsCondition factsCondition)
    {
        if (factsCondition == null) return Spectrometer.Abstractions.Constants.SpecularType.Wildcard;
        return factsCondition.SpecularTypeEnum.ToSpecularType();
    }

    public static InstrumentType InstrumentType(this IFactsCondition factsCondition)
    {
        if (factsCondition == null) return Spectrometer.Abstractions.Constants.InstrumentType.Wildcard;
        return Spectrometer.Abstractions.Constants.InstrumentType.FromIdOrDefault(factsCondition.InstrumentTypeId);
    }

    public static string FactsDisplayString(this IFactsCondition factsCondition)
    {
        if (factsCondition == null) return "";
        // Shows the raw FilterTypeId rather than the resolved filter type, giving a layout such as
        // "[geometry name, filter id, instrument id, serial, aperture]".
        return $"[{factsCondition.GetSpecularGeometryType().DisplayName}, {factsCondition.FilterTypeId}, {factsCondition.InstrumentTypeId}, {factsCondition.InstrumentSerialNumber}, {factsCondition.Aperture}]";
    }

    public static ColorQualityFilterType GetColorQualityFilterTypeOrDefault(this IFactsCondition factsCondition) => factsCondition.ColorQualityFilterType ?? ColorQualityFilterType.Wildcard;

    public static FactsConditionDifferenceExplanation FitsFactsFilterDetailed(this IFactsCondition testCondition, IFactsCondition filterCondition)
    {
        // All five checks run up front with no short-circuit, so the explanation names every
        // failing fact, not only the first.
        var sge = FitsSpecularGeometryType(testCondition, filterCondition);
        var ftype = FitsFilterType(testCondition, filterCondition);
        var itype = FitsInstrumentType(testCondition, filterCondition);
        var isn = FitsSerialNumber(testCondition, filterCondition);
        var ap = FitsAperture(testCondition, filterCondition);

        // Each mismatch adds a line "Label: filterValue | testValue," with the filter's value
        // first. The message stays empty when everything fits.
        var sb = new StringBuilder();
        if (!sge)
        {
            sb.AppendFormat("{0}: {1} | {2},\n", LiteralsResx.GEOMETRY, filterCondition.GetSpecularGeometryType().DisplayName, testCondition.GetSpecularGeometryType().DisplayName);
        }
        if (!ftype)
        {
            // The null-conditional chain prints an empty value when a filter type cannot be
            // resolved, instead of throwing.
            sb.AppendFormat("{0}: {1} | {2},\n", LiteralsResx.Filter, filterCondition.FilterType()?.ToFilterTypeCombined()?.DisplayName, testCondition.FilterType()?.ToFilterTypeCombined()?.DisplayName);
        }
        if (!itype)
        {
            sb.AppendFormat("{0}: {1} | {2},\n", LiteralsResx.Instrument, filterCondition.InstrumentType().DisplayName, testCondition.InstrumentType().DisplayName);
        }
        if (!isn)
        {
            sb.AppendFormat("{0}: {1} | {2},\n", LiteralsResx.SerialNo, filterCondition.InstrumentSerialNumber, testCondition.InstrumentSerialNumber);
        }
        if (!ap)
        {
            sb.AppendFormat("{0}: {1} | {2},\n", LiteralsResx.Aperture, filterCondition.Aperture, testCondition.Aperture);
        }
        return new FactsConditionDifferenceExplanation(
            fitsSpecularGeometry: sge,
            fitsFilterType: ftype,
            fitsInstrumentType: itype,
            fitsSerialNumber: isn,
            fitsAperture: ap,
            message: sb.ToString());
    }
}
