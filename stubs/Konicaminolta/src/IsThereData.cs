namespace Konicaminolta;

/// <summary>
/// Stand-in for the SDK's answer whether the instrument holds new data. The "no data" value is
/// named differently by the drivers written against different SDK versions; each name is kept.
/// </summary>
public enum IsThereData
{
    NoData = 0,
    NotExist = 0,
    Not_Exist = 0,
    NONE = 0,
    OFF = 0,
    Exist = 1
}
