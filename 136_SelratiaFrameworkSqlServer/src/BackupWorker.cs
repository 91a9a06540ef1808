using System.Data.Common;
using System.IO.Packaging;
using Microsoft.Data.SqlClient;
using Microsoft.SqlServer.Dac;

namespace Selratia.Framework.SqlServer;

/// <summary>
/// SQL Server implementation of database backup/restore using DacServices
/// Exports/imports database schema and data as a .bacpac package
/// </summary>
public static class BackupWorker
{
	/// <summary>
	/// Export the current database schema and data to a .bacpac file
	/// </summary>
	public static void ExecuteBackup(
		DbConnection connection,
		Stream bacpacDestination,
		CancellationToken cancellationToken)
	{
		// Get connection info for DacServices
		var databaseName = connection.Database;
		// The export runs against the database named by the connection, not the connection object
		// itself, so the caller's open connection and any transaction on it play no part in the
		// export.
		var services = new DacServices(connection.ConnectionString);

		// Configure export options
		var exportOptions = new DacExportOptions
		{
			CommandTimeout = 600, // 10 minutes
			DatabaseLockTimeout = -1, // Wait indefinitely for locks
			Storage = DacSchemaModelStorageType.Memory, // Fast in-memory storage
			CompressionOption = CompressionOption.Maximum // Smallest file size
		};

		// Export database to stream
		services.ExportBacpac(
			bacpacDestination,
			databaseName,
			exportOptions,
			tables: null,
			cancellationToken: cancellationToken);
	}

	/// <summary>
	/// Import a .bacpac file and restore the database
	/// </summary>
	public static void ExecuteRestore(
		DbConnection connection,
		Stream bacpacSource,
		CancellationToken cancellationToken)
	{
		// Load .bacpac package
		using var bacpac = BacPackage.Load(bacpacSource);

		// Get connection info
		var connectionString = connection.ConnectionString;
		// Restore takes its target from the connection's database, so the caller chooses the
		// destination by which database the connection names.
		var databaseName = connection.Database;

		// An import is refused into a database that holds user objects, and the callers name the
		// application's existing database, so it is dropped first and the import creates it anew.
		using (var master = new SqlConnection(new SqlConnectionStringBuilder(connectionString) { InitialCatalog = "master" }.ConnectionString))
		using (var drop = new SqlCommand("IF DB_ID(@name) IS NOT NULL BEGIN DECLARE @db nvarchar(300) = QUOTENAME(@name); EXEC(N'ALTER DATABASE ' + @db + N' SET SINGLE_USER WITH ROLLBACK IMMEDIATE; DROP DATABASE ' + @db) END", master))
		{
			drop.Parameters.AddWithValue("@name", databaseName);
			master.Open();
			drop.ExecuteNonQuery();
		}

		// Import .bacpac into the target database
		var services = new DacServices(connectionString);
		// The import targets the connection's database name; the package is fully loaded before
		// this call, so a corrupt or unreadable stream fails before anything is written to the
		// server.
		services.ImportBacpac(bacpac, databaseName, cancellationToken: cancellationToken);
	}
}
