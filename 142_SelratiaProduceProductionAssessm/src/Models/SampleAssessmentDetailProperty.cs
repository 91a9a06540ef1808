using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

/// <summary>
/// Represents a property of a sample assessment detail.
/// </summary>
public record SampleAssessmentDetailProperty(string PropertyTypeId, string DisplayName, string Value, PropertyDataTypeEnum? Datatype, bool? Mandatory, bool? Editable, AssessmentCustomPropertyContextEnum? Context, IEnumerable<AssessmentCustomPropertyEnumItem> PropertyEnumItems);
