/*
 * Read-only IAssessmentCustomProperty describing one custom property: its type id, display name,
 * value kept as a string, and optional data type, mandatory, editable and context settings.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentCustomProperty(
    string propertyTypeId, string propertyTypeDisplayName, string value, PropertyDataTypeEnum? datatype, bool? mandatory,
    bool? editable, AssessmentCustomPropertyContextEnum? context, IEnumerable<AssessmentCustomPropertyEnumItem> propertyEnumItems) : IAssessmentCustomProperty
{
    public string PropertyTypeId { get; } = propertyTypeId;
    public string PropertyTypeDisplayName { get; } = propertyTypeDisplayName;
    public string Value { get; } = value;
    public PropertyDataTypeEnum? Datatype { get; } = datatype;
    public bool? Mandatory { get; } = mandatory;
    public bool? Editable { get; } = editable;
    public AssessmentCustomPropertyContextEnum? Context { get; } = context;
    /// <summary>
    /// Stores the exact sequence reference passed in, so a deferred query is re-run on every
    /// enumeration.
    /// </summary>
    public IEnumerable<AssessmentCustomPropertyEnumItem> PropertyEnumItems { get; } = propertyEnumItems;
}
