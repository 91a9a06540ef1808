namespace Selratia.Domain.Constants;

/// <summary>
/// Describes the printing process
/// </summary>
public enum PrintProcessEnum
{
    /// <summary>
    /// Unknown 0 is the default.
    /// </summary>
    Unknown = 0,
    Offset = 1,
    Gravure = 2,
    Flexo = 3,
    Screen = 4,
    UvCured = 5,
    TONER, PLASTISOL // values the Cq exchange mappers convert
}
