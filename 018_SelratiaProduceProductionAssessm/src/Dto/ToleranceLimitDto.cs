/*
 * One tolerance limit, immutable after construction: an index with optional lower and upper
 * bounds, either of which may be null.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;

namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class ToleranceLimitDto(int index, double? lower, double? upper)
{
    public int Index { get; } = index;
    public double? Lower { get; } = lower;
    public double? Upper { get; } = upper;
}
