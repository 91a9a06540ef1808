namespace Selratia.Domain.Constants;

/// <summary>
/// Describes the type of what the sequential group performs. 
/// </summary>
public enum SequentialGroupTypeEnum
{
    /// <summary>
    /// Values start at 1, so 0 is not a valid group type.
    /// </summary>
    Search = 1,
    SearchAndCorrect = 2,
    Calculate = 3,
}
