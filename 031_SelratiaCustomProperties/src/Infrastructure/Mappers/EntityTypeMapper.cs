/*
 * Converts entity-type values between the domain enum and the DTO enum in both directions, for
 * single values and for sequences. Each single-value method is a switch that pairs members by
 * name, so the numeric values of the two enums need not line up, and any value without an arm
 * throws ArgumentOutOfRangeException. The sequence overloads hand each element to the single-value
 * overload through LINQ Select, so mapping, and any exception, happens only when the result is
 * enumerated. A member added to either enum needs an arm in both switches, or that value fails at
 * runtime.
 */
using Selratia.CustomProperties.Abstractions.Enums;
using DtoPropertyEntityTypeEnum = Selratia.CustomProperties.Abstractions.Enums.PropertyEntityTypeDtoEnum;
using EntityPropertyEntityTypeEnum = Selratia.CustomProperties.Domain.Enums.PropertyEntityTypeEntityEnum;

namespace Selratia.CustomProperties.Infrastructure.Mappers;

/// <summary>
/// Has no fields and keeps no state, so its methods need no setup.
/// </summary>
public static class EntityTypeMapper
{
    /// <summary>
    /// Returns a deferred query, so an unknown member throws only when the caller enumerates, and
    /// each enumeration runs the mapping again. A null sequence goes straight to Select, which
    /// throws ArgumentNullException at once; the MapToEntity sequence overload returns an empty
    /// sequence for null instead.
    /// </summary>
    public static IEnumerable<PropertyEntityTypeDtoEnum> MapToDto(IEnumerable<EntityPropertyEntityTypeEnum> propertyEntityTypes)
    { return propertyEntityTypes.Select(p => MapToDto(p)); }

    /// <summary>
    /// Maps one domain value to the DTO member of the same name, for example domain Folder to DTO
    /// Folder.
    /// </summary>
    public static PropertyEntityTypeDtoEnum MapToDto(EntityPropertyEntityTypeEnum propertyEntityType)
    {
        // The discard arm catches any value that matches none of the twenty listed members, such
        // as an integer cast into the enum, and puts that value in the exception.
        return propertyEntityType switch
        {
            EntityPropertyEntityTypeEnum.None => PropertyEntityTypeDtoEnum.None,
            EntityPropertyEntityTypeEnum.Sample => PropertyEntityTypeDtoEnum.Sample,
            EntityPropertyEntityTypeEnum.Standard => PropertyEntityTypeDtoEnum.Standard,
            EntityPropertyEntityTypeEnum.Substrate => PropertyEntityTypeDtoEnum.Substrate,
            EntityPropertyEntityTypeEnum.Catalog => PropertyEntityTypeDtoEnum.Catalog,
            EntityPropertyEntityTypeEnum.Partner => PropertyEntityTypeDtoEnum.Partner,
            EntityPropertyEntityTypeEnum.User => PropertyEntityTypeDtoEnum.User,
            EntityPropertyEntityTypeEnum.Brand => PropertyEntityTypeDtoEnum.Brand,
            EntityPropertyEntityTypeEnum.BrandSku => PropertyEntityTypeDtoEnum.BrandSku,
            EntityPropertyEntityTypeEnum.QcJob => PropertyEntityTypeDtoEnum.QcJob,
            EntityPropertyEntityTypeEnum.ResultSequence => PropertyEntityTypeDtoEnum.ResultSequence,
            EntityPropertyEntityTypeEnum.Result => PropertyEntityTypeDtoEnum.Result,
            EntityPropertyEntityTypeEnum.ProductionData=> PropertyEntityTypeDtoEnum.ProductionData,
            EntityPropertyEntityTypeEnum.Folder => PropertyEntityTypeDtoEnum.Folder,
            EntityPropertyEntityTypeEnum.CanData => PropertyEntityTypeDtoEnum.CanData,
            EntityPropertyEntityTypeEnum.ColorQualityJob => PropertyEntityTypeDtoEnum.ColorQualityJob,
            EntityPropertyEntityTypeEnum.ColorQualityTarget => PropertyEntityTypeDtoEnum.ColorQualityTarget,
            EntityPropertyEntityTypeEnum.ColorQualitySample => PropertyEntityTypeDtoEnum.ColorQualitySample,
            EntityPropertyEntityTypeEnum.EvaluationJob => PropertyEntityTypeDtoEnum.EvaluationJob,
            EntityPropertyEntityTypeEnum.EvaluationTarget => PropertyEntityTypeDtoEnum.EvaluationTarget,
            
            _ => throw new ArgumentOutOfRangeException(nameof(propertyEntityType), propertyEntityType, "Unknown enum")
        };
    }
    
    /// <summary>
    /// For null input this returns an empty sequence instead of throwing. For the input [Sample,
    /// Folder] it lazily yields domain Sample and then domain Folder.
    /// </summary>
    public static IEnumerable<EntityPropertyEntityTypeEnum> MapToEntity(IEnumerable<PropertyEntityTypeDtoEnum>? entityTypes)
    {
        // The null-conditional stops at null, so the collection expression [] supplies the empty
        // result. Otherwise the Select query is returned without being evaluated.
        return entityTypes?.Select(p => MapToEntity(p)) ?? [];
    }
    /// <summary>
    /// This is the inverse of the single-value MapToDto. Keep the two switches in step so a value
    /// survives a round trip.
    /// </summary>
    public static EntityPropertyEntityTypeEnum MapToEntity(PropertyEntityTypeDtoEnum propertyEntityType)
    {
        // Uses the same twenty pairs in reverse. A DTO value with no arm, such as an integer cast
        // into the DTO enum, throws ArgumentOutOfRangeException.
        return propertyEntityType switch
        {
            PropertyEntityTypeDtoEnum.None => EntityPropertyEntityTypeEnum.None,
            PropertyEntityTypeDtoEnum.Sample => EntityPropertyEntityTypeEnum.Sample,
            PropertyEntityTypeDtoEnum.Standard => EntityPropertyEntityTypeEnum.Standard,
            PropertyEntityTypeDtoEnum.Substrate => EntityPropertyEntityTypeEnum.Substrate,
            PropertyEntityTypeDtoEnum.Catalog => EntityPropertyEntityTypeEnum.Catalog,
            PropertyEntityTypeDtoEnum.Partner => EntityPropertyEntityTypeEnum.Partner,
            PropertyEntityTypeDtoEnum.User => EntityPropertyEntityTypeEnum.User,
            PropertyEntityTypeDtoEnum.Brand => EntityPropertyEntityTypeEnum.Brand,
            PropertyEntityTypeDtoEnum.BrandSku => EntityPropertyEntityTypeEnum.BrandSku,
            PropertyEntityTypeDtoEnum.QcJob => EntityPropertyEntityTypeEnum.QcJob,
            PropertyEntityTypeDtoEnum.ResultSequence=> EntityPropertyEntityTypeEnum.ResultSequence,
            PropertyEntityTypeDtoEnum.Result=> EntityPropertyEntityTypeEnum.Result,
            PropertyEntityTypeDtoEnum.ProductionData=> EntityPropertyEntityTypeEnum.ProductionData,
            PropertyEntityTypeDtoEnum.Folder => EntityPropertyEntityTypeEnum.Folder,
            PropertyEntityTypeDtoEnum.CanData => EntityPropertyEntityTypeEnum.CanData,
            PropertyEntityTypeDtoEnum.ColorQualityJob => EntityPropertyEntityTypeEnum.ColorQualityJob,
            PropertyEntityTypeDtoEnum.ColorQualityTarget => EntityPropertyEntityTypeEnum.ColorQualityTarget,
            PropertyEntityTypeDtoEnum.ColorQualitySample => EntityPropertyEntityTypeEnum.ColorQualitySample,
            PropertyEntityTypeDtoEnum.EvaluationJob => EntityPropertyEntityTypeEnum.EvaluationJob,
            PropertyEntityTypeDtoEnum.EvaluationTarget => EntityPropertyEntityTypeEnum.EvaluationTarget,
            
            _ => throw new ArgumentOutOfRangeException(nameof(propertyEntityType), propertyEntityType, "Unknown enum")
        };
    }
}
