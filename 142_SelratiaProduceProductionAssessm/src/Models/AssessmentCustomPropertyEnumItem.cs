/*
 * Value-equality record pairing a stored value with its display name.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public record AssessmentCustomPropertyEnumItem(string Value, string DisplayName);
