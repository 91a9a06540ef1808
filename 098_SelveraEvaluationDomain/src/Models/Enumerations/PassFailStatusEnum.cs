/*
 * Pass/fail outcomes with explicit values; None = 0 is the default.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum PassFailStatusEnum
{
    None = 0,
    Passed = 1,
    BorderLine = 2,
    Failed = 3
}
