namespace Selvera.Evaluation.Domain.Models.Enumerations;
/// <summary>
/// Specular Component.
/// There is no zero member, so default(SpecularComponentEnum) is neither Sci nor Sce.
/// </summary>
public enum SpecularComponentEnum
{
    /// <summary>
    /// Specular component included.
    /// </summary>
    Sci = 1,

    /// <summary>
    /// Specular component excluded.
    /// </summary>
    Sce = 2,
}
