/*
 * Exposes the minimum, maximum and current versions of both schema and procedures, refreshes them
 * through UpdateVersions, and migrates schema or procedures to a target version.
 */
namespace Selratia.Domain.Interfaces.Persistence;

public interface IColibriMigrator
{
    int MaxSchemaVersion { get; }
    int MinSchemaVersion { get; }
    int MinProceduresVersion { get; }
    int MaxProceduresVersion { get; }

    int CurrentSchemaVersion { get; }
    int CurrentProceduresVersion { get; }

    void UpdateVersions();

    void MigrateSchemaTo(int schemaVersion);
    void MigrateProceduresTo(int proceduresVersion);
}
