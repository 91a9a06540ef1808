/*
 * Converts a stored blob string into a new string, guided by the given settings type.
 */
using Selratia.Domain.DbEntities;

namespace Selratia.Domain.Interfaces.Services;

public interface IBlobMigrationService
{
    string Migrate(string blob, Type settingsType);
}
