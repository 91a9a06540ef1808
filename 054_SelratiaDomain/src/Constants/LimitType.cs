namespace Selratia.Domain.Constants;

/// <summary>
/// Describes what values can be stored in the min max limits.
/// Only positive or storing also negative values.
/// </summary>
public enum LimitType
{
    OnlyPositive,
    PositiveAndNegative,
    // used by 066_SelratiaComputation
    GLOSS,
    Target, // used by 025_SelratiaProduceProductionAssessm
    // used by 149_SelratiaUI
    Lower, UpperLower,
}
