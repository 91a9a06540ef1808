namespace Selratia.Domain.Constants;

/// <summary>
/// Enum for specular component types.
/// </summary>
public enum SpecularComponentTypeEnum
{
    /// <summary>
    /// Undefined or not specified specular component type.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Specular component includded.
    /// </summary>
    Sci = 1,

    /// <summary>
    /// Specular component excluded.
    /// </summary>
    Sce = 2

}
