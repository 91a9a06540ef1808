using System.Security.Claims;

namespace Selratia.Ui.Library.Models;

/// <summary>
/// An implementation must return true for a system administrator, because user and license claims
/// cannot be checked for that principal.
/// </summary>
public interface IRecipeDownloadFormatType
{
    /// <summary>
    /// ID of the download type, must be a positive (> 0) number.
    /// </summary>
    int Id { get; }
    /// <summary>
    /// Name, that can be displayed to users of the colibri app.
    /// </summary>
    string DisplayName { get; }
    /// <summary>
    /// If the current claims Principal is a system administrator, then this must return true, since it is not possible to check user and/or license claims!
    /// </summary>
    /// <returns>True, if the current logged in colibri user is allowed to download the stored recipe with this format...</returns>
    bool IsEnabled(ClaimsPrincipal claimsPrincipal);
}
