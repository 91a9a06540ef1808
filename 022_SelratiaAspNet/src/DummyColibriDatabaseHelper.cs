/*
 * Satisfies IColibriDatabaseHelper so the type can be supplied where the interface is required,
 * but every member throws NotImplementedException without touching its arguments. No database is
 * created, restored, shrunk or queried, and no SqlConnection, stream or transaction passed in is
 * opened, read or disposed, so callers keep ownership of them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;
using Microsoft.Data.SqlClient;
using System.Collections.Generic;
using System.IO;
using Selratia.Domain.FileEntities.Settings;

namespace Selratia.AspNet {
  public class DummyColibriDatabaseHelper : IColibriDatabaseHelper {

    public string[] BackupTableOrder(int databaseVersion) { throw new NotImplementedException(); }
    /// <summary>
    /// The interface reports failure through the returned Exception, but these overloads throw
    /// instead, so a caller that inspects the return value never receives one; the exception
    /// propagates to it.
    /// </summary>
    public Exception CreateNewDatabase(IReadonlyColibriDbConnection dbConnection, bool withInitialData, bool withVersionStatus, bool withIndustry, DboSchemaVersionInfo dboSchemaVersionInfo) { throw new NotImplementedException(); }
    public Exception CreateNewDatabase(ColibriDatabaseConnection lb, bool withInitialData, bool withVersionStatus, bool withIndustry, DboSchemaVersionInfo dboSchemaVersionInfo) { throw new NotImplementedException(); }
    public void FillInitData(SqlConnection con, IEnumerable<string> arrComm, int? timeOutFactor) { throw new NotImplementedException(); }
    public void FillInitData(SqlConnection con, IEnumerable<string> arrComm, SqlTransaction trans, int? timeOutFactor) { throw new NotImplementedException(); }
    public Exception CreateNewDatabase(IReadonlyColibriDbConnection dbConnection, bool withInitialData, DboSchemaVersionInfo dboSchemaVersionInfo) { throw new NotImplementedException(); }
    /// <summary>
    /// Neither the progress reporter nor the cancellation token is used, so no progress is reported
    /// and cancellation is not observed before the throw.
    /// </summary>
    public void RestorePostprocessing(IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo fromDbVersion, IProgress<ProgressInformation> progress, CancellationToken ct = default(CancellationToken)) {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Throws synchronously rather than returning a faulted task, so the exception surfaces at the
    /// call site, before any await.
    /// </summary>
    public Task<Tuple<bool, string>> BacPacRestorePermissionCheckAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default(CancellationToken)) {
      throw new NotImplementedException();
    }

    public void RestorePostprocessing(string connectionString, DboSchemaVersionInfo fromDbVersion, IProgress<ProgressInformation> progress, CancellationToken ct = default(CancellationToken)) { throw new NotImplementedException(); }
    /// <summary>
    /// As with the permission check, the throw happens on the call, not when the task is awaited,
    /// and the stream is left unread and undisposed.
    /// </summary>
    public Task<Tuple<bool, string>> BacPacRestoreAsync(IReadonlyColibriDbConnection dbConnection, Stream stream, IProgress<ProgressInformation> progress, CancellationToken ct = default(CancellationToken)) { throw new NotImplementedException(); }
    public Task<Tuple<bool, string>> BacPacRestoreAsync(IReadonlyColibriDbConnection dbConnection, string filePath, IProgress<ProgressInformation> progress, CancellationToken ct = default(CancellationToken)) {
      throw new NotImplementedException();
    }
    public Task<Tuple<bool, string>> BacPacUpgradeAsync(IReadonlyColibriDbConnection dbConnection, DboSchemaVersionInfo fromDbVersion, IProgress<ProgressInformation> progress, CancellationToken ct = default(CancellationToken)) { throw new NotImplementedException(); }
    public void RestorePostprocessing(BackgroundWorker bgWorker, IReadonlyColibriDbConnection colibriDbConnection, DboSchemaVersionInfo fromDbVersion) { throw new NotImplementedException(); }
    /// <summary>
    /// Neither overload ends any session; the connection stays in whatever state the caller left
    /// it.
    /// </summary>
    public void KillSqlProcesses(SqlConnection con, string databaseName) { throw new NotImplementedException(); }
    public void KillSqlProcesses(IReadonlyColibriDbConnection dbConnection) { throw new NotImplementedException(); }
    /// <summary>
    /// No rows from the DataSet are written, whether or not bulk copy is requested.
    /// </summary>
    public void WriteBackupData(DataSet tableDsToRestore, string connectionString, bool tryBulkCopy) {
      throw new NotImplementedException();
    }

    /// <summary>
    /// tableName defaults to null, but no default path is taken because the method throws at once.
    /// </summary>
    public bool ShrinkDb(string connectionString, string tableName = null) { throw new NotImplementedException(); }
    public void RebuildIndexOfTable(string connectionString, string tableName) {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Commands in the stream are not run, and in the transaction overload no transaction is
    /// committed or rolled back.
    /// </summary>
    public void RunCommands(SqlConnection con, Stream stream, int? timeOutFactor = null) {
      throw new NotImplementedException();
    }

    public void RunCommands(SqlConnection con, Stream stream, SqlTransaction transaction, int? timeOutFactor = null) {
      throw new NotImplementedException();
    }

    /// <summary>
    /// The three bacpac members throw rather than return false, so a caller cannot read a false
    /// result as an absent database.
    /// </summary>
    public bool DeleteDatabaseBacpac(IReadonlyColibriDbConnection connection) {
      throw new NotImplementedException();
    }

    public bool CreateDatabaseBacpac(IReadonlyColibriDbConnection connection) {
      throw new NotImplementedException();
    }

    public bool DatabaseExistsBacpac(IReadonlyColibriDbConnection connection) {
      throw new NotImplementedException();
    }
  }
}
