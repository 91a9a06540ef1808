namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the position of the text in the header or footer
/// </summary>
public enum REPORT_TEXT_POSITION
{
    /// <summary>
    /// Header positions are 0 to 2 and footer positions 3 to 5.
    /// </summary>
    HEADER_LEFT = 0,
    HEADER_CENTER = 1,
    HEADER_RIGHT = 2,
    FOOTER_LEFT = 3,
    FOOTER_CENTER = 4,
    FOOTER_RIGHT = 5
}
