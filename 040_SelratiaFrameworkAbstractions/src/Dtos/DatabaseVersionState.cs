/*
 * Lists database version states; the last two take the implicit values 4 and 5.
 */
namespace Selratia.Framework.Abstractions.Dtos;

public enum DatabaseVersionState
{
    NeedsUpgrade = 1,
    VersionsMatch = 2,
    ConnectedWithOldVersion = 3,
    HasUnknownVersion,
    Obsolete,
}
