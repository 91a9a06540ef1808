namespace Selratia.Domain.Constants;

/// <summary>
/// enum describing of process color names.
/// </summary>
public enum ProcessColorIndexEnum
{
    /// <summary>
    /// Undefined or not specified process color.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Cyan to Black are numbered 1 to 4.
    /// </summary>
    Cyan = 1,

    Magenta = 2,

    Yellow = 3,

    Black = 4
}
