/*
 * Restores a database from four kinds of input: a legacy BackupDS of compressed per-table DataSets
 * (DoWork), a zip of gzip-compressed XML DataSets (DoWork2), a zip of plain XML DataSets with an
 * optional Version entry (DoWork3), and a .bacpac file (DoBacPacRestoreAsync). Each path can clear
 * the database, writes the schema through ColibriDatabase, loads table data, and then runs the
 * user-group migration and post-processing where its inputs call for them. DoWork3 reads entries
 * on the calling thread and passes each DataSet to a BackgroundDataSetWriter through its single
 * TransferDataSet slot. Before a DoWork3 entry is treated as a table, the concerns restore service
 * gets the chance to consume it. Progress goes to a BackgroundWorker, or to an IProgress for
 * .bacpac.
 */
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Persistence.Ef6Persistence.Context;
using Selratia.Persistence.SqlServer.BackupRestore;
using Selratia.Persistence.WinForms.Windows.BackupRestoreMigrate;
using Selratia.Services.Compressors;
using Selratia.Ui.Message.Windows;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Validation;

namespace Selratia.Database;

public class RestoreLegacy : IRestoreLegacy
{
    /// <summary>
    /// Stays null when ServiceLocator.ObjectFactory is null, which is why every logging call goes
    /// through ?.
    /// </summary>
    private static readonly IColibriLogger? Log =
        ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    /// <summary>
    /// Resolved once per instance; DoWork3 offers every zip entry to it through
    /// TryHandleZipEntryForConcerns.
    /// </summary>
    private readonly IAllConcernsRestoreService? allConcernsRestoreService = ServiceLocator.ObjectFactory?.Create<IAllConcernsRestoreService>();

    /// <summary>
    /// Restores a legacy BackupDS whose Backup rows each hold a table name and that table's
    /// compressed data, writing the tables one by one in row order.
    /// </summary>
    public void DoWork(bool clearDatabase, BackupDS backupDs, bool forMigration, BackgroundWorker restoreWorker,
        IReadonlyColibriDbConnection dbConnection)
    {
        Log?.InfoFormat("Restore legacy, clear database: '{0}'", clearDatabase);

        // Holds the table currently being written so the catch block can name it in the error log;
        // it stays empty if the failure happens before the first row.
        var tableName = "";
        try
        {
            restoreWorker.ReportProgress(1, "Clear Database");
            if (clearDatabase)
            {
                ColibriDatabase.ClearDatabase(dbConnection);
            }

            restoreWorker.ReportProgress(3, "Write Database");
            ColibriDatabase.WriteDatabase(true, null, dbConnection);

            restoreWorker.ReportProgress(5, "Write Database");
            // A cancellation request ends the loop by returning early, so the migration,
            // post-processing and the final 100% report are skipped.
            for (var iCnt = 0; iCnt < backupDs.Backup.Count; iCnt++)
            {
                if (restoreWorker != null && restoreWorker.CancellationPending)
                {
                    return;
                }
                // decompress compressed data back to DataSet
                var dataSetCompressed = StreamCompressor.DeCompressToDataSet<DataSet>(backupDs.Backup[iCnt].TableData);

                // Cancellation is checked again after decompression, so a request that arrives
                // during a slow decompress skips the write.
                if ((restoreWorker == null) || (restoreWorker != null && !restoreWorker.CancellationPending))
                {
                    tableName = backupDs.Backup[iCnt].TableName;
                    // Progress grows by 3 per row starting at 5; for example, the row at index 10
                    // reports 5 + 10 * 3 = 35.
                    restoreWorker?.ReportProgress(5 + iCnt * 3, tableName);
                    // The decompressed table is renamed, so WriteBackupData sees it under the name
                    // recorded in the backup row.
                    dataSetCompressed.Tables[0].TableName = tableName;
                    ColibriDatabase.WriteBackupData(dataSetCompressed, null);
                }
            }

            // Runs on every successful pass of this path, with no schema-version check as in
            // DoWork3.
            MigrateCo2ToCo3();

            if (forMigration)
            {
                ColibriDatabase.RestorePostprocessing(restoreWorker, dbConnection, null);
            }

            restoreWorker?.ReportProgress(100);
        }
        catch (Exception ex)
        {
            Log?.Error("Restore for " + tableName + " failed.", ex);
            throw;
        }
    }

    /// <summary>
    /// Makes every user a member of USER_GROUP.Standard. It loads all users and group memberships,
    /// collects the users that already have a Standard membership, adds one membership row for each
    /// of the others, and saves everything in one call.
    /// </summary>
    private static void MigrateCo2ToCo3()
    {
        using var dal = new UserGroupDO();
        var userDataSet = new ColibriUserDS();

        dal.GetColibriUser(userDataSet);

        // A set, so a user with several Standard rows is counted once and gets no extra row.
        ISet<Guid> usersWithColibri3Groups = new HashSet<Guid>();
        foreach (ColibriUserDS.ColibriUserGroup_UserRow userGroup in userDataSet.ColibriUserGroup_User)
        {
            if (userGroup.ColibriUserGroup_OID == USER_GROUP.Standard)
            {
                usersWithColibri3Groups.Add(userGroup.ColibriUser_OID);
            }
        }

        foreach (ColibriUserDS.ColibriUserRow user in userDataSet.ColibriUser)
        {
            if (!usersWithColibri3Groups.Contains(user.ColibriUser_OID))
            {
                // The new membership row gets a fresh sequential GUID as its key and is linked to
                // the user row.
                userDataSet.ColibriUserGroup_User.AddColibriUserGroup_UserRow(SequentialGuidCreator.NewGuid(), USER_GROUP.Standard, user);
            }
        }
        dal.SaveColibriUser(userDataSet);

    }

    /// <summary>
    /// Restores a zip backup in which every entry is a gzip-compressed XML DataSet. Entries are
    /// read in sequence from backupDataStream; zipFile is only closed at the end.
    /// </summary>
    public void DoWork2(bool clearDatabase, bool forMigration, FileStream backupDataStream, ZipFile zipFile,
        BackgroundWorker restoreWorker2, IReadonlyColibriDbConnection dbConnection)
    {
        try
        {
            var start = DateTime.UtcNow;
            var zipInputStream = new ZipInputStream(backupDataStream);
            var zipEntryIteration = 0;

            if (clearDatabase)
            {
                ColibriDatabase.ClearDatabase(dbConnection);
            }
            ColibriDatabase.WriteDatabase(true, null, dbConnection);

            while (zipInputStream.GetNextEntry() != null) // get the next ZipEntry & decompress its content in the loop
            {
                if (restoreWorker2.CancellationPending)
                {
                    return;
                }
                zipEntryIteration++;
                // Each entry's data is gzip-compressed inside the zip entry, so it is unwrapped
                // before ReadXml.
                var gzi = new GZipInputStream(zipInputStream);
                var dataSetCompressed = new DataSet(); // temporary dataset to assign dataTable in
                dataSetCompressed.ReadXml(gzi);
                var dataTable = dataSetCompressed.Tables[0];
                // Result tables go through DeBlobResult before they are written.
                if (dataTable.TableName == "Result")
                {
                    DeBlobResult(dataTable);
                }

                if (!restoreWorker2.CancellationPending)
                {
                    ColibriDatabase.WriteBackupData(dataSetCompressed, null);
                }

                // Integer arithmetic: entry 1 gives 5 + 85 / 121 = 5, entry 60 gives 5 + 5100 /
                // 121 = 47, and entry 121 reaches 90.
                restoreWorker2.ReportProgress(5 + zipEntryIteration * 85 / 121);
            }

            MigrateCo2ToCo3();

            if (forMigration)
            {
                ColibriDatabase.RestorePostprocessing(restoreWorker2, dbConnection, null);
            }

            // Closed only on success; the finally block still closes the file stream and zipFile
            // on every exit, including cancellation.
            zipInputStream.Close();

            restoreWorker2.ReportProgress(100);

            Log?.Info("The restore took " + Math.Round((DateTime.UtcNow.Subtract(start)).TotalMilliseconds) + "ms");
        }
        catch (Exception ex)
        {
            Log?.Error("Restore failed.", ex);
            throw;
        }
        finally
        {
            backupDataStream.Close();
            zipFile.Close();
        }
    }

    /// <summary>
    /// Hands the Result table to InplaceBlobber.Instance.SaveBlob in place, before the table's
    /// DataSet is written.
    /// </summary>
    private void DeBlobResult(DataTable dataTable)
    {
        Log?.Debug("Starting to deBLOB the Result DataSet");
        InplaceBlobber.Instance.SaveBlob(dataTable);
        Log?.Debug("Finished the deBLOBing of  the Result DataSet");
    }

    /// <summary>
    /// Restores a zip backup whose entries are plain XML DataSets named table$suffix, plus an
    /// optional Version entry. Table writes run on a BackgroundDataSetWriter while this thread
    /// reads the next entry. The schema version decides how the schema is written and whether
    /// MigrateCo2ToCo3 runs.
    /// </summary>
    public void DoWork3(bool clearDatabase, FileStream backupDataStream, ZipFile zipFile,
        IReadonlyColibriDbConnection? colibriDbConnection, BackgroundWorker restoreWorker3, bool skipPostprocessing,
        bool rebuildIndexAndShrinkDuringRestore)
    {
        ArgumentNullException.ThrowIfNull(colibriDbConnection, nameof(colibriDbConnection));

        // Declared outside the try, so the finally block can stop a writer that is still running.
        BackgroundDataSetWriter? dataSetWriter = null;
        try
        {
            var start = DateTime.UtcNow;
            double totalReadTime = 0;
            var zipInputStream = new ZipInputStream(backupDataStream);

            var startTimeDbWrite = DateTime.UtcNow;
            if (clearDatabase)
            {
                ColibriDatabase.ClearDatabase(colibriDbConnection);
            }
            restoreWorker3.ReportProgress(2, "Clear Database");

            // A Version entry at the front is parsed before the schema is written, because its
            // schema version selects the schema creation mode below.
            var ze = zipInputStream.GetNextEntry();
            BackupInfo? dbInfo = null;
            var zipEntryIteration = 0;
            if (ze.Name == "Version")
            {
                dbInfo = new BackupInfo(zipInputStream);
                ze = zipInputStream.GetNextEntry();
                // The counter includes the Version entry, so it matches the current entry's
                // position when it indexes zipFile below.
                zipEntryIteration++;
            }
            var dboSchemaInfo = dbInfo?.GetDboSchemaVersionInfo();
            // For example, no Version entry or schema version 80 passes true; version 81 or higher
            // passes false, and the dbo schema info read from the backup is passed along.
            ColibriDatabase.WriteDatabase(dbInfo == null || dbInfo.DatabaseSchemaVersion < 81, dboSchemaInfo, colibriDbConnection, true);

            restoreWorker3.ReportProgress(4, "Write schema");

            Log?.Info("Time to empty the database and to create the schema: " + Math.Round((DateTime.UtcNow.Subtract(startTimeDbWrite)).TotalMilliseconds) + "ms");

            dataSetWriter = new BackgroundDataSetWriter(colibriDbConnection.ConnectionString, rebuildIndexAndShrinkDuringRestore);
            // The loop also stops as soon as the writer reports a failure; the remaining entries
            // are skipped, and the failure is rethrown after the loop.
            while (ze != null && dataSetWriter.TransferException == null) // get the next ZipEntry & decompress its content in the loop
            {
                var name = ze.Name;
                Log?.Debug("Restore table: " + name + ", Size=" + zipFile[zipEntryIteration].Size.ToString());
                if (restoreWorker3.CancellationPending)
                {
                    // Clearing the slot discards a DataSet the writer has not yet taken before the
                    // writer is stopped; the finally block still closes the streams.
                    dataSetWriter.TransferDataSet = null;
                    dataSetWriter.Stop();
                    return;
                }

                // A Version entry later in the archive replaces dbInfo. Having no '$', it then
                // counts as ignored unless the concerns service handled it.
                if (name == "Version")
                {
                    dbInfo = new BackupInfo(zipInputStream);
                }

                // The table name is the part before the first '$'; for example, "Customer$2"
                // checks the table "Customer".
                var dollarPosition = name.IndexOf("$", StringComparison.Ordinal);

                // The concerns service gets the first chance at each entry and may read its
                // stream; the progress value matches the one reported after the entry.
                var isDone = TryHandleZipEntryForConcerns(
                    ze.Name,
                    zipInputStream,
                    (int)(5 + zipEntryIteration * 85 / zipFile.Count + 85 / zipFile.Count),
                    restoreWorker3
                );
                if (isDone)
                {
                    Log?.DebugFormat("Entry '{0}' was successfully handled in concerns.", ze.Name);
                }
                else if (dollarPosition == -1)
                {
                    Log?.Debug("Ignoring " + name + " as it is no database table!");
                }
                else if (!ColibriDatabase.TableExists(name.Substring(0, dollarPosition), colibriDbConnection?.ConnectionString))
                {
                    Log?.Debug("Ignoring " + name + " as this table does no more exist!");
                }
                else
                {
                    var currentReadTime = DateTime.UtcNow;
                    var dataSetCompressed = new DataSet(); // temporary dataset to assign dataTable in
                    dataSetCompressed.ExtendedProperties["ZipEntryName"] = name; //Die ZipEntry für spätere Best. merken
                    // Unlike DoWork2, the entry is read as plain XML straight from the zip stream,
                    // with no gzip layer.
                    dataSetCompressed.ReadXml(zipInputStream);
                    var dataTable = dataSetCompressed.Tables[0];

                    if (dataTable.TableName == "Result")
                    {
                        DeBlobResult(dataTable);
                    }

                    // Must run before the DataSet is handed to the writer, because a cleared table
                    // is then written with no rows.
                    FixPriceCalculatorEntities(dbInfo, dataTable);

                    if (!restoreWorker3.CancellationPending)
                    {
                        restoreWorker3.ReportProgress((int)(5 + zipEntryIteration * 85 / zipFile.Count + 85 / zipFile.Count), name);

                        totalReadTime += DateTime.UtcNow.Subtract(currentReadTime).TotalMilliseconds;

                        //Warten solange der Writer den letzten Wert noch nicht verarbeitet hat
                        if (!restoreWorker3.CancellationPending)
                        {
                            // Besides waiting for the writer to take the previous DataSet, this
                            // polling every 10 ms also ends when the writer fails or the user
                            // cancels.
                            while (dataSetWriter.TransferDataSet != null && dataSetWriter.TransferException == null && !restoreWorker3.CancellationPending)
                            {
                                Thread.Sleep(10);
                            }

                            // Hands over the whole DataSet; the reader moves on to the next entry
                            // while the writer works.
                            dataSetWriter.TransferDataSet = dataTable.DataSet;
                        }
                    }
                }

                zipEntryIteration++;
                // Reported after every entry, ignored ones included; with 20 entries and a counter
                // of 4: 5 + 340 / 20 + 85 / 20 = 5 + 17 + 4 = 26.
                restoreWorker3.ReportProgress((int)(5 + zipEntryIteration * 85 / zipFile.Count + 85 / zipFile.Count), name);
                ze = zipInputStream.GetNextEntry();
            }

            Log?.Info("Time for reading the cbak DataSets: " + totalReadTime + "ms");

            // Drains the slot, so the last DataSet is taken before the writer is stopped.
            while (dataSetWriter.TransferDataSet != null && dataSetWriter.TransferException == null)
            {
                Thread.Sleep(10);
            }

            dataSetWriter.Stop();

            //Warten bist der Worker von allein stoppt (max. 1 Sekunde?)
            for (var tries = 0;
                 dataSetWriter.IsBusy && tries < 10;
                 tries++)
            {
                Thread.Sleep(100);
            }

            // The writer's failure is rethrown as a plain Exception with the original as
            // InnerException, so callers see only the base type.
            if (dataSetWriter.TransferException != null)
            {
                throw new Exception(dataSetWriter.TransferException.Message,
                    dataSetWriter.TransferException);
            }

            // Cleared so the finally block does not call Stop a second time.
            dataSetWriter = null;

            // A backup with no Version entry fails here, after all table data has already been
            // written.
            if (dbInfo == null)
            {
                throw new Exception("DbInfo is null!");
            }

            // Same threshold of 81 as the schema write, so backups written with the older schema
            // also get the Standard-group memberships.
            if (dbInfo.DatabaseSchemaVersion < 81)
            {
                Log?.Info("MigrateCo2ToCo3: From version: " + dbInfo.DatabaseSchemaVersion);
                MigrateCo2ToCo3();
            }

            Log?.Info("Restore postprocessing: From version: " + dbInfo.DatabaseSchemaVersion);
            var startTimePostprocessing = DateTime.UtcNow;
            if (!skipPostprocessing)
            {
                ColibriDatabase.RestorePostprocessing(restoreWorker3, colibriDbConnection, dboSchemaInfo);
            }
            Log?.Info("Time for the postprocessing: " + Math.Round((DateTime.UtcNow.Subtract(startTimePostprocessing)).TotalMilliseconds) + "ms");
            zipInputStream.Close();

            restoreWorker3.ReportProgress(100);

            Log?.Info("The whole restore took: " + Math.Round((DateTime.UtcNow.Subtract(start)).TotalMilliseconds) + "ms");
        }
        catch (Exception ex)
        {
            // A failure while logging cannot replace the original exception, which is rethrown
            // below.
            try
            {
                Log?.Error("Restore failed.", ex);
            }
            catch (Exception)
            {
                // ignored
            }

            throw;
        }
        finally
        {
            backupDataStream.Close();
            zipFile.Close();
            dataSetWriter?.Stop();
        }
    }

    /// <summary>
    /// Runs the async concerns service on the thread pool and blocks until it finishes. While the
    /// service works, a parallel reporter keeps the BackgroundWorker updated for long entries.
    /// </summary>
    private bool TryHandleZipEntryForConcerns(string name, ZipInputStream zipInputStream, int progress, BackgroundWorker restoreWorker3)
    {
        return Task.Run(async () =>
        {
            using var cts = new CancellationTokenSource();
            var progressReporterTask = ProgressReporterAsync(name, progress, restoreWorker3, cts.Token);
            var isDone = await allConcernsRestoreService.TryHandleAsync(new ZipEntryBackupPart(name, zipInputStream)).ConfigureAwait(false);
            // The reporter is cancelled as soon as the service returns and is awaited, so it has
            // stopped before the result is returned.
            await cts.CancelAsync();
            await progressReporterTask;

            return isDone;
        }).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Restores a .bacpac file. The steps are validation, a permission check, an optional clear,
    /// the bacpac restore, a migration, best-effort post-processing, and then a restart message.
    /// Failures before post-processing are logged and rethrown.
    /// </summary>
    public async Task DoBacPacRestoreAsync(bool clearDatabase, string bacPacPath, IReadonlyColibriDbConnection colibriDbConnection, IProgress<ProgressInformation>? progress, CancellationToken ct = default)
    {
        var startTime = DateTime.UtcNow; 
        try
        {
            BacPacFileValidator.EnsureRestorable(bacPacPath);

            var connectionToUse = colibriDbConnection;

            // Item1 says whether restoring is permitted; Item2 carries the message shown to the
            // user through CustomUserFriendlyException.
            var check = await ServiceLocator.ObjectFactory.Create<BacPacRestoreChecker>().RestorePermissionCheckAsync(connectionToUse, ct).ConfigureAwait(false);
            if (!check.Item1)
            {
                throw new CustomUserFriendlyException(check.Item2);
            }

            // Step 1: Clear (optional)
            if (clearDatabase)
            {
                progress?.Report(new ProgressInformation("Clearing database ...", ProgressInfoType.Ok, 0, 2));
                ColibriDatabase.ClearDatabase(connectionToUse);
                progress?.Report(new ProgressInformation("Database cleared.", ProgressInfoType.Ok, 0, 4));
            }

            // Step 2: Restore from “bacpac”
            progress?.Report(new ProgressInformation("Restoring database ...", ProgressInfoType.Ok, 0, 8));

            // Same (success, message) tuple convention; a failure here becomes an
            // InvalidOperationException carrying the runner's message.
            var result = await ServiceLocator.ObjectFactory.Create<BacPacRestoreRunner>().DoRestoreAsync(connectionToUse, bacPacPath, progress, ct).ConfigureAwait(false);
            if (!result.Item1)
            {
                throw new InvalidOperationException(result.Item2);
            }

            progress?.Report(new ProgressInformation("Restore done.", ProgressInfoType.Ok, 0, 80));

            progress?.Report(new ProgressInformation("Running migration ...", ProgressInfoType.Ok, 0, 81));

            var migrationResult = await ServiceLocator.ObjectFactory.Create<BacPacMigrationRunner>().MigrateAsync(connectionToUse, progress, ct).ConfigureAwait(false);
            if (!migrationResult.Item1)
            {
                throw new InvalidOperationException(migrationResult.Item2);
            }

            progress?.Report(new ProgressInformation("Database migrated.", ProgressInfoType.Ok, 0, 90));

            // Step 3: Postprocess (safe best-effort)
            try
            {
                progress?.Report(new ProgressInformation("Post processing ...", ProgressInfoType.Ok, 0, 91));

                using var ctx = new ColibriDbContext(connectionToUse);
                var v = await ctx.GetSchemaVersionInfoAsync(ct).ConfigureAwait(false);

                Log?.InfoFormat("Restore postprocessing: From version: {0}", v);

                ColibriDatabase.RestorePostprocessingCleanupBacPac(connectionToUse, v, progress, ct);

                progress?.Report(new ProgressInformation("Post processing done.", ProgressInfoType.Ok, 0, 95));
            }
            catch (Exception ex)
            {
                Log?.Error("Post processing failed.", ex);
                // The error is only logged and shown as a warning, not rethrown, so the restore
                // still completes and reports 100.
                MessageBoxHelper.Instance.Warning(LiteralsResx.DATABASE_OPTIMIZATION_FAILED);
            }

            // Done
            progress?.Report(new ProgressInformation("Database restored.", ProgressInfoType.Ok, 0, 100));
            Log?.InfoFormat("The whole restore took: '{0}'", DateTime.UtcNow - startTime);

            // UI restart hint
            using var context = new ColibriDbContext(connectionToUse);
            var versionInfo = await context.GetSchemaVersionInfoAsync(ct).ConfigureAwait(false);
            var restartMessage =
                LiteralsResx.RESTORE_SUCCESSFUL + Environment.NewLine +
                LiteralsResx.PleaseRestart;
            // An undefined or legacy schema version is only logged; the same restart message is
            // shown in every case.
            if (versionInfo.IsUndefined || versionInfo.IsLegacy)
            {
                Log?.InfoFormat("The .bacpac restore was used with a legacy version '{0}' - restart is absolutley required.", versionInfo);
            }

            MessageBoxHelper.Instance.Information(restartMessage);
        }
        catch (Exception ex)
        {
            Log?.Error("Restore failed.", ex);
            throw;
        }
    }

    /// <summary>
    /// Every 200 ms until cancelled, and only once 2 seconds have passed, reports the fixed
    /// progress value with the entry name and whole elapsed seconds, for example "Customer$1: 3".
    /// </summary>
    private static async Task ProgressReporterAsync(string name, int progress, BackgroundWorker restoreWorker3, CancellationToken ct)
    {
        var stopwatch = new Stopwatch();
        stopwatch.Start();

        while (!ct.IsCancellationRequested)
        {
            await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), ct);

            // Checked again after the wait, so no report is sent once cancellation has been
            // requested.
            if (ct.IsCancellationRequested)
            {
                break;
            }

            if (stopwatch.Elapsed.TotalSeconds >= 2)
            {
                restoreWorker3.ReportProgress(progress, $"{name}: {(int)stopwatch.Elapsed.TotalSeconds}");
            }
        }
    }

    private static void FixPriceCalculatorEntities(BackupInfo? dbInfo, DataTable dataTable)
    {
        // Fix 2025-08-04: PriceList & Co had a settings table indentifier field with type byte. Error due to negative values.
        if (dbInfo?.DatabaseSchemaVersion < 285 && dataTable.TableName is "PriceList" or "PriceListUserGroup" or "PriceListUserGroupUser" or "CollectionShadeLookup" or "PriceGroup" or "DealerMargin" or "DealerUserGroup" or "DealerUserGroupUser" or "CanSize" or "IngredientPrice" or "PriceListDataPerColorantSet" or "PriceRangeLookup" or "CanSizeIngredientPrice")
        {
            // Runs only for the listed tables when dbInfo exists with a schema version below 285.
            // A null dbInfo makes the lifted comparison false, so those tables keep their rows.
            dataTable.Clear();
        }
    }

    /// <summary>
    /// Presents the current zip entry to the concerns service as an IBackupPart named after that
    /// entry.
    /// </summary>
    private class ZipEntryBackupPart : IBackupPart
    {
        private readonly ZipInputStream zipInputStream;

        public ZipEntryBackupPart(string name, ZipInputStream zipInputStream)
        {
            Check.ArgumentNullCheck(name, nameof(name), ".ctor");
            Check.ArgumentNullCheck(zipInputStream, nameof(zipInputStream), ".ctor");

            Name = name;
            this.zipInputStream = zipInputStream;
        }

        public string Name { get; }

        /// <summary>
        /// Returns the shared zip stream positioned at the current entry; reading it consumes that
        /// entry's data from the same stream the restore loop advances with GetNextEntry.
        /// </summary>
        public Func<Task<Stream>> GetStreamDelegate() => (() =>
        {
            return Task.FromResult<Stream>(zipInputStream);
        });
    }
}
