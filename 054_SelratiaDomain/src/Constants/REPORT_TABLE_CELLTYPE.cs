namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the type of the cell in the report table
/// </summary>
public enum REPORT_TABLE_CELLTYPE
{
    /// <summary>
    /// HEADER_RIGTH keeps its spelling, since renaming it breaks callers.
    /// </summary>
    HEADER_LEFT,
    HEADER_DEFAULT,
    HEADER_RIGTH,
    NORMAL_LEFT_TOP,
    NORMAL_LEFT_DEFAULT,
    NORMAL_LEFT_BOTTOM,
    NORMAL_RIGHT_TOP,
    NORMAL_RIGHT_DEFAULT,
    NORMAL_RIGHT_BOTTOM,
    NORMAL_TOP_DEFAULT,
    NORMAL_BOTTOM_DEFAULT,
    NORMAL_DEFAULT
}
