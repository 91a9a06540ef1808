/*
 * Three database version states numbered from one, so the default value zero matches no named
 * member.
 */
namespace Selvera.Evaluation.API.Internal.Enumerations;

public enum DatabaseVersionStateEnum
{
    NeedsUpgrade = 1,
    VersionsMatch = 2,
    ConnectedWithOldVersion = 3
}
