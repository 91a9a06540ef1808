namespace Selratia.Domain.Constants;

/// <summary>
/// Library Link Constants
/// </summary>
public static class LibraryLinkConstants
{
    /// <summary>
    /// Name of the Standard Link to be stored in the Properties Column of the Link Table
    /// </summary>
    public const string StandardsLinkConstant = "standards";
}
