/*
 * Describes one custom property as a string value plus optional metadata. The nullable Datatype,
 * Mandatory, Editable and Context may be absent, and PropertyEnumItems holds the property's
 * AssessmentCustomPropertyEnumItem entries.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Models;

namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

public interface IAssessmentCustomProperty
{
    string PropertyTypeId { get; }
    string PropertyTypeDisplayName { get; }
    string Value { get; }
    PropertyDataTypeEnum? Datatype { get; }
    bool? Mandatory { get; }
    bool? Editable { get; }
    AssessmentCustomPropertyContextEnum? Context { get; }
    IEnumerable<AssessmentCustomPropertyEnumItem> PropertyEnumItems { get; }
}
