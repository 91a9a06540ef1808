/*
 * Declares low-level SQL Server maintenance: creating databases, running command scripts and
 * initial data, writing backup data, restoring and upgrading bacpac files, killing sessions,
 * shrinking databases and rebuilding indexes. Several operations come in pairs that differ only in
 * one of three ways: an explicit SqlTransaction, a connection object versus a connection string or
 * wrapper, or a stream versus a file path. Restore post-processing exists in two forms, one with
 * progress and cancellation and one driven by a BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Tuples;
using Microsoft.Data.SqlClient;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IColibriDatabaseHelper
{
    /// <summary>
    /// The table list is selected by database version, so the backup table order can differ between
    /// versions.
    /// </summary>
    string[] BackupTableOrder(int databaseVersion);
    /// <summary>
    /// The outcome comes back as an Exception object, which callers need to inspect. The overloads
    /// differ in whether they take a read-only connection or a ColibriDatabaseConnection and in the
    /// version, industry and initial-data flags.
    /// </summary>
    Exception CreateNewDatabase(IReadonlyColibriDbConnection dbConnection, bool withInitialData, bool withVersionStatus, bool withIndustry, DboSchemaVersionInfo dboSchemaVersionInfo);
    Exception CreateNewDatabase(ColibriDatabaseConnection lb, bool withInitialData, bool withVersionStatus, bool withIndustry, DboSchemaVersionInfo dboSchemaVersionInfo);
    void FillInitData(SqlConnection con, IEnumerable<string> arrComm, int? timeOutFactor);
    /// <summary>
    /// This overload lets the initial data commands run inside a SqlTransaction owned by the
    /// caller. timeOutFactor is nullable.
    /// </summary>
    void FillInitData(SqlConnection con, IEnumerable<string> arrComm, SqlTransaction trans, int? timeOutFactor);
    Exception CreateNewDatabase(IReadonlyColibriDbConnection dbConnection, bool withInitialData, DboSchemaVersionInfo dboSchemaVersionInfo);
    void RestorePostprocessing(IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo fromDbVersion, IProgress<ProgressInformation> progress, CancellationToken ct = default(CancellationToken));
    Task<Tuple<bool, string>> BacPacRestorePermissionCheckAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default(CancellationToken));
    Task<Tuple<bool, string>> BacPacRestoreAsync(IReadonlyColibriDbConnection dbConnection, Stream stream, IProgress<ProgressInformation> progress, CancellationToken ct = default(CancellationToken));
    Task<Tuple<bool, string>> BacPacRestoreAsync(IReadonlyColibriDbConnection dbConnection, string filePath, IProgress<ProgressInformation> progress, CancellationToken ct = default(CancellationToken));
    Task<Tuple<bool, string>> BacPacUpgradeAsync(IReadonlyColibriDbConnection dbConnection, DboSchemaVersionInfo fromDbVersion, IProgress<ProgressInformation> progress, CancellationToken ct = default(CancellationToken));
    void RestorePostprocessing(BackgroundWorker bgWorker, IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo fromDbVersion);
    /// <summary>
    /// One overload takes a SqlConnection and a database name, the other a connection wrapper
    /// alone.
    /// </summary>
    void KillSqlProcesses(SqlConnection con, string databaseName);
    void KillSqlProcesses(IReadonlyColibriDbConnection dbConnection);
    void WriteBackupData(System.Data.DataSet tableDsToRestore, string connectionString, bool tryBulkCopy);
    /// <summary>
    /// tableName defaults to null. The bool result reports the outcome.
    /// </summary>
    bool ShrinkDb(string connectionString, string tableName = null);
    void RebuildIndexOfTable(string connectionString, string tableName);
    /// <summary>
    /// Commands are read from a stream. The transaction overload runs them within the caller's
    /// SqlTransaction, and timeOutFactor defaults to null.
    /// </summary>
    void RunCommands(SqlConnection con, Stream stream, int? timeOutFactor = default(int?));
    void RunCommands(SqlConnection con, Stream stream, SqlTransaction transaction, int? timeOutFactor = default(int?));
    /// <summary>
    /// Each of these three bacpac helpers takes a connection and returns a bool.
    /// </summary>
    bool DeleteDatabaseBacpac(IReadonlyColibriDbConnection connection);
    bool CreateDatabaseBacpac(IReadonlyColibriDbConnection connection);
    bool DatabaseExistsBacpac(IReadonlyColibriDbConnection connection);
}
