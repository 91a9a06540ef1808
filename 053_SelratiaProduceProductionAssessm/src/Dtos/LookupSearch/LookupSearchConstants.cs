namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.Dtos.LookupSearch;

/// <summary>
/// Shared page-size default for lookup search endpoints.
/// </summary>
public static class LookupSearchConstants
{
    /// <summary>
    /// Page size lookup searches use when the request gives none.
    /// </summary>
    public const int DefaultPageSize = 10;
}
