/*
 * A DevExpress user control that creates, restores or upgrades a database on a BackgroundWorker
 * and reports the outcome back on the UI thread. Init must store the settings and connection
 * before the button is clicked, and Load must resolve the services the worker uses. The click
 * starts the worker, whose DoWork picks between a bacpac path and a .cbak path. Each path ends by
 * posting one of the success, already-exists or failure handlers through BeginInvoke. Those
 * handlers show a message, restore the cursor and button, and raise OnEndSuccess or OnEndFailed.
 * The worker and the handlers share state through errorMessage and the fields set by Init.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Persistence.SqlServer;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.Database
{
    public class ctrlDatabaseCreatorStarter : XtraUserControl
    {
        /// <summary>
        /// Fields from here to databaseCreatorStarterMode are written only by Init and read by the
        /// worker thread, so Init has to run before the click.
        /// </summary>
        private bool insertDemoData;
        private bool overWriteIfExist;
        private bool validationOk;
        private string cbakFile;
        private string publisher;
        private string publication;
        private IReadonlyColibriDbConnection dbConnection;
        private DatabaseCreatorStarterMode databaseCreatorStarterMode;
        private readonly BackgroundWorker myWorker;

        /// <summary>
        /// Stays Undefined until Init replaces it, and a non-legacy value sends the worker down the
        /// bacpac path.
        /// </summary>
        private DboSchemaVersionInfo oldDbVersionInfo = DboSchemaVersionInfo.Undefined;

        /// <summary>
        /// Written on the worker thread or in the completion handler just before a failure is
        /// posted, then shown and reset to null by OnDatabaseCreationFailed.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// These four services are resolved in the Load handler, which leaves them null in design
        /// mode or when ServiceLocator has no object factory.
        /// </summary>
        private IColibriDatabaseHelper colibriDatabaseHelper;
        private IDatabaseConnectionService databaseConnectionService;
        private IDemoDatabaseProvider databaseProvider;
        private IColibriLogger log;

        private ProgressBarControl progressBarCreateDb;
        private SimpleButton btnCreate;
        private readonly Container components;

        /// <summary>
        /// All three events are raised with a null sender and null arguments, and btnCreate_Click
        /// does nothing unless OnStart has a subscriber.
        /// </summary>
        public event DatabaseCreatorEventHandler OnStart;

        public event DatabaseCreatorEventHandler OnEndSuccess;

        public event DatabaseCreatorEventHandler OnEndFailed;


        /// <summary>
        /// InitializeComponent wires the button click and the Load handler before the worker
        /// exists, and the worker only gets its handlers afterwards.
        /// </summary>
        public ctrlDatabaseCreatorStarter()
        {
            InitializeComponent();
            myWorker = new BackgroundWorker();
            myWorker.WorkerReportsProgress = true;
            myWorker.WorkerSupportsCancellation = true;
            myWorker.DoWork += myWorker_DoWork;
            myWorker.ProgressChanged += MyWorkerProgressChanged;
            myWorker.RunWorkerCompleted += MyWorkerRunWorkerCompleted;
        }

        /// <summary>
        /// Handles only an exception that escaped DoWork; every normal outcome has already been
        /// posted from inside DoWork. Catching it here matters on the .cbak path, whose restore and
        /// replication steps have no try block.
        /// </summary>
        private void MyWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                errorMessage = e.Error.Message;
                OnDatabaseCreationFailed(sender, e);
            }
        }

        /// <summary>
        /// Only stores its arguments and starts nothing; a later click uses whatever values were
        /// stored last.
        /// </summary>
        public void Init(bool validationOk, bool insertDemoData, bool overWriteIfExist, string cbakFileToUse,
            string publisher, string publication, DboSchemaVersionInfo dboSchemaVersionInfo, IReadonlyColibriDbConnection dbConnection,
            DatabaseCreatorStarterMode mode)
        {
            this.validationOk = validationOk;
            this.insertDemoData = insertDemoData;
            this.overWriteIfExist = overWriteIfExist;
            cbakFile = cbakFileToUse;
            this.publisher = publisher;
            this.publication = publication;
            oldDbVersionInfo = dboSchemaVersionInfo;
            this.dbConnection = dbConnection;
            databaseCreatorStarterMode = mode;
        }

        /// <summary>
        /// Returns the connection passed to Init, because neither worker path replaces it.
        /// </summary>
        public IReadonlyColibriDbConnection LastCreatedConnection
        {
            get { return dbConnection; }
        }

        /// <summary>
        /// Clears the business object cache before anything else. When validation has failed, the
        /// worker never starts and only OnEndFailed is raised.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            ColibriBusinessObjectFactory.ClearCache(false);

            if (OnStart != null)
            {
                OnStart.Invoke(null, null);

                if (validationOk)
                {
                    progressBarCreateDb.Position = 0;
                    progressBarCreateDb.Visible = true;
                    myWorker.RunWorkerAsync();
                }
                else
                {
                    OnEndFailed?.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// Hands the connection to an IUserDbConnection from the factory before either path runs. A
        /// file name whose type cannot be read gives null, which counts as not bacpac. A null
        /// oldDbVersionInfo makes the comparison null rather than false, so it also does not count
        /// as after the break. For example, no demo data, a file that is not bacpac and a legacy
        /// version all lead to the .cbak path.
        /// </summary>
        private void myWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var dbConnectionSetter = ServiceLocator.ObjectFactory.Create<IUserDbConnection>();
            dbConnectionSetter.TrySetColibriDbConnection(dbConnection);

            bool isBacPacBackupFile = BackupFileType.GetFromFileNameOrDefault(cbakFile)?.IsBacPac() ?? false;
            
            // we need bacpac also when the version is not legacy
            bool isAfterMigrationBreak = oldDbVersionInfo?.IsLegacy == false;

            if (insertDemoData || isBacPacBackupFile || isAfterMigrationBreak)
            {
                myWorker_DoWork_Bacpac(sender, e);
            }
            else
            {
                myWorker_DoWork_Cbak(sender, e);
            }
        }

        /// <summary>
        /// Runs on the worker thread and blocks on each async database call with
        /// Task.Run(...).Result. The order is: create the database if it is missing, check restore
        /// permission, clear and restore when there is demo data or a file, then always upgrade
        /// from oldDbVersionInfo. Any failure posts one handler and returns before progress reaches
        /// 100.
        /// </summary>
        private void myWorker_DoWork_Bacpac(object c, DoWorkEventArgs e)
        {
            IColibriDatabaseHelper cdb;

            try
            {
                log.Info($"bacpac worker");

                BeginInvoke(new EventHandler(OnMyWorkerStarts));
                myWorker.ReportProgress(5);
                cdb = ServiceLocator.ObjectFactory.Create<IColibriDatabaseHelper>();
                // An existing database without permission to overwrite stops here. Reaching the
                // restore block below therefore means the database is either new or may be
                // overwritten.
                bool databaseAlreadyExist = cdb.DatabaseExistsBacpac(dbConnection);
                if (databaseAlreadyExist)
                {
                    if (!overWriteIfExist)
                    {
                        BeginInvoke(new EventHandler(OnDatabaseAlreadyExist));
                        return;
                    }    
                }
                else
                {
                    if (!cdb.CreateDatabaseBacpac(dbConnection))
                    {
                        BeginInvoke(new EventHandler(OnDatabaseCreationFailed));
                        return;
                    }
                }

                (bool bacPacRestorePermission, string bacPacRestorePermissionResultText) = Task.Run(() => ColibriDatabase.BacPacRestorePermissionCheckAsync(dbConnection, CancellationToken.None)).Result;
                
                var progress = myWorker.TryGetProgress(ServiceLocator.ObjectFactory.CreateLogger<ctrlDatabaseCreatorStarter>());

                // Clearing happens only when a restore follows, and only after restore permission
                // has been confirmed, so a denied permission leaves existing data untouched.
                if (insertDemoData || !string.IsNullOrEmpty(cbakFile))
                {
                    if (databaseAlreadyExist && !overWriteIfExist)
                    {
                        BeginInvoke(new EventHandler(OnDatabaseAlreadyExist));
                        return;
                    }

                    if (!bacPacRestorePermission)
                    {
                        errorMessage = bacPacRestorePermissionResultText;
                        BeginInvoke(new EventHandler(OnDatabaseCreationFailed));
                        return;
                    }

                    ColibriDatabase.ClearDatabase(dbConnection);
                }

                if (insertDemoData)
                {
                    // A missing demo stream throws into the catch below, so the failure message
                    // becomes "Missing demo db data".
                    var stream = databaseProvider?.DemoData;
                    if (stream == null)
                        throw new Exception("Missing demo db data");

                    if (!bacPacRestorePermission)
                    {
                        errorMessage = bacPacRestorePermissionResultText;
                        BeginInvoke(new EventHandler(OnDatabaseCreationFailed));
                        return;
                    }

                    (bool bacPacRestore, string bacPacRestoreResultText) = Task.Run(() => ColibriDatabase.BacPacRestoreAsync(dbConnection, stream, progress, CancellationToken.None)).Result;

                    if (!bacPacRestore)
                    {
                        errorMessage = bacPacRestoreResultText;
                        BeginInvoke(new EventHandler(OnDatabaseCreationFailed));
                        return;
                    }
                }
                else if (!string.IsNullOrEmpty(cbakFile))
                {
                    (bool bacPacRestore, string bacPacRestoreResultText) = Task.Run(() => ColibriDatabase.BacPacRestoreAsync(dbConnection, cbakFile, progress, CancellationToken.None)).Result;

                    if (!bacPacRestore)
                    {
                        errorMessage = bacPacRestoreResultText;
                        BeginInvoke(new EventHandler(OnDatabaseCreationFailed));
                        return;
                    }
                }

                (bool bacPacUpgrade, string bacPacUpgradeResultText) = Task.Run(() => ColibriDatabase.BacPacUpgradeAsync(dbConnection, oldDbVersionInfo, progress, CancellationToken.None)).Result;

                if (!bacPacUpgrade)
                {
                    errorMessage = bacPacUpgradeResultText;
                    BeginInvoke(new EventHandler(OnDatabaseCreationFailed));
                    return;
                }
                    
            }
            catch (Exception ex)
            {
                // Exceptions raised through .Result arrive wrapped in an AggregateException, so
                // errorMessage then holds the wrapper's message. The persistence manager is also
                // cleared on this path.
                log.Error("bacpac demo db creation failed", ex);
                errorMessage = ex.Message;
                BeginInvoke(new EventHandler(OnDatabaseCreationFailed));

                SelratiaPersistenceManager.Clear();

                return;
            }
            myWorker.ReportProgress(100);
            BeginInvoke(new EventHandler(OnDatabaseCreatedSuccessfully));
        }

        /// <summary>
        /// Progress moves from 10, through 30 (overwrite) or 25 (create), to 40, then follows the
        /// restore workers, and ends at 100.
        /// </summary>
        private void myWorker_DoWork_Cbak(object sender, DoWorkEventArgs e)
        {
            log.Info(".cbak worker");

            BeginInvoke(new EventHandler(OnMyWorkerStarts));
            myWorker.ReportProgress(10);

            // A null or empty cbakFile counts as an empty database here, and only a named file
            // starts the restore block below.
            bool createEmptyDatabase = (!insertDemoData && string.IsNullOrEmpty(cbakFile));

            // A connection that passes the check is taken to mean the database already exists.
            if (databaseConnectionService.CheckConnection(dbConnection, false))
            {
                if (overWriteIfExist)
                {
                    myWorker.ReportProgress(30);
                    // A null result means success, and any other string becomes the failure
                    // message.
                    string msg = ColibriDatabase.OverWriteDatabase(dbConnection, oldDbVersionInfo, createEmptyDatabase);
                    if (msg != null)
                    {
                        errorMessage = msg;
                        BeginInvoke(new EventHandler(OnDatabaseCreationFailed));
                        return;
                    }
                }
                else
                {
                    BeginInvoke(new EventHandler(OnDatabaseAlreadyExist));
                    return;
                }
            }
            else
            {
                myWorker.ReportProgress(25);
                try
                {
                    // A failure to end open SQL processes is only logged, and creation goes ahead.
                    colibriDatabaseHelper.KillSqlProcesses(dbConnection);
                }
                catch (Exception ex)
                {
                    log.Info($@"Killing the database process failed: {ex.Message}");
                }

                // The current app version is passed only when no file will be restored; with a
                // file it stays null.
                var appVersionInfo = String.IsNullOrEmpty(cbakFile) ? DatabaseVersionConstants.CurrentAppVersionInfo : null;
                // Reports failure as a returned exception rather than by throwing, and prefers the
                // user-friendly Reason when one is available.
                var exCreation = colibriDatabaseHelper.CreateNewDatabase(dbConnection, createEmptyDatabase, appVersionInfo);
                if (exCreation != null)
                {
                    errorMessage = (exCreation as IUserFriendlyException)?.Reason ?? exCreation.Message;
                    BeginInvoke(new EventHandler(OnDatabaseCreationFailed));
                    return;
                }
            }
            myWorker.ReportProgress(40);
            // The persistence manager is pointed at the new connection before the restore and
            // replication steps run.
            SelratiaPersistenceManager.Init(dbConnection.ConnectionString);


            if (!string.IsNullOrEmpty(cbakFile))
            {
                // The restore control is used here without being shown, and it runs within this
                // worker. Its three workers feed their progress into this control's bar.
                // ClearDatabase is false because the database was just created or overwritten.
                ctrlDatabaseRestore rc = new ctrlDatabaseRestore();
                rc.Init(true, oldDbVersionInfo, dbConnection);
                rc.BackupFileName = cbakFile;
                rc.ClearDatabase = false;
                rc.RestoreWorker.ProgressChanged += MyWorkerProgressChanged;
                rc.RestoreWorker2.ProgressChanged += MyWorkerProgressChanged;
                rc.RestoreWorker3.ProgressChanged += MyWorkerProgressChanged;
                // Any exception from here on is not caught on this path. The BackgroundWorker then
                // completes with an error, which the completion handler reports as a failure.
                rc.PerformRestore(false);
            }


            // Replication is set up only when both publisher and publication are given, and it
            // runs in the order prepare, subscribe, synchronize.
            if (!string.IsNullOrEmpty(publisher) && !string.IsNullOrEmpty(publication))
            {
                ColibriDatabase.PrepareReplication();
                ColibriDatabase.CreateSubscription(publisher, publication);
                WindowsColibriDatabase.Synchronize(publisher, publication);
            }

            myWorker.ReportProgress(100);
            BeginInvoke(new EventHandler(OnDatabaseCreatedSuccessfully));

        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke, and raises OnStart a second time after the
        /// one raised by the click.
        /// </summary>
        private void OnMyWorkerStarts(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            btnCreate.Enabled = false;
            OnStart?.Invoke(null, null);
        }

        private void OnDatabaseAlreadyExist(object sender, EventArgs e)
        {
            MessageBoxHelper.Instance.Warning("DATABASE_ALREADY_EXIST");
            ResetProgressBar();
            Cursor = Cursors.Arrow;
            btnCreate.Enabled = true;
            OnEndFailed?.Invoke(null, null);
        }

        /// <summary>
        /// Clearing errorMessage after showing it means a later failure with no message of its own
        /// does not repeat this one.
        /// </summary>
        private void OnDatabaseCreationFailed(object sender, EventArgs e)
        {
            MessageBoxHelper.Instance.Warning("DATABASE_CREATION_FAILED", errorMessage);
            errorMessage = null;
            ResetProgressBar();
            Cursor = Cursors.Arrow;
            btnCreate.Enabled = true;
            OnEndFailed?.Invoke(null, null);
        }

        /// <summary>
        /// Any mode other than Creation shows the updated message. Unlike the failure handlers,
        /// this one leaves the progress bar visible at its last position.
        /// </summary>
        private void OnDatabaseCreatedSuccessfully(object sender, EventArgs e)
        {
            string message = databaseCreatorStarterMode == DatabaseCreatorStarterMode.Creation ? LiteralsResx.DATABASE_CREATION_SUCCESSFUL : LiteralsResx.SUCCESSFULLY_UPDATED;
            MessageBoxHelper.Instance.Information(message, ParentForm);
            Cursor = Cursors.Arrow;
            btnCreate.Enabled = true;
            OnEndSuccess?.Invoke(null, null);
        }

        private void ResetProgressBar()
        {
            progressBarCreateDb.Position = 0;
            progressBarCreateDb.Visible = false;
        }

        private void MyWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarCreateDb.Position = e.ProgressPercentage;
        }

        /// <summary>
        /// Returns early in the designer or when no object factory is set up, which leaves the
        /// service fields null.
        /// </summary>
        private void ctrlDatabaseCreatorStarter_Load(object sender, EventArgs e)
        {
            if (DesignMode || ServiceLocator.ObjectFactory == null)
            {
                return;
            }

            colibriDatabaseHelper = ServiceLocator.ObjectFactory.Create<IColibriDatabaseHelper>();
            databaseConnectionService = ServiceLocator.ObjectFactory.Create<IDatabaseConnectionService>();
            databaseProvider = ServiceLocator.ObjectFactory.Create<IDemoDatabaseProvider>();
            log = ServiceLocator.ObjectFactory.Create<IColibriLogger>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout and texts come from the resource file. The Broken style draws the bar as
        /// segments.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ctrlDatabaseCreatorStarter));
            progressBarCreateDb = new ProgressBarControl();
            btnCreate = new SimpleButton();
            ((ISupportInitialize)progressBarCreateDb.Properties).BeginInit();
            SuspendLayout();
            // 
            // progressBarCreateDb
            // 
            resources.ApplyResources(progressBarCreateDb, "progressBarCreateDb");
            progressBarCreateDb.Name = "progressBarCreateDb";
            progressBarCreateDb.Properties.AccessibleDescription = resources.GetString("progressBarCreateDb.Properties.AccessibleDescription");
            progressBarCreateDb.Properties.AccessibleName = resources.GetString("progressBarCreateDb.Properties.AccessibleName");
            progressBarCreateDb.Properties.ProgressViewStyle = ProgressViewStyle.Broken;
            progressBarCreateDb.Properties.StartColor = Color.Empty;
            // 
            // btnCreate
            // 
            resources.ApplyResources(btnCreate, "btnCreate");
            btnCreate.Name = "btnCreate";
            btnCreate.Click += btnCreate_Click;
            // 
            // ctrlDatabaseCreatorStarter
            // 
            resources.ApplyResources(this, "$this");
            Appearance.BackColor = (Color)resources.GetObject("ctrlDatabaseCreatorStarter.Appearance.BackColor");
            Appearance.Options.UseBackColor = true;
            Controls.Add(progressBarCreateDb);
            Controls.Add(btnCreate);
            Name = "ctrlDatabaseCreatorStarter";
            Load += ctrlDatabaseCreatorStarter_Load;
            ((ISupportInitialize)progressBarCreateDb.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
