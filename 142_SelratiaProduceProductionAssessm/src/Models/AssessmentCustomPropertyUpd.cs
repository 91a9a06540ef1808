/*
 * Record pairing a property type id with a string value; equality compares both.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public record AssessmentCustomPropertyUpd(string PropertyTypeId, string Value);
