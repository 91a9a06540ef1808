namespace Selratia.Produce.Cq.Entities.Result.Parameters;

/// <summary>
/// CQSortWeight
/// </summary>
/// <seealso cref="IEquatable{T}" />
public record CQSortWeight(CQSortWeightModeEnum Mode,
    double DeltaE,
    double Contrast,
    double MetamerismIndex1,
    double MetamerismIndex2,
    double MetamerismIndex3,
    double Cost,
    double ExpertSystem);
