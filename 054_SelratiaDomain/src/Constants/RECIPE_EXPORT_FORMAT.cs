namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the valid export formats for recipe files.
/// </summary>
public enum RECIPE_EXPORT_FORMAT
{
    /// <summary>
    /// Colibri2 is the default value.
    /// </summary>
    Colibri2,
    Priroza,
}
