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
    public enum LOGIN_RESULT // used by 159_Selratia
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
    public static LOGIN_RESULT LoginAndGetUserGroupIDs(out IDictionary<Guid, string> userGroupIds, string userName, string password, bool silentLogin) // used by 159_Selratia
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

    private static readonly ILog Log = LogManager.GetLogger(typeof(ColibriDatabase)); // used by 159_Selratia

    // used by 159_Selratia: the database maintenance calls below hand the work to the persistence's
    // IColibriDatabaseHelper (SQL Server); the bacpac calls return (success, message).
    private static IColibriDatabaseHelper Helper => ServiceLocator.ObjectFactory.Create<IColibriDatabaseHelper>(); // used by 159_Selratia

    /// <summary>
    /// Writes one backed-up table (the first table of <paramref name="tableDsToRestore"/>) into the
    /// database, trying a bulk copy first.
    /// </summary>
    public static void WriteBackupData(System.Data.DataSet tableDsToRestore, string connectionString) // used by 159_Selratia
    {
        Helper.WriteBackupData(tableDsToRestore, connectionString, true);
    }

    public static void RebuildIndexOfTable(string connectionString, string tableName) // used by 159_Selratia
    {
        Helper.RebuildIndexOfTable(connectionString, tableName);
    }

    public static bool ShrinkDb(string connectionString, string tableName = null) // used by 159_Selratia
    {
        return Helper.ShrinkDb(connectionString, tableName);
    }

    /// <summary>
    /// Brings restored data up to the program's schema (from <paramref name="fromDbVersion"/>; null for
    /// a backup without version), reporting on <paramref name="bgWorker"/>.
    /// </summary>
    public static void RestorePostprocessing(System.ComponentModel.BackgroundWorker bgWorker, IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo fromDbVersion) // used by 159_Selratia
    {
        Helper.RestorePostprocessing(bgWorker, colibriDbConnection, fromDbVersion);
    }

    /// <summary>
    /// The restore postprocessing after a bacpac restore, reporting through <paramref name="progress"/>.
    /// </summary>
    public static void RestorePostprocessingCleanupBacPac(IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo fromDbVersion, IProgress<ProgressInformation> progress, CancellationToken ct = default) // used by 159_Selratia
    {
        Helper.RestorePostprocessing(colibriDbConnection, fromDbVersion, progress, ct);
    }

    public static Task<Tuple<bool, string>> BacPacRestorePermissionCheckAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default) // used by 159_Selratia
    {
        return Helper.BacPacRestorePermissionCheckAsync(dbConnection, ct);
    }

    public static Task<Tuple<bool, string>> BacPacRestoreAsync(IReadonlyColibriDbConnection dbConnection, System.IO.Stream stream, IProgress<ProgressInformation> progress, CancellationToken ct = default) // used by 159_Selratia
    {
        return Helper.BacPacRestoreAsync(dbConnection, stream, progress, ct);
    }

    public static Task<Tuple<bool, string>> BacPacRestoreAsync(IReadonlyColibriDbConnection dbConnection, string filePath, IProgress<ProgressInformation> progress, CancellationToken ct = default) // used by 159_Selratia
    {
        return Helper.BacPacRestoreAsync(dbConnection, filePath, progress, ct);
    }

    public static Task<Tuple<bool, string>> BacPacUpgradeAsync(IReadonlyColibriDbConnection dbConnection, DboSchemaVersionInfo fromDbVersion, IProgress<ProgressInformation> progress, CancellationToken ct = default) // used by 159_Selratia
    {
        return Helper.BacPacUpgradeAsync(dbConnection, fromDbVersion, progress, ct);
    }

    /// <summary>
    /// Fills <paramref name="tableName"/> of <paramref name="dataSet"/> with the rows of a stored
    /// procedure or of a given query text, over the caller's open connection.
    /// </summary>
    public static void FillDataSet(Microsoft.Data.SqlClient.SqlConnection connection, System.Data.DataSet dataSet, string tableName, string commandText, System.Data.CommandType commandType) // used by 159_Selratia
    {
        using var command = new Microsoft.Data.SqlClient.SqlCommand(commandText, connection) { CommandType = commandType };
        using var adapter = new Microsoft.Data.SqlClient.SqlDataAdapter(command);
        adapter.Fill(dataSet, tableName);
    }

    /// <summary>
    /// Whether the database of <paramref name="connectionString"/> holds a user table of that name
    /// (a restore skips backed-up tables the schema no longer has).
    /// </summary>
    public static bool TableExists(string tableName, string connectionString) // used by 159_Selratia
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
    public static void ClearDatabase(IReadonlyColibriDbConnection dbConnection) // used by 159_Selratia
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
    public static void WriteDatabase(bool legacyBackup, DboSchemaVersionInfo dboSchemaVersionInfo, IReadonlyColibriDbConnection dbConnection, bool restoreInProgress = false) // used by 159_Selratia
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
    public static string OverWriteDatabase(IReadonlyColibriDbConnection dbConnection, DboSchemaVersionInfo dboSchemaVersionInfo, bool createEmptyDatabase) // used by 159_Selratia
    {
        Helper.KillSqlProcesses(dbConnection);
        return Helper.CreateNewDatabase(dbConnection, createEmptyDatabase, dboSchemaVersionInfo)?.Message;
    }

    /// <summary>
    /// Runs the database optimisation (indexes, statistics of all concerns) and waits for it.
    /// </summary>
    public static void OptimizeDatabase(IReadonlyColibriDbConnection dbConnection) // used by 159_Selratia
    {
        var runner = ServiceLocator.ObjectFactory.Create<IBacPacOptimizationRunner>();
        Task.Run(() => runner.OptimizeAsync(dbConnection, null)).GetAwaiter().GetResult();
    }
}
