/*
 * A migration step written in code and run through the given connection with progress reporting
 * after the SQL script migration.
 */
using Selratia.Domain;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.Migration.MigrationScripts
{
    public interface ICodeMigration
    {
        Task MigrateAfterSqlScriptMigrationAsync(IReadonlyColibriDbConnection dbConnection, IProgress<ProgressInformation> progress, CancellationToken ct = default);
    }
}
