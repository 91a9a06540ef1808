using Selratia.DataLayer;
using log4net;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.Database;

/// <summary>
/// Maintenance calls on the connected Colibri database.
/// </summary>
public static class ColibriDatabase
{
    /// <summary>
    /// Runs a stored procedure that takes no parameters and returns no rows.
    /// </summary>
    public static void ExecuteStoredProcedure(string uspName)
    {
        DataLayerBase.CreateDataHelper().ExecuteNonQuery(Query.Create(uspName));
    }

    /// <summary>
    /// Outcome of LoginAndGetUserGroupIDs. Only LOGIN_AS_OK lets the caller go on.
    /// </summary>
    public enum LOGIN_RESULT
    {
        LOGIN_AS_OK,
        LOGIN_AS_WRONG_USER_OR_PASSWORD,
        LOGIN_AS_GENERIC_ERROR
    }

    /// <summary>
    /// Checks the user's name and password against the user table, logs into the online database
    /// with them (as GroupUserAdministration does) and returns the user's groups as OID to name.
    /// Wrong credentials give LOGIN_AS_WRONG_USER_OR_PASSWORD and no groups; other failures are
    /// thrown. A silent login writes no warning for wrong credentials.
    /// </summary>
    public static LOGIN_RESULT LoginAndGetUserGroupIDs(out IDictionary<Guid, string> userGroupIds, string userName, string password, bool silentLogin)
    {
        userGroupIds = new Dictionary<Guid, string>();
        GroupUserAdministration administration;
        try
        {
            administration = new GroupUserAdministration(userName, password, true);
        }
        catch (PasswordNotValidException)
        {
            if (!silentLogin)
            {
                Log.Warn("Login refused for user '" + userName + "': user ID or password not correct.");
            }

            return LOGIN_RESULT.LOGIN_AS_WRONG_USER_OR_PASSWORD;
        }

        using (administration)
        {
            foreach (var assignment in administration.GetColibriUserGroupForUser(administration.GetColibriUser_OID(userName)))
            {
                userGroupIds[assignment.GroupOid] = assignment.Name;
            }
        }

        return LOGIN_RESULT.LOGIN_AS_OK;
    }

    private static readonly ILog Log = LogManager.GetLogger(typeof(ColibriDatabase));

    // The database maintenance calls below hand the work to the persistence's
    // IColibriDatabaseHelper (SQL Server); the bacpac calls return (success, message).
    private static IColibriDatabaseHelper Helper => ServiceLocator.ObjectFactory.Create<IColibriDatabaseHelper>();

    /// <summary>
    /// Writes one backed-up table (the first table of <paramref name="tableDsToRestore"/>) into the
    /// database, trying a bulk copy first.
    /// </summary>
    public static void WriteBackupData(System.Data.DataSet tableDsToRestore, string connectionString)
    {
        Helper.WriteBackupData(tableDsToRestore, connectionString, true);
    }

    public static void RebuildIndexOfTable(string connectionString, string tableName)
    {
        Helper.RebuildIndexOfTable(connectionString, tableName);
    }

    public static bool ShrinkDb(string connectionString, string tableName = null)
    {
        return Helper.ShrinkDb(connectionString, tableName);
    }

    /// <summary>
    /// Brings restored data up to the program's schema (from <paramref name="fromDbVersion"/>; null for
    /// a backup without version), reporting on <paramref name="bgWorker"/>.
    /// </summary>
    public static void RestorePostprocessing(System.ComponentModel.BackgroundWorker bgWorker, IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo fromDbVersion)
    {
        Helper.RestorePostprocessing(bgWorker, colibriDbConnection, fromDbVersion);
    }

    /// <summary>
    /// The restore postprocessing after a bacpac restore, reporting through <paramref name="progress"/>.
    /// </summary>
    public static void RestorePostprocessingCleanupBacPac(IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo fromDbVersion, IProgress<ProgressInformation> progress, CancellationToken ct = default)
    {
        Helper.RestorePostprocessing(colibriDbConnection, fromDbVersion, progress, ct);
    }

    public static Task<Tuple<bool, string>> BacPacRestorePermissionCheckAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default)
    {
        return Helper.BacPacRestorePermissionCheckAsync(dbConnection, ct);
    }

    public static Task<Tuple<bool, string>> BacPacRestoreAsync(IReadonlyColibriDbConnection dbConnection, System.IO.Stream stream, IProgress<ProgressInformation> progress, CancellationToken ct = default)
    {
        return Helper.BacPacRestoreAsync(dbConnection, stream, progress, ct);
    }

    public static Task<Tuple<bool, string>> BacPacRestoreAsync(IReadonlyColibriDbConnection dbConnection, string filePath, IProgress<ProgressInformation> progress, CancellationToken ct = default)
    {
        return Helper.BacPacRestoreAsync(dbConnection, filePath, progress, ct);
    }

    public static Task<Tuple<bool, string>> BacPacUpgradeAsync(IReadonlyColibriDbConnection dbConnection, DboSchemaVersionInfo fromDbVersion, IProgress<ProgressInformation> progress, CancellationToken ct = default)
    {
        return Helper.BacPacUpgradeAsync(dbConnection, fromDbVersion, progress, ct);
    }

    /// <summary>
    /// Fills <paramref name="tableName"/> of <paramref name="dataSet"/> with the rows of a stored
    /// procedure or of a given query text, over the caller's open connection.
    /// </summary>
    public static void FillDataSet(Microsoft.Data.SqlClient.SqlConnection connection, System.Data.DataSet dataSet, string tableName, string commandText, System.Data.CommandType commandType)
    {
        using var command = new Microsoft.Data.SqlClient.SqlCommand(commandText, connection) { CommandType = commandType };
        using var adapter = new Microsoft.Data.SqlClient.SqlDataAdapter(command);
        adapter.Fill(dataSet, tableName);
    }

    /// <summary>
    /// Whether the database of <paramref name="connectionString"/> holds a user table of that name
    /// (a restore skips backed-up tables the schema no longer has).
    /// </summary>
    public static bool TableExists(string tableName, string connectionString)
    {
        using var connection = new Microsoft.Data.SqlClient.SqlConnection(connectionString);
        using var command = new Microsoft.Data.SqlClient.SqlCommand("SELECT CASE WHEN OBJECT_ID(@tableName, N'U') IS NULL THEN 0 ELSE 1 END", connection);
        command.Parameters.AddWithValue("@tableName", tableName);
        connection.Open();
        return (int)command.ExecuteScalar() == 1;
    }

    /// <summary>
    /// Empties the database before a restore: ends its sessions and makes the catalog anew, empty,
    /// with the program's schema and no data (the restore's WriteDatabase then lays down the schema of
    /// the backup).
    /// </summary>
    public static void ClearDatabase(IReadonlyColibriDbConnection dbConnection)
    {
        Helper.KillSqlProcesses(dbConnection);
        var exception = Helper.CreateNewDatabase(dbConnection, false, false, false, null);
        if (exception != null)
        {
            throw exception;
        }
    }

    /// <summary>
    /// Lays down the schema a restore writes its tables into, for the backup's schema version
    /// (<paramref name="dboSchemaVersionInfo"/>; null: the program's schema). The catalog is made anew
    /// without initial data: the backup brings the users and groups.
    /// </summary>
    public static void WriteDatabase(bool legacyBackup, DboSchemaVersionInfo dboSchemaVersionInfo, IReadonlyColibriDbConnection dbConnection, bool restoreInProgress = false)
    {
        var exception = Helper.CreateNewDatabase(dbConnection, false, dboSchemaVersionInfo);
        if (exception != null)
        {
            throw exception;
        }
    }

    /// <summary>
    /// Replaces an existing database by a new one: ends its sessions and makes the catalog anew, with
    /// the initial data when an empty database is wanted (else a restore fills it). Returns the error
    /// text, or null when it succeeded.
    /// </summary>
    public static string OverWriteDatabase(IReadonlyColibriDbConnection dbConnection, DboSchemaVersionInfo dboSchemaVersionInfo, bool createEmptyDatabase)
    {
        Helper.KillSqlProcesses(dbConnection);
        return Helper.CreateNewDatabase(dbConnection, createEmptyDatabase, dboSchemaVersionInfo)?.Message;
    }

    /// <summary>
    /// Runs the database optimisation (indexes, statistics of all concerns) and waits for it.
    /// </summary>
    public static void OptimizeDatabase(IReadonlyColibriDbConnection dbConnection)
    {
        var runner = ServiceLocator.ObjectFactory.Create<IBacPacOptimizationRunner>();
        Task.Run(() => runner.OptimizeAsync(dbConnection, null)).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Writes a backup of the connected database as a .cbak file (used by the classic client; the
    /// command line backup). See the overload.
    /// </summary>
    public static bool Backup(string fileName)
        => Backup(fileName, null, null, null);

    /// <summary>
    /// Writes a backup of the connected database as a .cbak file, the layout the restore
    /// (RestoreLegacy.DoWork3, CreateDatabase) reads: a zip whose first entry "Version"
    /// holds the ASCII lines of BackupInfo (file version 3, backup date, schema version, connection
    /// string without its password, user, Windows user, machine, program version, procedures
    /// version, and the DBO version for a non-legacy schema), then "ConstraintsViolations" when
    /// <paramref name="constraintsViolations"/> has text, then one entry "&lt;table&gt;$&lt;n&gt;"
    /// per existing table of the helper's BackupTableOrder, each a DataSet XML with its schema.
    /// Progress and cancellation go through <paramref name="worker"/> when given; a cancelled
    /// backup sets <paramref name="e"/>.Cancel, deletes the partial file and returns true.
    /// Returns false when the backup failed (logged).
    /// </summary>
    public static bool Backup(string fileName, string constraintsViolations, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
    {
        try
        {
            var connectionString = ServiceLocator.ObjectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection.ConnectionString;
            var databaseVersion = new Selratia.BusinessLayer.DatabaseVersion();
            var versionInfo = databaseVersion.VersionInfo;
            var tables = Helper.BackupTableOrder(databaseVersion.SchemaVersion);

            bool cancelled = false;
            using (var fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            using (var zipOut = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(fileStream))
            {
                WriteTextEntry(zipOut, "Version", GetBackupInfoText(connectionString, databaseVersion, versionInfo));
                if (!string.IsNullOrEmpty(constraintsViolations))
                {
                    WriteTextEntry(zipOut, "ConstraintsViolations", constraintsViolations);
                }

                using (var connection = new Microsoft.Data.SqlClient.SqlConnection(connectionString))
                {
                    connection.Open();
                    for (int i = 0; i < tables.Length; i++)
                    {
                        if (worker != null && worker.CancellationPending)
                        {
                            cancelled = true;
                            break;
                        }

                        var tableName = tables[i];
                        if (!TableExists(tableName, connectionString))
                        {
                            Log.Debug("Backup: table " + tableName + " does not exist, skipped.");
                            continue;
                        }

                        if (worker != null && worker.WorkerReportsProgress)
                        {
                            worker.ReportProgress(i * 100 / tables.Length, tableName);
                        }

                        var dataSet = new System.Data.DataSet();
                        using (var command = new Microsoft.Data.SqlClient.SqlCommand(
                                   "DECLARE @sql nvarchar(max) = N'SELECT * FROM dbo.' + QUOTENAME(@tableName); EXEC sp_executesql @sql;", connection))
                        {
                            command.Parameters.AddWithValue("@tableName", tableName);
                            command.CommandTimeout = 0;
                            using var adapter = new Microsoft.Data.SqlClient.SqlDataAdapter(command);
                            adapter.Fill(dataSet, tableName);
                        }

                        zipOut.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(tableName + "$" + i));
                        using (var xmlWriter = System.Xml.XmlWriter.Create(zipOut, new System.Xml.XmlWriterSettings { CloseOutput = false }))
                        {
                            dataSet.WriteXml(xmlWriter, System.Data.XmlWriteMode.WriteSchema);
                        }
                        zipOut.CloseEntry();
                        Log.Debug("Backup: " + tableName + " (" + dataSet.Tables[0].Rows.Count + " rows)");
                    }
                }

                zipOut.Finish();
            }

            if (cancelled)
            {
                System.IO.File.Delete(fileName);
                if (e != null)
                {
                    e.Cancel = true;
                }
                return true;
            }

            if (worker != null && worker.WorkerReportsProgress)
            {
                worker.ReportProgress(100);
            }
            return true;
        }
        catch (Exception exception)
        {
            Log.Error("Backup to '" + fileName + "' failed.", exception);
            return false;
        }
    }

    // The lines BackupInfo reads, in its order.
    private static string GetBackupInfoText(string connectionString, Selratia.BusinessLayer.DatabaseVersion databaseVersion, DboSchemaVersionInfo versionInfo)
    {
        var builder = new Microsoft.Data.SqlClient.SqlConnectionStringBuilder(connectionString);
        builder.Remove("Password");
        var principal = ServiceLocator.ObjectFactory.Create<Selratia.Domain.Interfaces.Biz.AppState.IUserState>()?.Principal;
        var versionHelper = ServiceLocator.ObjectFactory.Create<Selratia.Domain.Interfaces.Services.IVersionHelper>();
        var lines = new List<string>
        {
            "3",
            DateTime.UtcNow.ToString(System.Globalization.CultureInfo.InvariantCulture),
            databaseVersion.SchemaVersion.ToString(System.Globalization.CultureInfo.InvariantCulture),
            builder.ConnectionString,
            principal?.Identity?.Name ?? string.Empty,
            Environment.UserName,
            Environment.MachineName,
            versionHelper?.SemVer?.ToString() ?? string.Empty,
            databaseVersion.ProceduresVersion.ToString(System.Globalization.CultureInfo.InvariantCulture),
        };
        // The DBO version line is read in preference to the two legacy numbers, so it is written
        // only for a database past the legacy schema.
        if (versionInfo != null && !versionInfo.IsLegacy && versionInfo.ColibriDboVersion != null)
        {
            lines.Add(versionInfo.ColibriDboVersion.VersionNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        return string.Join("\n", lines);
    }

    private static void WriteTextEntry(ICSharpCode.SharpZipLib.Zip.ZipOutputStream zipOut, string name, string text)
    {
        zipOut.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(name));
        var bytes = System.Text.Encoding.ASCII.GetBytes(text);
        zipOut.Write(bytes, 0, bytes.Length);
        zipOut.CloseEntry();
    }

    /// <summary>
    /// The "Fix spectrum conditions" maintenance of the database administration (used by the classic client),
    /// handed to the database's stored procedure by the naming of its sibling fix
    /// (usp_Colibri_FixUserGroup_Folder), as ExecuteStoredProcedure runs it.
    /// </summary>
    public static void FixSpectrumConditions()
    {
        ExecuteStoredProcedure("usp_Colibri_FixSpectrumConditions");
    }

    /// <summary>
    /// Prepares the connected database to become a merge replication subscriber (used by the classic client
    /// before CreateSubscription). What the legacy client did here is not known in this version
    /// (no script or helper of that meaning exists), so it refuses rather than guess.
    /// </summary>
    public static void PrepareReplication()
    {
        throw new NotSupportedException("Preparing a database for merge replication is not available in this version.");
    }

    /// <summary>
    /// Adds the pull subscription of the connected database to the merge publication
    /// <paramref name="publication"/> of <paramref name="publisher"/> (used by the classic client): the
    /// subscription the replication agent (WindowsColibriDatabase.Synchronize: pull subscription,
    /// publisher database named as the publication) then synchronizes.
    /// </summary>
    public static void CreateSubscription(string publisher, string publication)
    {
        DataLayerBase.CreateDataHelper().ExecuteNonQuery(
            Query.Create("sp_addmergepullsubscription")
                .AddParameter("@publication", publication)
                .AddParameter("@publisher", publisher)
                .AddParameter("@publisher_db", publication));
    }
}
