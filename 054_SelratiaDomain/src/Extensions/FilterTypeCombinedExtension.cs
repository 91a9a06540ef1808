/*
 * Converts filter types between the domain types FilterTypeCombined and ColorQualityFilterType and
 * the import/export, service DTO and ColorHub cutoff enums. Mappings that start from
 * FilterTypeCombined switch on its Code, while the ColorQualityFilterType mappings compare values
 * with == in a fixed order. Each conversion throws for a value it does not list. Several mappings
 * lose information, so converting a value out and back does not always return the starting value.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.Services.Concerns.Abstractions.DTOs;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Extensions;

public static class FilterTypeCombinedExtension
{
    /// <summary>
    /// Wildcard and UserIllumination both collapse to Undefined. For example, Wildcard becomes
    /// Undefined here, and ToFilterTypeCombined then returns Undefined, not Wildcard.
    /// </summary>
    public static ImportExportFilterType ToImportExportFilterType(this FilterTypeCombined filterTypeCombined)
    {
        switch (filterTypeCombined.Code)
        {
            case FilterTypeCombinedEnum.Undefined:
                return ImportExportFilterType.Undefined;
            case FilterTypeCombinedEnum.Wildcard:
                return ImportExportFilterType.Undefined;
            case FilterTypeCombinedEnum.M0:
                return ImportExportFilterType.M0;
            case FilterTypeCombinedEnum.M1:
                return ImportExportFilterType.M1;
            case FilterTypeCombinedEnum.M2:
                return ImportExportFilterType.M2;
            case FilterTypeCombinedEnum.M3:
                return ImportExportFilterType.M3;
            case FilterTypeCombinedEnum.M2_400:
                return ImportExportFilterType.M2_400;
            case FilterTypeCombinedEnum.M2_420:
                return ImportExportFilterType.M2_420;
            case FilterTypeCombinedEnum.M2_460:
                return ImportExportFilterType.M2_460;
            case FilterTypeCombinedEnum.UserIllumination:
                return ImportExportFilterType.Undefined;
            default:
                // The exception message is the enum type's full name, and the actual value is
                // attached as the offending value.
                throw new ArgumentOutOfRangeException(
                    nameof(filterTypeCombined.Code),
                    filterTypeCombined.Code,
                    typeof(FilterTypeCombinedEnum).ToString());
        }
    }

    /// <summary>
    /// Undefined maps to Undefined and never to Wildcard. Values not listed here throw.
    /// </summary>
    public static FilterTypeCombined ToFilterTypeCombined(
        this ImportExportFilterType filterType)
    {
        switch (filterType)
        {
            // No import/export value maps to Wildcard, so data arriving through this path never
            // produces a Wildcard filter type.
            case ImportExportFilterType.Undefined:
                return FilterTypeCombined.Undefined;
            case ImportExportFilterType.M0:
                return FilterTypeCombined.M0;
            case ImportExportFilterType.M1:
                return FilterTypeCombined.M1;
            case ImportExportFilterType.M2:
                return FilterTypeCombined.M2;
            case ImportExportFilterType.M2_400:
                return FilterTypeCombined.M2_400;
            case ImportExportFilterType.M2_420:
                return FilterTypeCombined.M2_420;
            case ImportExportFilterType.M2_460:
                return FilterTypeCombined.M2_460;
            case ImportExportFilterType.M3:
                return FilterTypeCombined.M3;            
            default:
                throw new ArgumentOutOfRangeException(nameof(filterType), filterType, "ImportExportFilterType");
        }
    }

    /// <summary>
    /// UserIllumination has no DTO counterpart and throws, as do unlisted codes.
    /// </summary>
    public static FilterTypeDtoEnum? ToFilterTypeDtoEnum(this FilterTypeCombined filterTypeCombined)
    {
        // Unlike ToImportExportFilterType, Wildcard keeps its own DTO value here instead of
        // collapsing into Undefined.
        switch (filterTypeCombined.Code)
        {
            case FilterTypeCombinedEnum.Undefined:
                return FilterTypeDtoEnum.Undefined;
            case FilterTypeCombinedEnum.Wildcard:
                return FilterTypeDtoEnum.Wildcard;
            case FilterTypeCombinedEnum.M0:
                return FilterTypeDtoEnum.M0;
            case FilterTypeCombinedEnum.M1:
                return FilterTypeDtoEnum.M1;
            case FilterTypeCombinedEnum.M2:
                return FilterTypeDtoEnum.M2;
            case FilterTypeCombinedEnum.M3:
                return FilterTypeDtoEnum.M3;
            case FilterTypeCombinedEnum.M2_400:
                return FilterTypeDtoEnum.M2_400;
            case FilterTypeCombinedEnum.M2_420:
                return FilterTypeDtoEnum.M2_420;
            case FilterTypeCombinedEnum.M2_460:
                return FilterTypeDtoEnum.M2_460;
            default:
                throw new ArgumentOutOfRangeException(
                    nameof(filterTypeCombined.Code),
                    filterTypeCombined.Code,
                    typeof(FilterTypeCombinedEnum).ToString());
        }
    }

    /// <summary>
    /// A null argument matches no case and throws, like any unlisted value.
    /// </summary>
    public static FilterTypeCombined ToFilterTypeCombined(this FilterTypeDtoEnum? filterTypeDtoEnum)
    {
        // For the nine listed values this is the inverse of ToFilterTypeDtoEnum, so a DTO round
        // trip keeps Wildcard and Undefined distinct.
        switch (filterTypeDtoEnum)
        {
            case FilterTypeDtoEnum.Undefined:
                return FilterTypeCombined.Undefined;
            case FilterTypeDtoEnum.Wildcard:
                return FilterTypeCombined.Wildcard;
            case FilterTypeDtoEnum.M0:
                return FilterTypeCombined.M0;
            case FilterTypeDtoEnum.M1:
                return FilterTypeCombined.M1;
            case FilterTypeDtoEnum.M2:
                return FilterTypeCombined.M2;
            case FilterTypeDtoEnum.M2_400:
                return FilterTypeCombined.M2_400;
            case FilterTypeDtoEnum.M2_420:
                return FilterTypeCombined.M2_420;
            case FilterTypeDtoEnum.M2_460:
                return FilterTypeCombined.M2_460;
            case FilterTypeDtoEnum.M3:
                return FilterTypeCombined.M3;
            default:
                throw new ArgumentOutOfRangeException(nameof(filterTypeDtoEnum), filterTypeDtoEnum, null);
        }
    }
    
    /// <summary>
    /// Only the seven M codes map; no case yields Undefined or Wildcard, so any other cutoff value
    /// throws.
    /// </summary>
    public static FilterTypeCombined ToFilterTypeCombined(this Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum colorCutoff)
    {
        switch (colorCutoff)
        {
            case Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum.M0:
                return FilterTypeCombined.M0;
            case Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum.M1:
                return FilterTypeCombined.M1;
            case Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum.M2:
                return FilterTypeCombined.M2;
            case Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum.M3:
                return FilterTypeCombined.M3;
            case Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum.M2_400:
                return FilterTypeCombined.M2_400;
            case Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum.M2_420:
                return FilterTypeCombined.M2_420;
            case Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum.M2_460:
                return FilterTypeCombined.M2_460;
            default:
                throw new ArgumentOutOfRangeException(nameof(colorCutoff), colorCutoff, null);
        }
    }
    
    /// <summary>
    /// Ten values map one-to-one, including UserIllumination, which the DTO mappings lack. Any
    /// other value throws a plain Exception that names the value.
    /// </summary>
    public static ColorQualityFilterType ToColorQualityFilterType(this FilterTypeCombined filterType)
    {
        if (filterType == FilterTypeCombined.M0) return ColorQualityFilterType.M0;
        if (filterType == FilterTypeCombined.M1) return ColorQualityFilterType.M1;
        if (filterType == FilterTypeCombined.M2) return ColorQualityFilterType.M2;
        if (filterType == FilterTypeCombined.M2_400) return ColorQualityFilterType.M2_400;
        if (filterType == FilterTypeCombined.M2_420) return ColorQualityFilterType.M2_420;
        if (filterType == FilterTypeCombined.M2_460) return ColorQualityFilterType.M2_460;
        if (filterType == FilterTypeCombined.M3) return ColorQualityFilterType.M3;
        if (filterType == FilterTypeCombined.Wildcard) return ColorQualityFilterType.Wildcard;
        if (filterType == FilterTypeCombined.Undefined) return ColorQualityFilterType.Undefined;
        if (filterType == FilterTypeCombined.UserIllumination) return ColorQualityFilterType.UserIllumination;
        throw new Exception($"FilterType '{filterType}' not supported");
    }
    
    /// <summary>
    /// Mirrors ToColorQualityFilterType value by value, with one extra rule for null input.
    /// </summary>
    public static FilterTypeCombined ToFilterTypeCombined(this ColorQualityFilterType filterType)
    {
        if (filterType == ColorQualityFilterType.M0) return FilterTypeCombined.M0;
        if (filterType == ColorQualityFilterType.M1) return FilterTypeCombined.M1;
        if (filterType == ColorQualityFilterType.M2) return FilterTypeCombined.M2;
        if (filterType == ColorQualityFilterType.M2_400) return FilterTypeCombined.M2_400;
        if (filterType == ColorQualityFilterType.M2_420) return FilterTypeCombined.M2_420;
        if (filterType == ColorQualityFilterType.M2_460) return FilterTypeCombined.M2_460;
        if (filterType == ColorQualityFilterType.M3) return FilterTypeCombined.M3;
        if (filterType == ColorQualityFilterType.Wildcard) return FilterTypeCombined.Wildcard;
        if (filterType == ColorQualityFilterType.Undefined) return FilterTypeCombined.Undefined;
        if (filterType == ColorQualityFilterType.UserIllumination) return FilterTypeCombined.UserIllumination;
        // A null input ends as Wildcard rather than throwing, which matches how FitsFilterType
        // reads a missing filter type.
        if(filterType is null) return FilterTypeCombined.Wildcard;
        throw new Exception($"FilterType '{filterType}' not supported");
    }
    
}
