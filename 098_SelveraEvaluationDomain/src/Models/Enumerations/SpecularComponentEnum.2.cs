namespace Selvera.Evaluation.Domain.Models.Enumerations;
/// <summary>
/// There is no zero member, so default(SpecularComponentEnum) is neither Sci nor Sce.
/// </summary>
public enum SpecularComponentEnum
{
    Sci = 1,
    Sce = 2,
}
