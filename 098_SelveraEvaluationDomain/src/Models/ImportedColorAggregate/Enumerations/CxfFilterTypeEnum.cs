/*
 * Lists CxF filter types, with Undefined as the default zero value.
 */
namespace Selvera.Evaluation.Domain.Models.ImportedColorAggregate.Enumerations;
public enum CxfFilterTypeEnum
{
    Undefined,
    M0,
    M1,
    M2,
    M2_400,
    M2_420,
    M2_460,
    M3
}
