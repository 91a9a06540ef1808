namespace Konicaminolta;

/// <summary>
/// Stand-in for the SDK's target filter: which stored targets the instrument lists (all, those of
/// the groups given, those of the numbers given). The "no filter" value is spelled several ways.
/// </summary>
public enum FilterIndex
{
    NOTHING = 0,
    DISABLE = 0,
    SSD_TARGET_FILTER_OFF = 0,
    ONLY_GROUP = 1,
    SSD_TARGET_FILTER_ON_GROUP = 1,
    TargetNumber = 2
}
