/*
 * Immutable record describing one custom property of a sample assessment, with Value kept as a
 * string whatever Datatype says.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos
{
    /// <summary>
    /// Context and PropertyEnumItems are non-nullable, unlike the flags.
    /// </summary>
    public record SampleAssessmentDetailPropertyDTO(
        string? PropertyTypeId,
        string DisplayName,
        string? Value,
        PropertyDataTypeEnum? Datatype,
        bool? Mandatory,
        bool? Editable,
        AssessmentCustomPropertyContextEnum Context,
        IEnumerable<AssessmentCustomPropertyEnumItem> PropertyEnumItems);
}
