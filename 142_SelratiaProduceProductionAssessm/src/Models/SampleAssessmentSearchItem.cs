namespace Selratia.Produce.ProductionAssessment.Domain.Models;

/// <summary>
/// Represents an item in a sample assessment search result.
/// </summary>
public record SampleAssessmentSearchItem(string Header, string Value);
