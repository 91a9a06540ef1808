namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
/// <summary>
/// Numbered implicitly, so add new states at the end.
/// </summary>
public enum QtxReflectanceStateEnum
{
    Regular,
    ROL,
    ROD,
    R0,
    DR,
    DT,
    TT,
    ROO,    // nm² = nano meter²
    ROP     // nm% = nano meter%
}
