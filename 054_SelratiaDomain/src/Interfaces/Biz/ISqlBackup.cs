/*
 * SQL Server backup and copy operations through Microsoft.Data.SqlClient: dropping a clone,
 * database size with async and blocking forms, a shared backup file check bounded by a day count,
 * and temp database creation. UpdateEstimationBySqlBackupElapsedSeconds takes its estimate by ref,
 * so it writes straight into the caller's variable.
 */
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;

namespace Selratia.Domain.Interfaces.Biz;

public interface ISqlBackup
{
    Task DropDbAsync(SqlConnection con, string cloneDbName);
    void DeleteBakFile(string connectionString, string sharedDbName);
    bool CheckSharedBackupFileExists(SqlConnection con, string dbName, int maxKeepCbakDays);
    Task<decimal> GetDbSizeMbAsync(string dbName, string connectionString, bool excludeTransactionLog);
    decimal GetDbSizeMb(string dbName, string connectionString, bool excludeTransactionLog);
    void CreateTempDatabaseOnServer(string dbName, string dbCopyName, string connectionString, int maxKeepCbakDays);
    void UpdateEstimationBySqlBackupElapsedSeconds(string dbName, string cloneDbName, string connectionString, ref long estimatedBackupAndRestoreTime);
}
