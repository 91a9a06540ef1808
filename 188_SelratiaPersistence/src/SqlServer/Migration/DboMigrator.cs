/*
 * Brings a SQL Server database to a given schema version in two phases. MigrateAsync first runs
 * the SQL phase on its own SqlConnection and then passes the same connection info and version to
 * the injected code migration. The SQL phase reads the version's migration script, splits it into
 * parts and executes them. Only when the version equals the current app version does it also run
 * the stored-procedure scripts and then the optimization scripts from DbRessourceManager. Every
 * script set is split by SqlScriptReader and executed by SqlScriptRunner, with a log line and a
 * progress message before each step.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Persistence.SqlServer.BackupRestore;
using Selratia.Persistence.SqlServer.DropCreate;
using JetBrains.Annotations;
using Microsoft.Data.SqlClient;

namespace Selratia.Persistence.SqlServer.Migration
{
	/// <summary>
	///     Migrates db code and schema
	/// </summary>
	[UsedImplicitly( ImplicitUseTargetFlags.WithMembers )]
	public class DboMigrator
	{
		/// <summary>
		/// Splits a script stream into executable parts; each Get* helper below rejects a stream
		/// that yields none.
		/// </summary>
		readonly SqlScriptReader sqlScriptReader;
		readonly SqlScriptRunner sqlScriptRunner;
		/// <summary>
		/// Runs the code phase after all SQL has been applied; MigrateCodeAsync only forwards to
		/// it.
		/// </summary>
		readonly ColibriDboSchemaMigrationCode colibriDboSchemaMigrationCode;
		readonly IColibriLogger logger;

		public DboMigrator( SqlScriptReader sqlScriptReader, SqlScriptRunner sqlScriptRunner, ColibriDboSchemaMigrationCode colibriDboSchemaMigrationCode, IColibriLogger logger )
		{
			this.sqlScriptReader = sqlScriptReader;
			this.sqlScriptRunner = sqlScriptRunner;
			this.colibriDboSchemaMigrationCode = colibriDboSchemaMigrationCode;
			this.logger = logger;
		}

		/// <summary>
		/// The SQL phase finishes, and its connection is closed, before the code phase starts, so
		/// code migrations see the updated schema. If the SQL phase throws, the code phase does not
		/// run.
		/// </summary>
		public async Task MigrateAsync( IReadonlyColibriDbConnection dbConnection, IDboSchemaVersionInfo version,
			IProgress<ProgressInformation> progress, CancellationToken ct = new CancellationToken() )
		{
			await MigrateSqlAsync( dbConnection, version, progress, ct ).ConfigureAwait( false );
			await MigrateCodeAsync( dbConnection, version, progress, ct ).ConfigureAwait( false );
		}

		async Task MigrateSqlAsync( IReadonlyColibriDbConnection dbConnection, IDboSchemaVersionInfo version,
			IProgress<ProgressInformation> progress, CancellationToken ct = new CancellationToken() )
		{
			logger.DebugFormat( "Migrate SQL for version '{0}' on database '{1}'", version, dbConnection.DisplayName );

			{

				// The using declaration disposes this connection at the end of the inner block,
				// after the explicit Close in finally. Every script run in this phase shares it.
				using var sqlConnection = new SqlConnection( dbConnection.ConnectionString );

				try
				{
					await sqlConnection.OpenAsync( ct ).ConfigureAwait( false );

					await RunUpdateScriptsAsync( sqlConnection, version, progress, ct );

					// Note: the order is important the migration code may use the stored procedures

					if ( version.GetVersion() == DatabaseVersionConstants.CurrentAppVersion.VersionNumber )
					{
						// For any older version only its update scripts run. Stored procedures are
						// installed before optimization.
						await InsertStoredProceduresAsync( sqlConnection, version, progress, ct ).ConfigureAwait( false );
						await RunOptimizationAsync( sqlConnection, version, progress, ct ).ConfigureAwait( false );
					}
				}
				finally
				{
					sqlConnection.Close();
				}
			}
		}

		async Task RunUpdateScriptsAsync( SqlConnection sqlConnection, IDboSchemaVersionInfo version,
			IProgress<ProgressInformation> progress, CancellationToken ct = new CancellationToken() )
		{
			logger.DebugFormat( "Updating scripts '{0}'", version );
			progress?.Report( new ProgressInformation( $"Updating scripts '{version}'" ) );

			// This is empty when the version has no migration script, and the runner is then
			// called with an empty list.
			var sqlScripts = GetSqlScripts( version );

			await sqlScriptRunner.ExecuteScriptsAsync( sqlConnection, sqlScripts, null, null, progress, ct ).ConfigureAwait( false );
		}

		async Task RunOptimizationAsync( SqlConnection sqlConnection, IDboSchemaVersionInfo version,
			IProgress<ProgressInformation> progress, CancellationToken ct = new CancellationToken() )
		{
			logger.DebugFormat( "Optimization '{0}'", version );
			progress?.Report( new ProgressInformation( $"Optimization '{version}'" ) );

			try
			{
				// Loading and execution both sit inside the try, so a missing optimization script,
				// a failing script or a cancellation exception is logged at Info and swallowed.
				// The migration then carries on.
				var optimization = GetOptimization();

				await sqlScriptRunner.ExecuteScriptsAsync( sqlConnection, optimization, null, null, progress, ct ).ConfigureAwait( false );
			}
			catch ( Exception e )
			{
				logger.Info( "Optimization failed - this can happen for example for Azure databases.", e );
			}

		}

		async Task InsertStoredProceduresAsync( SqlConnection sqlConnection, IDboSchemaVersionInfo version,
			IProgress<ProgressInformation> progress, CancellationToken ct = new CancellationToken() )
		{
			logger.DebugFormat( "Stored procedures '{0}'", version );
			progress?.Report( new ProgressInformation( $"Stored procedures '{version}'" ) );

			var sqlScripts = GetSqlStoredProcedures();

			await sqlScriptRunner.ExecuteScriptsAsync( sqlConnection, sqlScripts, null, null, progress, ct ).ConfigureAwait( false );
		}

		/// <summary>
		///     Get SQL scripts combined based on source version and target version
		/// </summary>
		IReadOnlyCollection<string> GetSqlScripts( IDboSchemaVersionInfo version )
		{
			// A version with no migration script yields an empty array, so there is nothing to
			// run. A script that the reader splits into zero parts throws instead.
			var colibriDboSchemaMigrationScripts = ColibriDboSchemaMigrationScripts.GetBySchemaVersion( version );

			if ( !colibriDboSchemaMigrationScripts.TryGetMigrationScript( out var stream ) )
			{
				return Array.Empty<string>();
			}

			var fileContents = sqlScriptReader.ReadStreamIntoSqlScripts( stream );

			if ( fileContents.Count == 0 )
			{
				throw new Exception( $"Missing script parts for migration '{version.GetVersion()}'." );
			}

			return fileContents;
		}

		IReadOnlyCollection<string> GetSqlStoredProcedures()
		{
			// Unlike GetSqlScripts, an empty result has no optional case here: it throws and
			// aborts MigrateSqlAsync before the code phase.
			var sourceStreamSqlStoredProcs = DbRessourceManager.StoredProceduresStream;

			var fileContents = sqlScriptReader.ReadStreamIntoSqlScripts( sourceStreamSqlStoredProcs );

			if ( fileContents.Count == 0 )
			{
				throw new Exception( "Missing StoredProcedures." );
			}

			return fileContents;
		}

		IReadOnlyCollection<string> GetOptimization()
		{
			// The exception thrown below is caught by RunOptimizationAsync, so an empty
			// optimization script is only logged.
			var sourceStreamOptimization = DbRessourceManager.OptimizationStream;

			var fileContents = sqlScriptReader.ReadStreamIntoSqlScripts( sourceStreamOptimization );

			if ( fileContents.Count == 0 )
			{
				throw new Exception( "Missing Optimization." );
			}

			return fileContents;
		}

		/// <summary>
		///     Run the migration - code
		/// </summary>
		Task MigrateCodeAsync( IReadonlyColibriDbConnection dbConnection, IDboSchemaVersionInfo version,
			IProgress<ProgressInformation> progress, CancellationToken ct = new CancellationToken() ) 
			=> colibriDboSchemaMigrationCode.MigrateCodeAsync( dbConnection, version, progress, ct );
	}
}
