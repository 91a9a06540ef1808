/*
 * Translates between the filter enums of several layers: the combined FilterTypeEnum, the color
 * quality enum, the spectrometer's illumination enum, and a separate filter plus cutoff pair. The
 * combined enum folds the M2 cutoff into its own values (M2_400, M2_420, M2_460), so mappings
 * toward it merge filter and cutoff, and mappings away from it either split them apart or drop the
 * cutoff. The methods keep no state and can be called in any order; unknown values either throw or
 * fall back to a default, depending on the method.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using ColorQualityFilterType = Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualityFilterType;
using Selratia.Compute.Abstractions.Enums;
using System.ComponentModel;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

public class FilterMapper : IFilterMapper
{
    /// <summary>
    /// Turns the combined filter into an illumination type. Every M2 cutoff variant becomes plain
    /// M2, and Undefined and Wildcard both become M0. UserIllumination has no arm here, so it
    /// reaches the throw along with values outside the enum.
    /// </summary>
    public MeasIlluminationTypeEnum Map(FilterTypeEnum filterType)
    {
        return filterType switch
        {
            FilterTypeEnum.M0 => MeasIlluminationTypeEnum.M0,
            FilterTypeEnum.M1 => MeasIlluminationTypeEnum.M1,
            FilterTypeEnum.M2 => MeasIlluminationTypeEnum.M2,
            FilterTypeEnum.M3 => MeasIlluminationTypeEnum.M3,
            FilterTypeEnum.Undefined => MeasIlluminationTypeEnum.M0,
            FilterTypeEnum.Wildcard => MeasIlluminationTypeEnum.M0,
            FilterTypeEnum.M2_400 => MeasIlluminationTypeEnum.M2,
            FilterTypeEnum.M2_420 => MeasIlluminationTypeEnum.M2,
            FilterTypeEnum.M2_460 => MeasIlluminationTypeEnum.M2,
            _ => throw new InvalidEnumArgumentException(nameof(filterType), (int)filterType, typeof(FilterTypeEnum))
        };
    }

    /// <summary>
    /// Maps each named color quality value one to one onto the combined enum. Unlike the
    /// switch-based methods, any other value does not throw; it returns Wildcard.
    /// </summary>
    public FilterTypeEnum Map(ColorQualityFilterType filterType)
    {
        if (filterType == ColorQualityFilterType.Wildcard)
            return FilterTypeEnum.Wildcard;
        if (filterType == ColorQualityFilterType.M0)
            return FilterTypeEnum.M0;
        if (filterType == ColorQualityFilterType.M1)
            return FilterTypeEnum.M1;
        if (filterType == ColorQualityFilterType.M2)
            return FilterTypeEnum.M2;
        if (filterType == ColorQualityFilterType.M2_400)
            return FilterTypeEnum.M2_400;
        if (filterType == ColorQualityFilterType.M2_420)
            return FilterTypeEnum.M2_420;
        if (filterType == ColorQualityFilterType.M2_460)
            return FilterTypeEnum.M2_460;
        if (filterType == ColorQualityFilterType.M3)
            return FilterTypeEnum.M3;
        if (filterType == ColorQualityFilterType.UserIllumination)
            return FilterTypeEnum.UserIllumination;
        if (filterType == ColorQualityFilterType.Undefined)
            return FilterTypeEnum.Undefined;
        return FilterTypeEnum.Wildcard;
    }

    /// <summary>
    /// The cutoff is read only when the filter is M2. For example, (M2, Cutoff420) gives M2_420,
    /// but (M1, Cutoff420) gives M1. Filter values not tested here, including UserIllumination,
    /// become Undefined.
    /// </summary>
    public FilterTypeEnum Map(FilterType filterType, FilterCutoffType filterCutoffType)
    {
        if (filterType == FilterType.M0)
            return FilterTypeEnum.M0;
        if (filterType == FilterType.M1)
            return FilterTypeEnum.M1;
        if (filterType == FilterType.M2)
        {
            if (filterCutoffType == FilterCutoffType.Cutoff400) return FilterTypeEnum.M2_400;
            if (filterCutoffType == FilterCutoffType.Cutoff420) return FilterTypeEnum.M2_420;
            if (filterCutoffType == FilterCutoffType.Cutoff460) return FilterTypeEnum.M2_460;
            return FilterTypeEnum.M2; // fallback if no cutoff is provided
        }
        if (filterType == FilterType.M3)
            return FilterTypeEnum.M3;
        if (filterType == FilterType.Wildcard)
            return FilterTypeEnum.Wildcard;
        return FilterTypeEnum.Undefined;
    }

    /// <summary>
    ///     Our combined filter enum is legacy and contains too many enums which are not needed, we map them to the correct filter and cutoff type
    /// </summary>
    public Tuple<FilterType, FilterCutoffType?> MapFilterType(FilterTypeEnum filterTypeEnum)
    {
        // Reverses Map(FilterType, FilterCutoffType). Only the three M2 cutoff variants carry a
        // cutoff, and every other value gets null. For example, M2_460 splits into (M2,
        // Cutoff460), and feeding that pair back through Map gives M2_460 again. UserIllumination
        // does not round-trip: (UserIllumination, null) maps back to Undefined.
        return filterTypeEnum switch
        {
            FilterTypeEnum.Wildcard => new Tuple<FilterType, FilterCutoffType?>(FilterType.Wildcard, null),
            FilterTypeEnum.Undefined => new Tuple<FilterType, FilterCutoffType?>(FilterType.Undefined, null),
            FilterTypeEnum.UserIllumination => new Tuple<FilterType, FilterCutoffType?>(FilterType.UserIllumination, null),
            FilterTypeEnum.M0 => new Tuple<FilterType, FilterCutoffType?>(FilterType.M0, null),
            FilterTypeEnum.M1 => new Tuple<FilterType, FilterCutoffType?>(FilterType.M1, null),
            FilterTypeEnum.M2 => new Tuple<FilterType, FilterCutoffType?>(FilterType.M2, null),
            FilterTypeEnum.M3 => new Tuple<FilterType, FilterCutoffType?>(FilterType.M3, null),
            FilterTypeEnum.M2_400 => new Tuple<FilterType, FilterCutoffType?>(FilterType.M2, FilterCutoffType.Cutoff400),
            FilterTypeEnum.M2_420 => new Tuple<FilterType, FilterCutoffType?>(FilterType.M2, FilterCutoffType.Cutoff420),
            FilterTypeEnum.M2_460 => new Tuple<FilterType, FilterCutoffType?>(FilterType.M2, FilterCutoffType.Cutoff460),
            _ => throw new InvalidEnumArgumentException(nameof(filterTypeEnum), (int)filterTypeEnum, typeof(FilterTypeEnum))
        };
    }

    /// <summary>
    ///     Our combined filter enum is legacy and contains too many enums which are not needed, we map them to the correct filter and cutoff type
    /// </summary>
    public ColorQualityFilterType MapFilterTypeColorQuality(FilterTypeEnum filterTypeEnum)
    {
        // UserIllumination maps back to ColorQualityFilterType.UserIllumination, matching the
        // reverse Map that turns ColorQualityFilterType.UserIllumination into
        // FilterTypeEnum.UserIllumination.
        return filterTypeEnum switch
        {
            FilterTypeEnum.Undefined => ColorQualityFilterType.Undefined,
            FilterTypeEnum.UserIllumination => ColorQualityFilterType.UserIllumination,
            FilterTypeEnum.M0 => ColorQualityFilterType.M0,
            FilterTypeEnum.M1 => ColorQualityFilterType.M1,
            FilterTypeEnum.M2 => ColorQualityFilterType.M2,
            FilterTypeEnum.M3 => ColorQualityFilterType.M3,
            FilterTypeEnum.Wildcard => ColorQualityFilterType.Wildcard,
            FilterTypeEnum.M2_400 => ColorQualityFilterType.M2_400,
            FilterTypeEnum.M2_420 => ColorQualityFilterType.M2_420,
            FilterTypeEnum.M2_460 => ColorQualityFilterType.M2_460,
            _ => throw new ArgumentOutOfRangeException(nameof(filterTypeEnum), filterTypeEnum, null)
        };
    }

    /// <summary>
    ///     Our combined filter enum is legacy and contains too many enums which are not needed, we map them to the correct filter and cutoff type
    /// </summary>
    public FilterTypeCombined MapFilterTypeCombined(FilterTypeEnum filterTypeEnum)
    {
        // Splits the combined value first, so M2_420 arrives here as (M2, Cutoff420). Any value
        // MapFilterType rejects throws before the lookup runs.
        var (filter, cutoff) = MapFilterType(filterTypeEnum);
        return FilterTypeCombined.TryGetFromFilterAndCutoff(filter, cutoff);
    }
}
