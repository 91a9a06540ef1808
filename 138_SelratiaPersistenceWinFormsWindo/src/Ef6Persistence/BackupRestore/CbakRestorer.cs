/*
 * Restores a .cbak backup into the database. Restore detects the format from the content: a stream
 * readable as BackupDS XML is version 1, a zip without a "Version" entry is version 2, and a zip
 * with one is version 3. Only version 3 is restored: the database goes single-user, and each zip
 * entry whose name contains "$" is read as DataSet XML. Such an entry is written through the
 * dataset writer unless a concern restore service claims it. The database then returns to
 * multi-user, and version-dependent SQL updates run. The dbInfo field is set during detection and
 * by GetBackupSchemaVersion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Persistence.SqlServer.BackupRestore;
using Selratia.Persistence.SqlServer.DropCreate;
using Microsoft.Data.SqlClient;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Persistence.WinForms.Windows.Ef6Persistence.BackupRestore
{
    public class CbakRestorer : ICbakRestorer
    {
        readonly IZipArchiveAdapter zipArchiver;
        readonly IColibriLoggerSingleton log;
        readonly IAsyncDataSetWriter datasetWriter;
        readonly IAllConcernsRestoreService allConcernsRestoreService;
        /// <summary>
        /// Holds the BackupInfo from the most recently read "Version" entry. Both
        /// GetBackupFileVersion and GetBackupSchemaVersion overwrite it, and each read comes right
        /// after an assignment.
        /// </summary>
        Common.BackupInfo? dbInfo;

        public CbakRestorer(IZipArchiveAdapter zipArchiver, IColibriLoggerSingleton log, IAsyncDataSetWriter datasetWriter, IAllConcernsRestoreService allConcernsRestoreService)
        {
            this.zipArchiver = zipArchiver;
            this.log = log;
            this.datasetWriter = datasetWriter;
            this.allConcernsRestoreService = allConcernsRestoreService;
        }

        public void Restore(Stream backupDataStream, int cbakSchemaVersion)
        {
            // Resolves the user database connection through the service locator and restores into
            // its read-only connection.
            var di = ObjectFactory.Create<IUserDbConnection>();
            Restore(backupDataStream, cbakSchemaVersion, di.ReadonlyColibriDbConnection);
        }

        /// <summary>
        /// cbakSchemaVersion comes from the caller and is separate from the detected format number;
        /// it only selects the legacy default steps below 2000. Format detection runs before the
        /// try, so a detection failure leaves the stream open.
        /// </summary>
        public void Restore(Stream backupDataStream, int cbakSchemaVersion, IReadonlyColibriDbConnection selratiaDbConnection)
        {
            (int, DboSchemaVersionInfo?) version = GetBackupFileVersion(backupDataStream);

            int schemaVersion = version.Item1;
            var dboSchemaVersionInfoFromBackup = version.Item2;

            log.Info($"it's a version {schemaVersion} backup file");
            
            try
            {
                // Only 3 leads to a restore. Versions 1 and 2 return without writing anything, and
                // the stream is still closed in the finally.
                switch (schemaVersion)
                {
                    case 3:
                        RestoreTables(backupDataStream, cbakSchemaVersion, selratiaDbConnection, dboSchemaVersionInfoFromBackup);
                        break;
                    case 1:
                        break;
                    case 2:
                        break;
                }
            }
            catch (Exception backupEx)
            {
                // Logs the full exception text and rethrows; the finally still closes the caller's
                // stream.
                log.Error($"Restore failed ({backupEx})");
                throw;
            }
            finally
            {
                backupDataStream.Close();
            }
        }

        (int, DboSchemaVersionInfo?) GetBackupFileVersion(Stream backupDataStream)
        {
            // Returns (1, null) if the stream parses as BackupDS XML. Otherwise it returns (2,
            // null) or (3, schema info), depending on whether the zip has a "Version" entry.
            try
            {
                // cbak: ZIP of BackupDS 
                var ds = new BackupDS();
                // check if dataset reading does not fail => it's a version 1 backup file
                ds.ReadXml(backupDataStream); // fail occurs here if it's SQL db file (version 2 or 3)
                return (1, null);
            }
            catch (Exception noVersion1Exc)
            {
                // A parse failure is expected for zip files, so it is logged at info level and
                // detection goes on with the same stream.
                log.Info($"it's not a version 1 backup file ({noVersion1Exc.Message})");
            }

            // check if it is a file made with SQL Server backup ==> it contains a Version XML file that holds schema version information
            try
            {
                // Any failure to read the stream as a zip means neither format matched; it is
                // logged as unknown and rethrown.
                var zipArchive = zipArchiver.CreateZipArchive(backupDataStream);
                var versionEntry = zipArchive.GetEntry("Version");

                // missing Version file in zip
                if (versionEntry == null)
                {
                    // Support version 2 backups that don't have a version file yet
                    return (2, null);
                }

                // version 3 has version file for database schema
                dbInfo = new Common.BackupInfo(versionEntry.Open(), log);
                // The schema info from the Version entry is passed by Restore to PostProcessing,
                // which picks its update commands from it.
                return (3, dbInfo.GetDboSchemaVersionInfo());
            }
            catch (Exception exc)
            {
                log.ErrorFormat("Unknown backup file format ({0})", exc.Message);
                throw;
            }
        }

        /// <summary>
        /// Opens the zip, reads the "Version" entry and returns its DatabaseSchemaVersion. A
        /// missing entry throws, and that exception is logged again in the catch before it is
        /// rethrown.
        /// </summary>
        public int GetBackupSchemaVersion(Stream backupDataStream)
        {
            try
            {
                ZipArchive zipArchive = zipArchiver.CreateZipArchive(backupDataStream);
                ZipArchiveEntry? versionEntry = zipArchive.GetEntry("Version");

                if (versionEntry != null)
                {
                    dbInfo = new Common.BackupInfo(versionEntry.Open(), log);
                    if (dbInfo is not null)
                    {
                        return dbInfo.DatabaseSchemaVersion;
                    }
                }
                log.Error("Could not read database schema version from backup file.");
                // The catch below sees this exception too, so a missing Version entry produces two
                // error log lines.
                throw new Exception("Could not read database schema version from backup file.");
            }
            catch (Exception exc)
            {
                log.Error("Unknown backup file format ({" + exc.Message + "})");
                throw;
            }
        }

        /// <summary>
        /// Everything between the single-user and multi-user statements runs on one context.
        /// PostProcessing runs only after the database is back to multi-user and only if no
        /// exception escaped.
        /// </summary>
        void RestoreTables(Stream backupDataStream, int cbakSchemaVersion, IReadonlyColibriDbConnection selratiaDbConnection, DboSchemaVersionInfo? dboSchemaVersionInfoFromBackup)
        {
            using (var context = new ColibriDbContext(selratiaDbConnection))
            {
                try
                {
                    // SINGLE_USER WITH ROLLBACK IMMEDIATE rolls back other sessions' work so the
                    // restore runs alone. It is sent without a transaction because ALTER DATABASE
                    // cannot run inside one. Doubling ] escapes the name, so a]b becomes [a]]b].
                    context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, "ALTER DATABASE [" + context.Database.Connection.Database?.Replace("]", "]]") + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE");

                    // Values below 2000, such as 1500, count as 1.x files. The added defaults give
                    // inserts that omit Discriminator the value 'Legacy' in Sample, Spectrum and
                    // Folder.
                    if (cbakSchemaVersion < 2000) // version 1.x
                    {
                        context.Database.ExecuteSqlCommand("ALTER TABLE dbo.Sample ADD DEFAULT ('Legacy') FOR [Discriminator]");
                        context.Database.ExecuteSqlCommand("ALTER TABLE dbo.Spectrum ADD DEFAULT ('Legacy') FOR [Discriminator]");
                        context.Database.ExecuteSqlCommand("ALTER TABLE dbo.Folder ADD DEFAULT ('Legacy') FOR [Discriminator]");
                    }

                    // fix code for restoring file
                    using (ZipArchive zipArchive = zipArchiver.CreateZipArchive(backupDataStream))
                    {
                        DateTime timerStart = DateTime.UtcNow;

                        // Keyed by DataTable.TableName. The first table of a name is stored, and
                        // rows from later tables with that name are imported into it.
                        var dataTablesDictionary = new Dictionary<string, DataTable>();

                        // The first pass only gathers the Folder, Folder_Sample, Result and
                        // SharedBlob tables; nothing is written to the database in this loop.
                        foreach (ZipArchiveEntry zipEntry in zipArchive.Entries)
                        {
                            // Entries whose names lack "$" are treated as non-table files in both
                            // passes.
                            if (!zipEntry.Name.Contains("$"))
                            {
                                log.DebugFormat("Ignoring '{0}' as it is no database table!", zipEntry.Name);
                                continue;
                            }

                            // ==> COL-33101 Backup of fixable data in all cases
                            var namePartsForFix = new[]
                            {
                                "Folder",
                                "Folder_Sample",
                                "Result",
                                "SharedBlob",
                            };

                            // A substring match, so "Folder" also matches any entry name that
                            // contains "Folder_Sample".
                            var shouldBeFixedTableFile = namePartsForFix.Any(i => zipEntry.Name.Contains(i));

                            if (!shouldBeFixedTableFile)
                            {
                                log.DebugFormat("Ignoring entry '{0}' because it is not part of the tables for the fix!", zipEntry.Name);
                                continue;
                            }
                            // <== COL-33101

                            var fileDataSet = new DataSet();
                            fileDataSet.ReadXml(zipEntry.Open());

                            // Only the first table of each entry's DataSet is looked at, here and
                            // in the second pass.
                            DataTable dataTable = fileDataSet.Tables[0];

                            // Only these four table names are merged. A table read from a matching
                            // entry name with any other TableName is dropped.
                            if (dataTable.TableName == "Folder")
                            {
                                CombineTableFromZipEntries(dataTablesDictionary, dataTable);
                            }
                            if (dataTable.TableName == "Folder_Sample")
                            {
                                CombineTableFromZipEntries(dataTablesDictionary, dataTable);
                            }
                            if (dataTable.TableName == "Result")
                            {
                                CombineTableFromZipEntries(dataTablesDictionary, dataTable);
                            }
                            if (dataTable.TableName == "SharedBlob")
                            {
                                CombineTableFromZipEntries(dataTablesDictionary, dataTable);
                            }
                        }

                        // The second pass does the actual restore. Each entry is offered to the
                        // concern services first, even entries without "$".
                        foreach (ZipArchiveEntry zipEntry in zipArchive.Entries)
                        {
                            // An entry claimed by a concern is skipped here, so it is never
                            // written by the dataset writer.
                            if (TryHandleByConcern(zipEntry))
                            {
                                continue;
                            }

                            if (!zipEntry.Name.Contains("$"))
                            {
                                log.DebugFormat("Ignoring '{0}' as it is no database table!", zipEntry.Name);
                                continue;
                            }

                            // Holds the zip entry name, not the DataTable name, and is used only
                            // in the log lines.
                            string? tableName = zipEntry.Name;
                            var fileDataSet = new DataSet();
                            fileDataSet.ReadXml(zipEntry.Open());
                            DataTable dataTable = fileDataSet.Tables[0];

                            // Applied to every table before it is written, including ColorQuality
                            // tables that pass the check below.
                            new TableRestoreHandler().SetColumnIfEmpty(dataTable);

                            // A ColorQuality table is skipped with a warning only if it has a
                            // TargetPart_Oid column; without that column it is restored like any
                            // other.
                            if (dataTable.TableName == "ColorQuality")
                            {
                                // COL-33968: known issue not to restore this legacy table
                                if (dataTable.Columns.Contains("TargetPart_Oid"))
                                {
                                    log.Warn("!Not restoring obsolete schema ColorQuality! (file data contains TargetPart_Oid)");
                                    continue;
                                }
                            }

                            log.Debug($"RESTORE STARTED: {tableName}, Size(uncompressed)={zipEntry.Length} ");

                            // One write per entry with the whole DataSet, so tables reach the
                            // database in zip entry order.
                            datasetWriter.WriteDataset(fileDataSet, selratiaDbConnection);
                            log.Info($"RESTORE COMPLETED: {tableName}");
                        }

                        double timerElapsed = DateTime.UtcNow.Subtract(timerStart).TotalMilliseconds;
                        log.Debug($"RESTORE TOTAL TIME (ms): {timerElapsed}");
                    }
                }
                finally
                {
                    // Runs even when a table write throws, so the database is not left in
                    // single-user mode.
                    context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, "ALTER DATABASE [" + context.Database.Connection.Database?.Replace("]", "]]") + "] SET MULTI_USER WITH ROLLBACK IMMEDIATE");
                }
            }

            // make sure DB is optimal
            PostProcessing(selratiaDbConnection, dboSchemaVersionInfoFromBackup);
        }

        /// <summary>
        /// Runs the async service on the thread pool and blocks for its result, with no
        /// cancellation. It returns true when a concern has taken over the entry.
        /// </summary>
        bool TryHandleByConcern(ZipArchiveEntry entry)
            => Task.Run(()
                    => allConcernsRestoreService.TryHandleAsync(
                        new ZipEntryBackupPart(entry),
                        default))
                .GetAwaiter()
                .GetResult();

        /// <summary>
        /// For example, two Folder tables with 3 and 2 rows: the first is stored, then the second's
        /// 2 rows are imported, leaving 5 rows.
        /// </summary>
        void CombineTableFromZipEntries(Dictionary<string, DataTable> dataTablesDictionary, DataTable dataTable)
        {
            if (!dataTablesDictionary.ContainsKey(dataTable.TableName))
            {
                dataTablesDictionary.Add(dataTable.TableName, dataTable);
                return;
            }
            foreach (DataRow dataRow in dataTable.Rows)
            {
                dataTablesDictionary[dataTable.TableName].ImportRow(dataRow);
            }
        }

        /// <summary>
        /// Runs the commands chosen by InitialData.GetVersionStatus for the backup's schema info;
        /// version 3 passes along whatever the Version entry gave. It then opens a separate
        /// SqlConnection with the same connection string and disposes it at the end of the scope.
        /// </summary>
        static void PostProcessing(IReadonlyColibriDbConnection selratiaDbConnection, DboSchemaVersionInfo? dboSchemaVersionInfoFromBackup)
        {
            using (var context = new ColibriDbContext(selratiaDbConnection))
            {
                // do sequential updates
                var commands = InitialData.GetVersionStatus(dboSchemaVersionInfoFromBackup);

                foreach (var command in commands)
                {
                    // Each command is its own ExecuteSqlCommand call. A failing one stops the
                    // loop, while earlier commands stay applied.
                    context.Database.ExecuteSqlCommand(command);
                }

                using var conn = new SqlConnection(context.Database.Connection.ConnectionString);

                conn.Open();
            }
        }

        /// <summary>
        /// Only returns SQL text and runs nothing. The order matters: types 4 and 5 from Result
        /// links overwrite the 8 or 1 set from folder types. Empty sample names are then filled
        /// from Result names, and SharedBlob links to missing blobs are cleared.
        /// </summary>
        public string UspSelratiaFixSamples()
        {
            return @"UPDATE sample SET SampleType = 8 
            FROM sample a JOIN Folder_Sample b ON a.Sample_OID = b.Sample_OID
		            JOIN Folder c ON b.Folder_OID = c.Folder_OID
            WHERE c.FolderType = 8

            UPDATE sample SET SampleType = 1 
            FROM sample a JOIN Folder_Sample b ON a.Sample_OID = b.Sample_OID
		            JOIN Folder c ON b.Folder_OID = c.Folder_OID
            WHERE c.FolderType = 1
            update sample set sampletype = 4 from sample a, result b where a.sample_oid = b.target_sample_oid 
            update sample set sampletype = 5 from sample a, result b where a.sample_oid = b.predicted_sample_oid 

            UPDATE Sample SET Sample.Name = b.Name
            FROM	Sample a,
	            Result b
            WHERE	(a.Sample_OID = b.Standard_Sample_OID 
	            OR a.Sample_OID = b.Target_Sample_OID
	            OR a.Sample_OID = b.Predicted_Sample_OID 
	            OR a.Sample_OID = b.Physical_Sample_OID)
            AND 	(a.Name is null 
	            OR a.Name = '')
	            AND b.Name IS NOT NULL
	
            UPDATE Sample SET SharedBlob_OID = null
            WHERE SharedBlob_OID NOT IN
            (
	            SELECT SharedBlob_OID
	            FROM SharedBlob
            )
            ";
        }

        /// <summary>
        /// Returns SQL that deletes rows sharing the same Sample_OID and Sequence while the count
        /// is still above 1. With three such rows, the first two fetched are deleted and the third
        /// remains.
        /// </summary>
        public string UspSelratiaFixSolidRecipes()
        {
            return @"DECLARE @SolidRecipe_OID as uniqueidentifier
                DECLARE @Sample_OID as uniqueidentifier
                DECLARE @Sequence as int
                DECLARE DoubleSolidRec_Cursor CURSOR FOR 
                SELECT 	DISTINCT
	                SolidRecipe_OID,
	                Sample_OID,
	                Sequence      
                FROM SolidRecipe
                ORDER BY Sample_OID, Sequence
                OPEN DoubleSolidRec_Cursor
                FETCH NEXT FROM DoubleSolidRec_Cursor 
                INTO 	@SolidRecipe_OID,
	                @Sample_OID,
	                @Sequence
                WHILE @@FETCH_STATUS = 0
                BEGIN
	                if(select count(*) from solidrecipe WITH(NOLOCK) where sample_oid = @sample_oid and sequence = @sequence)>1
		                delete solidrecipe where solidrecipe_oid = @solidrecipe_oid
	                FETCH NEXT FROM DoubleSolidRec_Cursor 
	                INTO 	@SolidRecipe_OID,
		                @Sample_OID,
		                @Sequence
                END
                CLOSE DoubleSolidRec_Cursor
                DEALLOCATE DoubleSolidRec_Cursor";
        }

        /// <summary>
        /// Returns SQL that links every folder without a UserGroup_Folder row to one fixed group,
        /// with Type 0 and notification 0. It then clears Folder SharedBlob references that point
        /// to missing SharedBlob rows.
        /// </summary>
        public string UspSelratiaFixUserGroupFolder()
        {
            return @"insert usergroup_folder (SelratiaUserGroup_Folder_OID,  SelratiaUserGroup_OID, Folder_OID, Type,  EMailNotification) 
                select newid(), 'BCD3F6FA-AC6E-452A-9A64-419DBCF0B36A', folder_oid, 0, 0 
                from folder 
                where folder_oid not in (SELECT Folder_OID FROM Usergroup_Folder)

                UPDATE Folder SET SharedBlob_OID = NULL
                WHERE SharedBlob_OID NOT IN
                (
	                SELECT SharedBlob_OID
	                FROM SharedBlob
                )";
        }

        /// <summary>
        /// Exposes a zip entry as an IBackupPart. Each call of the delegate opens a new entry
        /// stream, which is not disposed here.
        /// </summary>
        class ZipEntryBackupPart(ZipArchiveEntry entry) : IBackupPart
        {
            public string Name => entry.Name;

            public Func<Task<Stream>> GetStreamDelegate()
                => () => Task.FromResult(entry.Open());
        }
    }
}
