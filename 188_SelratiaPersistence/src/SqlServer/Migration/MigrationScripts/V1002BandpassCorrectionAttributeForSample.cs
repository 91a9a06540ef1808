/*
 * Registered as a code migration but does nothing: MigrateAfterSqlScriptMigrationAsync returns an
 * already completed task without touching the database.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.Migration.MigrationScripts;

public class V1002BandpassCorrectionAttributeForSample : ICodeMigration
{
	public Task MigrateAfterSqlScriptMigrationAsync( IReadonlyColibriDbConnection dbConnection, IProgress<ProgressInformation> progress, CancellationToken ct = default )
	{
		return Task.CompletedTask;
	}
}
