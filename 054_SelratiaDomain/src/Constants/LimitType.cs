namespace Selratia.Domain.Constants;

/// <summary>
/// Describes what values can be stored in the min max limits.
/// Only positive or storing also negative values.
/// </summary>
public enum LimitType
{
    OnlyPositive,
    PositiveAndNegative,
    GLOSS,
    Target,
    Lower, UpperLower,
}
