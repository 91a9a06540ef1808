/*
 * Creates assessment custom properties from a read-write model, from a property type plus a raw
 * string value, or in bulk from property DTOs matched against known property types.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IAssessmentCustomPropertyFactory
{
    IAssessmentCustomProperty Create(CustomPropertyReadWriteModel property);
    /// <summary>
    /// The context callback is nullable, so callers may omit the mapping from entity types to an
    /// assessment context.
    /// </summary>
    IAssessmentCustomProperty Create(CustomPropertyTypeReadOnlyModel matchingType, string customPropertyValue, Func<IReadOnlyCollection<CustomPropertyEntityTypeEnum>, AssessmentCustomPropertyContextEnum?>? getAssessmentCustomPropertyContextEnum);
    List<IAssessmentCustomProperty> Create(IReadOnlyCollection<PropertyDto> propertyDtos, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> customProperties);
}
