/*
 * Maps a pass/fail result to strings for the view: a CSS icon class and a hex colour.
 */
namespace Selratia.Ui.Widgets.Common.ViewModels;

using Selratia.Domain.Constants;

public class PassedFailed4ViewHelper
{
    /// <summary>
    /// Inconclusive and any value not listed both yield an empty class string.
    /// </summary>
    public static string PassedIcon(PassedEnum passedVal)
        =>
            passedVal switch
            {
                PassedEnum.Inconclusive => "",
                PassedEnum.Failed => "svg-icon x-icon",
                PassedEnum.Border => "svg-icon exclaim-icon",
                PassedEnum.Passed => "svg-icon tick-icon",
                _ => "",
            };

    /// <summary>
    /// Values not listed return an empty string rather than a colour, while Inconclusive maps to
    /// black.
    /// </summary>
    public static string PassedColor(PassedEnum passedVal)
        =>
            passedVal switch
            {
                PassedEnum.Inconclusive => "#000000",
                PassedEnum.Failed => "#aa0000",
                PassedEnum.Border => "#ffcc00",
                PassedEnum.Passed => "#00cc00",
                _ => "",
            };
}
