/*
 * Results of CompareAppliedAndAssemblyVersionsAsync; numbering starts at 1, leaving default 0
 * unnamed.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum DatabaseVersionStateEnum
{
    NeedsUpgrade = 1,
    VersionsMatch = 2,
    ConnectedWithOldVersion = 3,
}
