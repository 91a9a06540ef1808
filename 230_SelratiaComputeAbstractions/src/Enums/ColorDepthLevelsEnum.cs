namespace Selratia.Compute.Abstractions.Enums;

/// <summary>
/// The fixed colour depth levels (1/1, 1/3, 1/9, 1/25, 1/200) that have depth curves; each value
/// is the level's number, the same as the matching ColorDepthEnum member, so the two cast into
/// each other.
/// </summary>
public enum ColorDepthLevelsEnum
{
    _1 = 1,
    _3 = 3,
    _9 = 9,
    _25 = 25,
    _200 = 200,
}
