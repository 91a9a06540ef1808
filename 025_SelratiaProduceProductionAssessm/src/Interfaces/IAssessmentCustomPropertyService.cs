/*
 * Enhances assessment custom properties against existing property types and selects,
 * asynchronously, the properties of a request that belong to a given entity type.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IAssessmentCustomPropertyService
{
    IAssessmentCustomProperty[] EnhanceCustomProperties(IReadOnlyCollection<IAssessmentCustomProperty> properties, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> existingProperties, Func<IReadOnlyCollection<CustomPropertyEntityTypeEnum>, AssessmentCustomPropertyContextEnum?>? getAssessmentCustomPropertyContextEnum);

    /// <summary>
    /// Unlike EnhanceCustomProperties this is async and cancellable; the context callback may again
    /// be null, and the token defaults to none.
    /// </summary>
    Task<IReadOnlyCollection<IAssessmentCustomProperty>> GetCustomPropertiesInRequestByCustomPropertiesType(IReadOnlyCollection<IAssessmentCustomProperty> properties, CustomPropertyEntityTypeEnum customPropertiesType, Func<IReadOnlyCollection<CustomPropertyEntityTypeEnum>, AssessmentCustomPropertyContextEnum?>? getAssessmentCustomPropertyContextEnum, CancellationToken ct = default);
}
