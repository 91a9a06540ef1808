/*
 * Database migration comparison states; values start at one, so zero is no member.
 */
namespace Selvera.Evaluation.Application.Dtos.Enumerations;

public enum DatabaseVersionStateEnum
{
    NeedsUpgrade = 1,
    VersionsMatch = 2,
    ConnectedWithOldVersion = 3
}
