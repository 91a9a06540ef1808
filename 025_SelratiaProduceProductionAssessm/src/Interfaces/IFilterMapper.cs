/*
 * Declares conversions among several filter enums, with FilterTypeEnum as the hub that every other
 * type here maps to or from. A single FilterTypeEnum splits into a FilterType and FilterCutoffType
 * pair, and the two-argument Map joins such a pair back into one value.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    public interface IFilterMapper
    {
        MeasIlluminationTypeEnum Map(FilterTypeEnum filterType);
        FilterTypeEnum Map(ColorQualityFilterType filterType);
        FilterTypeEnum Map(FilterType filterType, FilterCutoffType filterCutoffType);
        Tuple<FilterType, FilterCutoffType> MapFilterType(FilterTypeEnum filterTypeEnum);
        FilterTypeCombined MapFilterTypeCombined(FilterTypeEnum filterTypeEnum);
        ColorQualityFilterType MapFilterTypeColorQuality(FilterTypeEnum filterTypeEnum);
    }
}
