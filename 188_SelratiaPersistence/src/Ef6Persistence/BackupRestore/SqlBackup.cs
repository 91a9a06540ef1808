/*
 * Runs raw T-SQL against SQL Server to clone a database from a copy-only full backup, to measure
 * database sizes, to estimate the remaining backup and restore time, to drop a clone, and to check
 * for or delete the shared .bak file. The backup file is always located through msdb history as
 * the newest copy-only full backup of the named database. File copy and delete go through
 * xp_cmdshell, which is switched on only for the duration of the work. Errors are logged; some
 * methods then rethrow, others return a default or nothing.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Microsoft.Data.SqlClient;

namespace Selratia.Persistence.Ef6Persistence.BackupRestore
{
    public class SqlBackup : ISqlBackup
    {
        /// <summary>
        /// Only CreateTempDatabaseOnServer takes this lock, and because the field is per instance,
        /// it serializes clone creation within one SqlBackup object only.
        /// </summary>
        private volatile object simpleCommandLock = new object();
        private readonly IColibriLoggerSingleton log;

        public SqlBackup(IColibriLoggerSingleton log)
        {
            this.log = log;
        }

        /// <summary>
        /// Reads value_in_use, the setting currently in effect. An unknown option name returns no
        /// row, and the int cast then throws.
        /// </summary>
        private static int GetConfigValue(SqlConnection con, string name)
        {
            using (var cmd = new SqlCommand("SELECT CAST(value_in_use AS int) FROM sys.configurations WHERE name = @name", con))
            {
                cmd.Parameters.AddWithValue("@name", name);
                return (int)cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Uses its own connection opened from the connection string. Advanced options are shown
        /// first because xp_cmdshell can only be changed while they are on, then the old
        /// xp_cmdshell value is set, and advanced options are set last so they are not hidden
        /// before xp_cmdshell is changed.
        /// </summary>
        private static void RestoreCmdShellConfig(string connectionString, int advanced, int cmdShell)
        {
            using (var con = new SqlConnection(connectionString))
            using (var cmd = new SqlCommand(@"EXEC sp_configure 'show advanced options', 1
RECONFIGURE
EXEC sp_configure 'xp_cmdshell', @cmdShell
RECONFIGURE
EXEC sp_configure 'show advanced options', @advanced
RECONFIGURE", con))
            {
                con.Open();
                cmd.Parameters.AddWithValue("@cmdShell", cmdShell);
                cmd.Parameters.AddWithValue("@advanced", advanced);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Clones dbName into dbCopyName. The newest copy-only full backup is reused unless it
        /// finished more than maxKeepCbakDays days ago or its file is gone, in which case it is
        /// deleted and rewritten as dbName.bak in the server's default backup folder. For example,
        /// with maxKeepCbakDays 3 a backup from four days ago is replaced, but one from two days
        /// ago is reused. The file is then copied, restored, and the copy deleted.
        /// </summary>
        public void CreateTempDatabaseOnServer(string dbName, string dbCopyName, string connectionString, int maxKeepCbakDays)
        {
            lock (simpleCommandLock)
            {
                try
                {
                    using (var con = new SqlConnection(connectionString))
                    {
                        con.Open();

                        // Captured before the batch runs, so the finally block can put back
                        // exactly what was set before, whatever the batch leaves behind.
                        var prevAdvanced = GetConfigValue(con, "show advanced options");
                        var prevCmdShell = GetConfigValue(con, "xp_cmdshell");
                        // xp_cmdshell is switched on for the file copy and delete, then switched
                        // off at the end of the batch; the earlier settings are restored afterwards.
                        try
                        {
                        // The copy path keeps the backup's folder and swaps the file name, for
                        // example D:\Bak\Shop.bak with dbCopyName ShopCopy gives
                        // D:\Bak\ShopCopy.bak. MOVE expects the source's logical files to be named
                        // exactly dbName and dbName_log. The data and log folders come from
                        // sys.database_files of master, which is current after USE MASTER. REPLACE
                        // overwrites an existing database named dbCopyName.
                        using (var sqlCmd = new SqlCommand(
                            $@"USE MASTER;

---set rights for xp_cmdshell---
EXEC sp_configure 'show advanced options', 1
RECONFIGURE
EXEC sp_configure 'xp_cmdshell', 1
RECONFIGURE

DECLARE @backupFileName varchar(100) = @dbName + '.bak' 
DECLARE @backupCpyFileName varchar(100) = @dbCopyName + '.bak'
DECLARE @origDbName varchar(100) = @dbName
DECLARE @tempDbName varchar(100) = @dbCopyName 
DECLARE @origlogFile varchar(100) = @origDbName + '_log';

-- get backup path
DECLARE @backupPath varchar(1000), @backupPathCpy varchar(1000);

SELECT TOP 1 @backupPath = physical_device_name FROM msdb.dbo.backupset a 
    JOIN msdb.dbo.backupmediafamily c ON a.media_set_id = c.media_set_id 
    WHERE database_name = @origDbName AND a.type = 'D' AND a.is_copy_only = 1 ORDER BY backup_start_date desc

-- check if we need to do a backup
DECLARE @lastBackupDate datetime
  
USE MASTER
SELECT TOP 1 @lastBackupDate = backup_finish_date FROM msdb.dbo.backupset WHERE type = 'D' AND is_copy_only = 1 AND database_name = @origDbName ORDER BY backup_finish_date desc

DECLARE @backupExist as int
EXEC master.dbo.xp_fileexist @backupPath, @backupExist OUTPUT

IF DATEADD(dd,{maxKeepCbakDays},@lastBackupDate) < GETDATE() OR @backupExist = 0 --create/overwrite if too old or not exists
BEGIN
	IF @backupExist = 1
	BEGIN
		-- first delete old backup
		DECLARE @cmdDeleteOldBackup varchar(1000)
		SET @cmdDeleteOldBackup = 'del ""' + @backupPath + '""'

        EXEC master.dbo.xp_cmdshell @cmdDeleteOldBackup
    END
    -- create bak on relative path
    BACKUP DATABASE @origDbName

    TO DISK = @backupFileName -- some writeable folder and fileName e.g. 'C:\temp\SampleTest.bak' or only the FN 'SampleTest.bak'
   WITH INIT, COPY_ONLY -- INIT: COL-4932 INIT = existing backup overwritten; COPY_ONLY = A copy-only backup is created independently of your regularly scheduled, conventional backups.

    SELECT TOP 1 @backupPath = physical_device_name FROM msdb.dbo.backupset a 
        JOIN msdb.dbo.backupmediafamily c ON a.media_set_id = c.media_set_id 
        WHERE database_name = @origDbName AND a.type = 'D' AND a.is_copy_only = 1 ORDER BY backup_start_date desc
END

--copy backup file
SET @backupPathCpy = REVERSE(SUBSTRING(REVERSE(@backupPath), CHARINDEX('\',REVERSE(@backupPath)),len(@backupPath))) + @backupCpyFileName

DECLARE @cmdstring varchar(1000) = 'copy ""' + @backupPath + '"" ""' + @backupPathCpy + '""'
EXEC master.dbo.xp_cmdshell @cmdstring

-- restore into cpy database
DECLARE @mdfStandardPath varchar(MAX)
DECLARE @ldfStandardPath varchar(MAX)

SELECT TOP 1 @mdfStandardPath = REVERSE(SUBSTRING(REVERSE(physical_name), CHARINDEX('\',REVERSE(physical_name)),len(physical_name))) FROM sys.database_files WHERE type = 0
SELECT TOP 1 @ldfStandardPath = REVERSE(SUBSTRING(REVERSE(physical_name), CHARINDEX('\',REVERSE(physical_name)),len(physical_name))) FROM sys.database_files WHERE type = 1
DECLARE @mdfPath varchar(MAX) = @mdfStandardPath + @tempDbName + '.mdf'
DECLARE @ldfPath varchar(MAX) = @ldfStandardPath + @tempDbName + '_log.ldf'

RESTORE DATABASE @tempDbName FROM DISK = @backupPathCpy WITH
MOVE @origDbName TO @mdfPath,
MOVE @origlogFile TO @ldfPath,
REPLACE, RECOVERY

--delete temp backup file
SET @cmdstring = 'del ""' + @backupPathCpy + '""'
EXEC master.dbo.xp_cmdshell @cmdstring

-- - set rights for xp_cmdshell-- -
EXEC sp_configure 'xp_cmdshell', 0  
RECONFIGURE  
EXEC sp_configure 'show advanced options', 0  
RECONFIGURE
  ", con))
                        {
                            // Null names are sent as empty strings, so the batch finds no backup
                            // history for them instead of failing on a missing parameter.
                            sqlCmd.Parameters.AddWithValue("@dbName", dbName ?? string.Empty);
                            sqlCmd.Parameters.AddWithValue("@dbCopyName", dbCopyName ?? string.Empty);
                            // The timeout is 1200 seconds, that is 20 minutes, and covers the
                            // backup, the file copy and the restore in this one command.
                            sqlCmd.CommandTimeout = 1200;
                            sqlCmd.ExecuteNonQuery();
                        };
                        }
                        finally
                        {
                            // This runs whether or not the batch succeeded, so a batch that
                            // stopped midway does not leave xp_cmdshell switched on.
                            RestoreCmdShellConfig(connectionString, prevAdvanced, prevCmdShell);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and then rethrown with its original stack, so callers
                    // still see the failure.
                    log.Error("CreateTempDatabaseOnServer", ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same query as GetDbSizeMb. Only the scalar read is awaited; the connection is opened
        /// synchronously.
        /// </summary>
        public async Task<decimal> GetDbSizeMbAsync(string dbName, string connectionString, bool excludeTransactionLog)
        {
            try
            {
                decimal result;
                using (var sqlConnection = new SqlConnection(connectionString))
                {
                    sqlConnection.Open();
                    sqlConnection.ChangeDatabase("master");
                    string cmds = GetDbSizeMbCommand(dbName, excludeTransactionLog);
                    using (var cmd = new SqlCommand(cmds, sqlConnection))
                    {
                        cmd.Parameters.AddWithValue("@dbName", dbName ?? string.Empty);
                        var obj = await cmd.ExecuteScalarAsync().ConfigureAwait(false);
                        // DB_ID returns NULL for an unknown name, and SUM over no rows is NULL, so
                        // a missing database reads as 0. Because errors also return 0, a zero
                        // result does not tell the two cases apart.
                        result = obj == DBNull.Value ? 0m : (decimal)obj;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                log.Error("GetDbSizeMbAsync", ex);
                return 0m;
            }
        }

        public decimal GetDbSizeMb(string dbName, string connectionString, bool excludeTransactionLog)
        {
            try
            {
                decimal result;
                using (var sqlConnection = new SqlConnection(connectionString))
                {
                    sqlConnection.Open();
                    sqlConnection.ChangeDatabase("master");
                    var cmds = GetDbSizeMbCommand(dbName, excludeTransactionLog);
                    using (var cmd = new SqlCommand(cmds, sqlConnection))
                    {
                        cmd.Parameters.AddWithValue("@dbName", dbName ?? string.Empty);
                        var obj = cmd.ExecuteScalar();
                        result = obj == DBNull.Value ? 0m : (decimal)obj;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                log.Error("GetDbSizeMb", ex);
                return 0m;
            }
        }

        private string GetDbSizeMbCommand(string dbName, bool excludeTransactionLog)
        {
            // size counts 8 KB pages, and multiplying by the decimal literal 8. avoids integer
            // division. For example, 12800 pages times 8 divided by 1024 gives 100.00 MB.
            // DECIMAL(8,2) holds at most 999999.99, so a larger total throws and the callers
            // return 0.
            var cmds = "SELECT total_size_mb = CAST(SUM(size) * 8. / 1024 AS DECIMAL(8,2)) FROM sys.master_files WHERE database_id = DB_ID(@dbName)";
            if (excludeTransactionLog)
            {
                // In LIKE the underscore matches any single character, so this excludes every file
                // name ending in one character followed by "log", not only names ending in "_log".
                cmds += " AND name NOT LIKE '%_log'";
            }
            return cmds;
        }

        /// <summary>
        /// The two result sets are read in order. A running backup of dbName reduces the estimate
        /// by its elapsed seconds; a running restore into cloneDbName replaces the estimate with
        /// SQL Server's remaining seconds; the result never goes below 0. For example, an estimate
        /// of 600 with 150 seconds of backup elapsed becomes 450, and a restore reporting 90
        /// seconds left sets it to 90.
        /// </summary>
        public void UpdateEstimationBySqlBackupElapsedSeconds(string dbName, string cloneDbName, string connectionString, ref long estimatedBackupAndRestoreTime)
        {
            try
            {
                using (var con = new SqlConnection(connectionString))
                {
                    var backup_elapsed_seconds = 0;
                    var restore_completion_seconds = 0;

                    con.Open();
                    con.ChangeDatabase("master");//ensure rights to get backup_progress
                    using (var sqlCmd = new SqlCommand(@"SELECT total_elapsed_time /1000 as backup_elapsed_seconds
                    FROM sys.dm_exec_requests where command = 'BACKUP DATABASE' AND database_id = DB_ID(@dbName)
                    SELECT estimated_completion_time /1000 as restore_completion_seconds
                    FROM sys.dm_exec_requests where command = 'RESTORE DATABASE' AND database_id = DB_ID(@cloneDbName)", con))
                    {
                        sqlCmd.Parameters.AddWithValue("@dbName", dbName ?? string.Empty);
                        sqlCmd.Parameters.AddWithValue("@cloneDbName", cloneDbName ?? string.Empty);
                        var dr = sqlCmd.ExecuteReader();
                        if (dr.HasRows && dr.Read())
                        {
                            backup_elapsed_seconds = (int?)dr["backup_elapsed_seconds"] ?? 0;
                        }
                        if (dr.NextResult() && dr.HasRows && dr.Read())
                        {
                            // estimated_completion_time is a bigint in milliseconds, so it is
                            // converted rather than cast after the division by 1000.
                            restore_completion_seconds = Convert.ToInt32(dr["restore_completion_seconds"]);
                        };
                    }

                    if (backup_elapsed_seconds > 0)
                    {
                        estimatedBackupAndRestoreTime = estimatedBackupAndRestoreTime - backup_elapsed_seconds;
                    }
                    if (restore_completion_seconds > 0)
                    {
                        estimatedBackupAndRestoreTime = restore_completion_seconds;
                    }

                    if (estimatedBackupAndRestoreTime < 0)
                        estimatedBackupAndRestoreTime = 0;

                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; the estimate keeps whatever value it held when
                // the failure happened.
                log.Error("GetSqlBackupRestSecondsAsync", ex);
            }
        }

        /// <summary>
        /// The caller owns the open connection, which is left switched to master. No errors are
        /// caught here. The name is bracket-quoted with any ] doubled, so a]b becomes [a]]b].
        /// SINGLE_USER WITH ROLLBACK IMMEDIATE disconnects other sessions so the DROP is not
        /// blocked by them.
        /// </summary>
        public async Task DropDbAsync(SqlConnection con, string cloneDbName)
        {

            con.ChangeDatabase("master");//ensure rights to restore backup

            var quotedCloneDbName = "[" + cloneDbName?.Replace("]", "]]") + "]";
            string cmds = $@"ALTER DATABASE {quotedCloneDbName} SET SINGLE_USER WITH ROLLBACK IMMEDIATE;" +
                 $"DROP DATABASE {quotedCloneDbName};";

            using (var sqlCmd = new SqlCommand(cmds, con))
            {
                await sqlCmd.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// True only when the newest copy-only full backup is within maxKeepCbakDays and its file still
        /// exists; returns false on any error.
        /// </summary>
        public bool CheckSharedBackupFileExists(SqlConnection con, string dbName, int maxKeepCbakDays)
        {
            try
            {
                int result;
                // Runs on the caller's connection, and the batch's USE MASTER leaves that
                // connection in master afterwards.
                using (var sqlCmd = new SqlCommand(
                   $@"
USE MASTER
DECLARE @backupExist as int
DECLARE @lastBackupDate datetime

-- check if we need to do a backup  
USE MASTER
SELECT TOP 1 @lastBackupDate = backup_finish_date FROM msdb.dbo.backupset WHERE type = 'D' AND is_copy_only = 1 AND database_name = @dbName ORDER BY backup_finish_date desc

IF DATEADD(dd,{maxKeepCbakDays},@lastBackupDate) < GETDATE()
BEGIN
    --backup is too old and will be deleted in next backup process
    SET @backupExist = 0
END
ELSE
BEGIN
    -- get backup path
    DECLARE @backupPath varchar(1000)

    SELECT TOP 1 @backupPath = physical_device_name FROM msdb.dbo.backupset a 
        JOIN msdb.dbo.backupmediafamily c ON a.media_set_id = c.media_set_id 
        WHERE database_name = @dbName AND a.type = 'D' AND a.is_copy_only = 1 ORDER BY backup_start_date desc

    -- check if file exists
    EXEC master.dbo.xp_fileexist @backupPath, @backupExist OUTPUT
END
SELECT @backupExist
", con))
                {
                    sqlCmd.Parameters.AddWithValue("@dbName", dbName ?? string.Empty);
                    // If @backupExist stays NULL, the scalar is DBNull, the "as int?" gives null,
                    // and the result is treated as 0, that is false.
                    result = sqlCmd.ExecuteScalar() as int? ?? 0;
                }

                return result == 1;
            }
            catch (Exception ex)
            {
                log.Error("CheckSharedBackupFileExistsAsync", ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes the file of the most recent copy-only full backup of sharedDbName if it exists; errors are
        /// logged, not thrown.
        /// </summary>
        public void DeleteBakFile(string connectionString, string sharedDbName)
        {
            try
            {
                // The msdb history row is kept after the file is deleted, so
                // CreateTempDatabaseOnServer later finds the path, sees that the file is missing,
                // and takes a fresh backup. The batch itself saves and restores the previous
                // xp_cmdshell settings, and it only touches them when the file exists.
                using (var sqlConnection = new SqlConnection(connectionString))
                {
                    sqlConnection.Open();
                    using (var sqlCmd = new SqlCommand(
                        @"USE MASTER;
DECLARE @backupFileName varchar(100) = @sharedDbName + '.bak'
DECLARE @origDbName varchar(100) = @sharedDbName
DECLARE @origlogFile varchar(100) = @origDbName + '_log';

-- get backup path
declare @backupPath varchar(1000)

SELECT TOP 1 @backupPath = physical_device_name FROM msdb.dbo.backupset a 
    JOIN msdb.dbo.backupmediafamily c ON a.media_set_id = c.media_set_id 
    WHERE database_name = @origDbName AND a.type = 'D' AND a.is_copy_only = 1 ORDER BY backup_start_date desc

-- check if backup exists 
DECLARE @backupExist as int
EXEC master.dbo.xp_fileexist @backupPath, @backupExist OUTPUT

IF @backupExist = 1
BEGIN
    ---set rights for xp_cmdshell---
    DECLARE @prevAdvanced int = (SELECT CAST(value_in_use AS int) FROM sys.configurations WHERE name = 'show advanced options')
    DECLARE @prevCmdShell int = (SELECT CAST(value_in_use AS int) FROM sys.configurations WHERE name = 'xp_cmdshell')
    EXEC sp_configure 'show advanced options', 1
    RECONFIGURE
    EXEC sp_configure 'xp_cmdshell', 1
    RECONFIGURE

    -- delete backup
	DECLARE @cmdDeleteOldBackup varchar(1000) = 'del ""' + @backupPath + '""'
    EXEC master.dbo.xp_cmdshell @cmdDeleteOldBackup

    --- restore the earlier xp_cmdshell settings---
    EXEC sp_configure 'xp_cmdshell', @prevCmdShell
    RECONFIGURE  
    EXEC sp_configure 'show advanced options', @prevAdvanced
    RECONFIGURE
END

  ", sqlConnection))
                    {
                        sqlCmd.Parameters.AddWithValue("@sharedDbName", sharedDbName ?? string.Empty);
                        sqlCmd.ExecuteNonQuery();
                    };
                }
            }
            catch (Exception ex)
            {
                log.Error("DeleteBakFile", ex);
            }
        }
    }
}
