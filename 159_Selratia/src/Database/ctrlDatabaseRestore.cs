/*
 * Restores a database from a backup file the user picks: either a BacPac package or the app's own
 * backup, which can be an XML dataset or a zip in one of two layouts. PerformRestore chooses the
 * route from the file name alone. For the app's own format it first tries to parse the file as
 * XML; if that throws, it opens the file as a zip and uses technique 3 when a "Version" entry
 * exists, otherwise technique 2. Each route runs on its own BackgroundWorker when async, or inline
 * otherwise. The workers share one progress handler and one completion handler, which raise
 * OnEndSuccess or OnEndFailed and call CleanUpAfterRestore. Init must be called first, because a
 * restore reads oldDatabaseVersion and dbConnection.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Persistence;
using static Selratia.Framework.Architecture.SelratiaThreading;
using Selratia.Framework.Interfaces;
using DevExpress.XtraEditors;
using ICSharpCode.SharpZipLib.Zip;
using Selratia.Ui.Message.Windows;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Microsoft.Data.SqlClient;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using System.ComponentModel;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Domain.Exceptions;
using Selratia.Localization.Abstractions;

namespace Selratia.Database;

public partial class ctrlDatabaseRestore : XtraUserControl
{
    /// <summary>
    /// Stays null if the factory is absent or Create throws; it is only read when a zip backup's
    /// schema version exceeds 324, to put the app's version into the question shown to the user.
    /// </summary>
    private readonly IVersionHelper versionHelper;
    /// <summary>
    /// Set by Init. Its IsLegacy flag limits the file dialog to the app's own backup type, and the
    /// BacPac upgrade path passes it on.
    /// </summary>
    private DboSchemaVersionInfo oldDatabaseVersion;
    private IReadonlyColibriDbConnection dbConnection;

    public ctrlDatabaseRestore() {
        InitializeComponent();
        try
        {
            // A failure here is logged and not rethrown, so the control is still built, with
            // versionHelper left null.
            versionHelper = ServiceLocator.ObjectFactory?.Create<IVersionHelper>();
        }
        catch (Exception e)
        {
            Log?.Error(e);
        }

        // The label is cleared after InitializeComponent has applied its resources, so it starts
        // empty whatever those resources hold.
        labelProgressInfo.Text = "";

        // All three workers report progress and support cancellation, and all share the same
        // ProgressChanged and RunWorkerCompleted handlers; only their DoWork handlers differ.
        RestoreWorker = new BackgroundWorker();
        RestoreWorker.WorkerReportsProgress = true;
        RestoreWorker.WorkerSupportsCancellation = true;
        RestoreWorker.DoWork += restoreWorker_DoWork;
        RestoreWorker.ProgressChanged += restoreWorker_ProgressChanged;
        RestoreWorker.RunWorkerCompleted += restoreWorker_RunWorkerCompleted;

        RestoreWorker2 = new BackgroundWorker();
        RestoreWorker2.WorkerReportsProgress = true;
        RestoreWorker2.WorkerSupportsCancellation = true;
        RestoreWorker2.DoWork += RestoreWorker2DoWork;
        RestoreWorker2.ProgressChanged += restoreWorker_ProgressChanged;
        RestoreWorker2.RunWorkerCompleted += restoreWorker_RunWorkerCompleted;

        RestoreWorker3 = new BackgroundWorker();
        RestoreWorker3.WorkerReportsProgress = true;
        RestoreWorker3.WorkerSupportsCancellation = true;
        RestoreWorker3.DoWork += RestoreWorker3DoWork;
        RestoreWorker3.ProgressChanged += restoreWorker_ProgressChanged;
        RestoreWorker3.RunWorkerCompleted += restoreWorker_RunWorkerCompleted;
    }

    /// <summary>
    /// Only stores the values; nothing is checked. A null versionInfo fails later, when
    /// btnRestore_Click reads IsLegacy.
    /// </summary>
    public void Init(bool isForMigration, DboSchemaVersionInfo versionInfo, IReadonlyColibriDbConnection connection)
    {
        forMigration = isForMigration;
        oldDatabaseVersion = versionInfo;
        dbConnection = connection;
    }



    /// <summary>
    /// RestoreWorker runs XML-dataset restores, RestoreWorker2 runs zips without a "Version" entry
    /// and RestoreWorker3 runs zips with one; the async BacPac path hands RestoreWorker3 to
    /// StartAsync without running it.
    /// </summary>
    internal readonly BackgroundWorker RestoreWorker;
    internal readonly BackgroundWorker RestoreWorker2;
    internal readonly BackgroundWorker RestoreWorker3;

    /// <summary>
    /// Set by each DoWork method while it runs and cleared in its finally block; Join polls it.
    /// </summary>
    Thread workerThread;
    /// <summary>
    /// Opened only in the zip fallback of PerformRestoreCbak and handed to DoWork2 or DoWork3,
    /// after which it is cleared.
    /// </summary>
    ZipFile zipFile = null;

    bool restoreIsWorking;
    public bool IsRestoreWorking => restoreIsWorking;

    string backupFileName;
    /// <summary>
    /// Reopened before each new read so every reader starts at position 0; CleanUpAfterRestore
    /// closes it if it is still held.
    /// </summary>
    FileStream backupDataStream = null;

    bool forMigration;

    public event DatabaseRestoreEventHandler OnEndSuccess;
    public event DatabaseRestoreEventHandler OnEndFailed;

    BackupDS backupDs;
    /// <summary>
    /// Passed through ClearDatabase as the first argument of every restore call.
    /// </summary>
    bool clearDatabase = true;

    /// <summary>
    /// May be null, so every use goes through ?.
    /// </summary>
    static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    #region BackupDS
    #region restore Dispenser's Database with the new algorithm

    void btnRestore_Click(object sender, EventArgs e)
    {


        var openDialog = new OpenFileDialog();

        openDialog.Title = LiteralsResx.OPEN_BACKUP_FILE;
        // Legacy databases accept only the app's own backup type; newer ones also accept BacPac
        // files.
        var allowedTypes = oldDatabaseVersion.IsLegacy
            ? new[] { BackupFileType.ColibriBackup }
            : new[] { BackupFileType.BacPacDataTierApplication, BackupFileType.ColibriBackup };
        openDialog.Filter = BackupFileType.GetCombinedFileSelectionFilter(allowedTypes);
        openDialog.CheckFileExists = true;

        if (backupFileName != null)
            openDialog.FileName = backupFileName;

        // A fresh dataset is made on each click, so data parsed for an earlier restore is never
        // reused.
        backupDs = new BackupDS();

        try
        {
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                ColibriBusinessObjectFactory.ClearCache(false);

                progressBarRestore.Position = 0;

                Cursor = Cursors.WaitCursor;
                btnRestoreCancel.Enabled = true;
                btnRestore.Enabled = false;

                restoreIsWorking = true;

                backupFileName = openDialog.FileName;
                PerformRestore(true);
            }
        }
        catch (Exception ex)
        {
            // Only exceptions thrown synchronously land here, such as the backup file failing to
            // open; errors inside a worker reach restoreWorker_RunWorkerCompleted instead.
            Log?.Error(ex.Message, ex);
            CleanUpAfterRestore();
        }
    }

    /// <summary>
    /// Public, so a caller can set BackupFileName and restore without the dialog; with async false,
    /// all work runs on the calling thread.
    /// </summary>
    public void PerformRestore(bool async)
    {
        var fileType = BackupFileType.GetFromFileName(backupFileName);
        if (fileType.IsBacPac())
            PerformRestoreBacPac(async);
        else
            PerformRestoreCbak(async);
    }

    private void PerformRestoreBacPac(bool async)
    {
        var r = new RestoreLegacy();
        // StartAsync handles every outcome itself, so RunWorkerCompleted plays no part on this
        // route. Only a non-null worker (the async case) leads to the success message and to the
        // OnEndSuccess or OnEndFailed events; the error messages are shown either way.
        async Task StartAsync(BackgroundWorker myOptionalRestoreWorker)
        {
            CancellationTokenSource? cancellationTokenSource = null;
            try
            {
                var progress = myOptionalRestoreWorker.TryGetProgress(ServiceLocator.ObjectFactory.CreateLogger<ctrlDatabaseRestore>());
                cancellationTokenSource = myOptionalRestoreWorker.GetCancellationTokenSource();

                // Set before the restore starts and cleared by CleanUpAfterRestore in the finally
                // block.
                ServiceLocator.ObjectFactory.Create<IUserDbConnection>().SetRestoreInProgress(true);
                await r.DoBacPacRestoreAsync(ClearDatabase, backupFileName, dbConnection, progress, cancellationTokenSource.Token);
                if (myOptionalRestoreWorker != null)
                {
                    MessageBoxHelper.Instance.Information(LiteralsResx.RESTORE_SUCCESSFUL + Environment.NewLine
                                                          + LiteralsResx.PleaseRestart, ParentForm);
                    OnEndSuccess?.Invoke(null, null);
                }
            }
            catch (OperationCanceledException)
            {
                CancelRestoreWorkers();
                if (myOptionalRestoreWorker != null)
                    OnEndFailed?.Invoke(null, null);
            }
            catch (UserFriendlyException e)
            {
                // A UserFriendlyException shows its Reason as a warning, while any other exception
                // is shown as a fatal error.
                MessageBoxHelper.Instance.Warning(e.Reason);
                if (myOptionalRestoreWorker != null)
                    OnEndFailed?.Invoke(null, null);
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
                if (myOptionalRestoreWorker != null)
                    OnEndFailed?.Invoke(null, null);
            }
            finally
            {
                // Runs on every outcome, so the restore-in-progress flag is reset and the buttons
                // are re-enabled even after an error or cancellation. RestoreWorker3 is never run
                // here, so cancelling its token source is what ends that token's poll.
                cancellationTokenSource?.Cancel();
                CleanUpAfterRestore();
            }
        }

        // Async queues StartAsync on the dispatcher with RestoreWorker3 as its worker; sync uses
        // Invoke and passes null.
        if (async)
            CorrectDispatcher.BeginInvoke(() => StartAsync(RestoreWorker3));
        else
            CorrectDispatcher.Invoke(() => StartAsync(null));
    }

    private void PerformRestoreCbak(bool async)
    {
        Log?.InfoFormat("PerformRestore backupFileName: {0}", backupFileName);
        // The fourth argument is the FileStream buffer size.
        backupDataStream = new FileStream(backupFileName, FileMode.Open, FileAccess.Read, FileShare.Read, 0x100000);
        try
        {
            // If the whole file parses as a BackupDS XML dataset, RestoreWorker restores it; a
            // parse failure sends control to the zip route below.
            backupDs.ReadXml(backupDataStream);
            if (async)
                RestoreWorker.RunWorkerAsync();
            else
                restoreWorker_DoWork(this, new DoWorkEventArgs(null));
        }
        catch
        {
            // ReadXml has moved the stream forward, so it is closed and reopened. The zip is
            // opened separately, by file name.
            backupDataStream.Close();
            backupDataStream = new FileStream(backupFileName, FileMode.Open, FileAccess.Read, FileShare.Read,
                0x100000);
            zipFile = new ZipFile(backupFileName);
            var constraintsViolationsEntry = zipFile.GetEntry("ConstraintsViolations");
            // The constraint-violation text is only logged, and only when the entry is non-empty.
            if (constraintsViolationsEntry != null && constraintsViolationsEntry.Size > 0)
                GetConstraintsViolationsInfo(zipFile, constraintsViolationsEntry);
            // Without a "Version" entry the zip is treated as technique 2. With one it is
            // technique 3, and the schema version is checked: for example, 330 is above 324, so
            // the user is asked, and any answer but Yes cleans up and returns without restoring;
            // 324 or lower asks nothing.
            var techVersion = 2;
            var versionEntry = zipFile.GetEntry("Version");
            if (versionEntry != null)
            {
                techVersion = 3;
                var version = new BackupInfo(zipFile, versionEntry);
                if (324 < version.DatabaseSchemaVersion &&
                    MessageBoxHelper.Instance.YesNoQuestion("DATABASE_IS_NEWER",
                        324, version.DatabaseSchemaVersion,
                        versionHelper.SemVer, version.ColibriVersion) != DialogResult.Yes)
                {
                    CleanUpAfterRestore();
                    return;
                }
            }

            // Hands the worker a new stream at position 0.
            backupDataStream.Close();
            backupDataStream = new FileStream(backupFileName, FileMode.Open, FileAccess.Read, FileShare.Read,
                0x100000);

            if (async)
            {
                if (techVersion == 2)
                    RestoreWorker2.RunWorkerAsync();
                else
                    RestoreWorker3.RunWorkerAsync();
            }
            else
            {
                // Inline runs pass a bare DoWorkEventArgs, so no RunWorkerCompleted follows: no
                // result message, event or cleanup happens here, and exceptions reach the caller.
                if (techVersion == 2)
                    RestoreWorker2DoWork(this, new DoWorkEventArgs(null));
                else
                    RestoreWorker3DoWork(this, new DoWorkEventArgs(null));
            }
        }
    }

    public void Join()
    {
        // Waits up to about 200 ms (10 tries of 20 ms) for a worker to record its thread; if none
        // did, Join returns without blocking. Otherwise it waits until the work clears the thread.
        for (int i = 0; i < 10 && workerThread == null; i++)
            Thread.Sleep(20);
        // Comparing with the current thread stops a call made from inside a worker from waiting on
        // itself forever.
        while (workerThread != null && workerThread != Thread.CurrentThread)
            Thread.Sleep(20);
    }

    private void restoreWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        // Recorded so Join can wait until this work finishes.
        workerThread = Thread.CurrentThread;
        try
        {
            var restore = new RestoreLegacy();
            // After DoWork returns, a pending cancel sets e.Cancel, so the completion handler
            // shows the cancel message rather than success.
            restore.DoWork(ClearDatabase, backupDs, forMigration, RestoreWorker, dbConnection);
            if (RestoreWorker.CancellationPending)
                e.Cancel = true;
        }
        finally
        {
            workerThread = null;
        }
    }

    private void RestoreWorker2DoWork(object sender, DoWorkEventArgs e)
    {
        workerThread = Thread.CurrentThread;
        try
        {
            var restore = new RestoreLegacy();
            restore.DoWork2(ClearDatabase, forMigration, backupDataStream, zipFile, RestoreWorker2,
                dbConnection);
            // Clearing these fields after a normal return means CleanUpAfterRestore won't close
            // this stream. If DoWork2 throws, they stay set and the stream is closed there.
            backupDataStream = null;
            zipFile = null;

            if (RestoreWorker2.CancellationPending)
                e.Cancel = true;
        }
        finally
        {
            workerThread = null;
        }
    }

    private void RestoreWorker3DoWork(object sender, DoWorkEventArgs e)
    {
        Log?.InfoFormat("restore worker 3 - start for backup file '{0}'.", backupFileName ?? "?");
        
        const string WORKER_NAME = "RestoreWorkerIII";
        // A thread's Name can only be set once, and setting it again throws
        // InvalidOperationException; the null check guards against that on pool threads that
        // already carry a name.
        if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = WORKER_NAME;
        workerThread = Thread.CurrentThread;
        try
        {
        // Marks the restore as in progress and hands the target connection to the user connection
        // before any data is written.
        var connection = ServiceLocator.ObjectFactory.Create<IUserDbConnection>();
        connection.SetRestoreInProgress(true);
        connection.TrySetColibriDbConnection(dbConnection);

        var format = BackupFileType.GetFromFileNameOrDefault(backupFileName);
        // A non-BacPac or unrecognised file name runs the legacy DoWork3 with the stream and zip;
        // a BacPac name instead upgrades the existing database through BacPacUpgradeAsync.
        if (format == null || !format.IsBacPac())
        {
            var restore = new RestoreLegacy();
            restore.DoWork3(ClearDatabase, backupDataStream, zipFile, dbConnection, RestoreWorker3, false, false);
            zipFile = null;
        }
        else
        {
            var progress = RestoreWorker3.TryGetProgress(ServiceLocator.ObjectFactory.CreateLogger<ctrlDatabaseRestore>());
            // .Result blocks this worker thread until the upgrade finishes. A failed result
            // becomes an exception, so RunWorkerCompleted reports it through Error.
            var (success, errorMessage) = Task.Run(() => ColibriDatabase.BacPacUpgradeAsync(dbConnection, oldDatabaseVersion, progress, CancellationToken.None)).Result;
            if (!success)
                throw new Exception(errorMessage);
        }
        
        backupDataStream = null;
        if (RestoreWorker3.CancellationPending)
            e.Cancel = true;
        }
        finally
        {
            workerThread = null;
        }
    }

    #endregion

    private void restoreWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        progressBarRestore.Position = e.ProgressPercentage;
        // A null UserState clears the label rather than showing stale text.
        labelProgressInfo.Text = e.UserState?.ToString() ?? "";
    }

    private void btnRestoreCancel_Click_1(object sender, EventArgs e)
    {
        CancelRestoreWorkers();
    }

    /// <summary>
    /// CancelAsync throws InvalidOperationException unless WorkerSupportsCancellation is true,
    /// which the constructor sets on all three workers.
    /// </summary>
    private void CancelRestoreWorkers()
    {
        RestoreWorker.CancelAsync();
        RestoreWorker2.CancelAsync();
        RestoreWorker3.CancelAsync();
    }

    private void restoreWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs eventArgs)
    {
        // Error is checked before Cancelled, so a worker that both failed and was cancelled is
        // reported as failed.
        if (eventArgs.Error != null)
        {
            MessageBoxHelper.Instance.Warning("RESTORE_FAILED");
            Log?.Fatal("Restore failed.", eventArgs.Error);
            OnEndFailed?.Invoke(null, null);
        }
        else if (eventArgs.Cancelled)
        {
            MessageBoxHelper.Instance.Information("RESTORE_CANCELED", ParentForm);
            OnEndFailed?.Invoke(null, null);
        }
        else
        {
            var restoreString = LiteralsResx.RESTORE_SUCCESSFUL + Environment.NewLine
                                + LiteralsResx.PleaseRestart;
            using (var database = new DatabaseDO())
            {
                // Constraints are checked against the restored database before success is
                // announced; the table read is discarded. OnEndSuccess runs inside the using
                // block, so the DatabaseDO is disposed after its handlers return.
                _ = database.CheckConstraints().Tables[0];
                MessageBoxHelper.Instance.Information(restoreString, ParentForm);
                OnEndSuccess?.Invoke(null, null);
            }
        }

        CleanUpAfterRestore();
    }

    /// <summary>
    /// Resets the restore flag, the buttons, the progress bar and the cursor, and closes a backup
    /// stream that is still held; zipFile is not touched.
    /// </summary>
    private void CleanUpAfterRestore()
    {
        ServiceLocator.ObjectFactory.Create<IUserDbConnection>().SetRestoreInProgress(false);
        btnRestoreCancel.Enabled = false;
        btnRestore.Enabled = true;

        restoreIsWorking = false;
        progressBarRestore.Position = 0;

        if (backupDataStream != null)
        {
            backupDataStream.Close();
            backupDataStream = null;
        }

        Cursor = Cursors.Arrow;
    }

    /// <summary>
    /// Hidden from designer serialization; callers use this to choose the file for PerformRestore
    /// without the dialog.
    /// </summary>
    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility
        .Hidden)]
    public string BackupFileName
    {
        set { backupFileName = value; }
        get { return backupFileName; }
    }

    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility
        .Hidden)]
    public bool ClearDatabase
    {
        set { clearDatabase = value; }
        get { return clearDatabase; }
    }

    /// <summary>
    /// Reads the entry as ASCII and logs the raw text at Info, then splits it on '\n', so lines
    /// ending in CRLF keep their '\r'. A read failure is logged and leaves the array empty. The
    /// result is only logged at Debug and never returned.
    /// </summary>
    private static void GetConstraintsViolationsInfo(ZipFile zipFile, ZipEntry constraintsViolationsEntry)
    {
        var s = zipFile.GetInputStream(constraintsViolationsEntry);
        var constraintsViolations = new string[0];
        try
        {
            var sr = new StreamReader(s, System.Text.Encoding.ASCII);
            var innerStream = sr.ReadToEnd();
            Log?.Info("ctrlDatabaseRestore:GetConstraintViolationInfo\n" + innerStream);
            constraintsViolations = innerStream.Split('\n');
        }
        catch (Exception e)
        {
            Log?.Error("Unpacking of the ConstraintViolationInfo failed", e);
        }

        Log?.Debug(constraintsViolations);
    }
    #endregion
}
