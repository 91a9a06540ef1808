/*
 * Declares reading a backup stream's schema version and restoring that stream at a given schema
 * version, optionally to a specific connection.
 */
using System.IO;

namespace Selratia.Domain.Interfaces.Persistence;

public interface ICbakRestorer
{
    void Restore(Stream backupDataStream, int cbakSchemaVersion);
    void Restore(Stream backupDataStream, int cbakSchemaVersion, IReadonlyColibriDbConnection colibriDbConnection);
    int GetBackupSchemaVersion(Stream backupDataStream);
}
