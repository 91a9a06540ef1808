namespace Selratia.Domain.Constants;

/// <summary>
/// Which sample of a recipe the colour hub receives first: the physical (measured) one or the
/// predicted (calculated) one; the other is the fallback. Stored in the hub settings as its
/// number, 0 (Physical) by default.
/// </summary>
public enum HubPhysicalOrPredictedMode
{
    Physical = 0,
    Predicted = 1
}
