namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions;

/// <summary>
/// Represents fixed domain error metadata without exposing exception semantics.
/// </summary>
public record ErrorInfo(string Code, string Title);
