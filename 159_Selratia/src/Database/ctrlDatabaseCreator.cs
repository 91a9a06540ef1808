/*
 * Provides a WinForms user control where the user picks a SQL Server, database name, credentials
 * and options, and then hands those settings to an embedded starter control that creates the
 * database. On load, a BackgroundWorker fetches the visible server list and merges in the servers
 * of the application's known connections. It posts three UI updates back through BeginInvoke: lock
 * the inputs, bind the list, then unlock the inputs. When the starter raises OnStart, the control
 * validates and normalises the name and builds a connection. It then calls the starter's Init, and
 * the starter's end events are relayed as this control's own OnSuccess or OnFailed. A hidden
 * button, shown only when Ctrl is held during construction, drops the named database after a
 * password prompt.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Data.SqlClient;
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Selratia.Database
{
    /// <summary>
    /// Hosts the input fields and the ctrlDatabaseCreatorStarter child, and tracks whether a
    /// creation run is in progress so the host can query IsCreating.
    /// </summary>
    public class ctrlDatabaseCreator : XtraUserControl
    {
        /// <summary>
        /// Stays null in the designer, because the constructor returns before creating it; every
        /// use goes through ?. for that reason.
        /// </summary>
        private readonly IColibriLogger? log;

        /// <summary>
        /// Set true when the starter raises OnStart and set false only by the starter's success or
        /// failure handlers.
        /// </summary>
        private bool isWorking;
        /// <summary>
        /// Used only to fetch the server list off the UI thread; its DoWork reaches the UI solely
        /// through BeginInvoke.
        /// </summary>
        private readonly BackgroundWorker myWorker;

        #region Controls

        #region Events

        /// <summary>
        /// Raised only by the cancel button's click handler.
        /// </summary>
        public event DatabaseCreatorEventHandler? OnCancel;
        public event DatabaseCreatorEventHandler? OnFailed;
        public event DatabaseCreatorEventHandler? OnSuccess;

        #endregion

        #endregion

        #region Ctor

        /// <summary>
        /// Builds the designer layout first, because every later line touches controls that
        /// InitializeComponent creates.
        /// </summary>
        public ctrlDatabaseCreator()
        {
            this.InitializeComponent();
            // the server name must not be translated....
            LiteralsService.UntranslateLookUpEdits(this, this.lookUpEditDatabaseServer);

            // These defaults are the same pair that GetValidDbConnection checks for, so leaving
            // them untouched takes the preset-credentials branch there.
            this.textEditUserIDsa.Text = "sa";
            this.textEditPassword.Text = "<sa-password>";

            // Progress and cancellation are enabled, but DoWork never reports progress or checks
            // for cancellation.
            this.myWorker = new BackgroundWorker();
            this.myWorker.WorkerReportsProgress = true;
            this.myWorker.WorkerSupportsCancellation = true;
            this.myWorker.DoWork += this.myWorker_DoWork;

            // drop db
            // only shown when the control key is held
            this.simpleButtonDropDb.Visible = ((ModifierKeys & Keys.Control) == Keys.Control);

            if (this.DesignMode)
            {
                return;
            }

            // Resolved after the DesignMode check, so the designer never calls ServiceLocator.
            this.log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(ctrlDatabaseCreator));
        }

        #endregion

        #region properties
        /// <summary>
        /// Exposes the cancel button so a hosting form can assign it as its cancel button; the
        /// designer sets its DialogResult to Cancel.
        /// </summary>
        public IButtonControl CloseButton
        {
            get
            {
                return this.btnCancel;
            }
        }

        /// <summary>
        /// Reads isWorking, which is true between the starter's OnStart and its OnEndSuccess or
        /// OnEndFailed.
        /// </summary>
        public bool IsCreating
        {
            get
            {
                return this.isWorking;
            }
        }

        #endregion

        #region Methods

        #region Events

        // Called on the main thread via BeginInvoke, after the worker thread
        // has fetched the SQL server list.
        private void OnServerListChanged(object? sender, EventArgs e)
        {
            // serverList is assigned on the worker thread before this handler is queued, so the
            // data it binds here is the merged list.
            if (this.serverList != null)
            {
                lookUpEditDatabaseServer.Properties.DataSource = this.serverList.SqlServer;
            }

            lookUpEditDatabaseServer.Properties.ValueMember = "Name";
            lookUpEditDatabaseServer.Properties.DisplayMember = "Name";

            // Rebuilds the lookup columns from the new DataSource after ValueMember and
            // DisplayMember are set.
            this.lookUpEditDatabaseServer.Properties.PopulateColumns();

            if (this.serverList != null && this.serverList.SqlServer.Count > 0)
            {
                // Preselects the first row, and uses "" when that row's name is null.
                this.lookUpEditDatabaseServer.EditValue = this.serverList.SqlServer[0].IsNameNull() ? "" : this.serverList.SqlServer[0].Name;
            }

            this.lookUpEditDatabaseServer.Enabled = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so every control change is queued through BeginInvoke. The
        /// three queued calls run in order: lock the inputs, bind the list, unlock the inputs.
        /// </summary>
        private void myWorker_DoWork(object? sender, DoWorkEventArgs e)
        {
            // BeginInvoke queues the UI update on the message loop and returns immediately
            this.BeginInvoke(new EventHandler(this.OnMyWorkerStarts));

            // Falls back to an empty dataset, so the loops below and OnServerListChanged never see
            // a null list from a failed scan.
            this.serverList = WindowsColibriDatabase.GetSeverNameList() ?? new SqlServerListDS();

            // A failure while reading the application's connections is logged and swallowed, so
            // the scanned list is still shown.
            try
            {
                var c = ServiceLocator.ObjectFactory.Create<IApplicationRichClient>().Connections;
                if (c != null)
                {
                    foreach (var connection in c)
                    {
                        var server = connection.Server;
                        var exist = false;
                        // Linear case-insensitive search using the current culture, with a null
                        // name treated as "". For example, a connection to "srv01" is skipped when
                        // the scan already returned "SRV01".
                        for (var i = 0; !exist && i < this.serverList.SqlServer.Count; i++)
                        {
                            if (string.Equals((this.serverList.SqlServer[i].IsNameNull() ? "" : this.serverList.SqlServer[i].Name), server, System.StringComparison.CurrentCultureIgnoreCase))
                            {
                                exist = true;
                            }
                        }

                        if (!exist)
                        {
                            this.serverList.SqlServer.AddSqlServerRow(connection.Server);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.log?.Error(ex);
            }

            this.BeginInvoke(new EventHandler(this.OnServerListChanged));

            // OnMyWorkerEnds restores all controls to their normal state.
            this.BeginInvoke(new EventHandler(this.OnMyWorkerEnds));
        }
        
        /// <summary>
        /// Disables every input, including the replication fields, while the list is fetched.
        /// </summary>
        private void OnMyWorkerStarts(object? sender, EventArgs e) 
        {
            this.Cursor = Cursors.WaitCursor;
            this.lookUpEditDatabaseServer.Enabled = false;
            this.textEditUserIDsa.Enabled = false;
            this.textEditPassword.Enabled = false;
            this.textEditDatabaseName.Enabled = false;
            this.checkWithDemoData.Enabled = false;
            this.checkOverWrite.Enabled = false;
            this.checkEditUseSQLAuthentication.Enabled = false;
            this.textEditPublisher.Enabled = false;
            this.textEditPublication.Enabled = false;            
        }

        // Called via BeginInvoke when the fetch completes. Restores all controls to
        // their normal state. Cursor is returned to Arrow here, matching the
        // Cursor = WaitCursor set in OnMyWorkerStarts.
        private void OnMyWorkerEnds(object? sender, EventArgs e)
        {
            // Resets the cursor to Arrow, matching the WaitCursor set in OnMyWorkerStarts.
            this.Cursor = Cursors.Arrow;
            this.lookUpEditDatabaseServer.Enabled = true;
            // Called directly instead of enabling the user and password fields, so they follow the
            // SQL-authentication checkbox.
            this.checkEditUseSQLAuthentication_CheckedChanged(null, null);
            this.textEditDatabaseName.Enabled = true;
            this.checkWithDemoData.Enabled = true;
            this.checkOverWrite.Enabled = true;
            this.checkEditUseSQLAuthentication.Enabled = true;
            this.lookUpEditDatabaseServer.Focus();
        }     

        /// <summary>
        /// Starts the fetch on Load rather than in the constructor, so the control has a handle for
        /// the BeginInvoke calls in DoWork.
        /// </summary>
        private void ctrlDatabaseCreator_Load(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {
                this.myWorker.RunWorkerAsync(this.serverList);
            }
        }

        /// <summary>
        /// Lets the user type a server that the scan did not find. The trimmed text is added as a
        /// new row, and Handled tells the lookup to accept it; blank or whitespace-only text is
        /// left unhandled.
        /// </summary>
        private void lookUpEditDatabaseServer_ProcessNewValue(object? sender, ProcessNewValueEventArgs eventArgs)
        {
            if (eventArgs.DisplayValue != null)
            {
                var serverName = eventArgs.DisplayValue.ToString()?.Trim();

                if (!string.IsNullOrEmpty(serverName))
                {
                    this.serverList.SqlServer.AddSqlServerRow(serverName);

                    eventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles the starter's start request. It validates the form, sets okToCreateDatabase, and
        /// always calls Init with that flag, so the starter decides what to do when validation
        /// fails.
        /// </summary>
        private void ctrlDatabaseCreatorStarter1_OnStart(object? sender, EventArgs e)
        {
            var okToCreateDatabase = false;

            // The cancel button stays enabled unless validation passes. Either end handler enables
            // it again.
            this.btnCancel.Enabled = true;

            this.isWorking = true;

            // valid database name
            var coliDbHelperDbName = this.textEditDatabaseName.Text.Trim().Replace("-", "");
            // Hyphens are removed and whitespace is trimmed, so " Shop-Main " becomes "ShopMain"
            // and is written back to the field.
            this.log?.DebugFormat("Replace db name with valid value '{0}'.", coliDbHelperDbName);

            // update db name field - always
            this.textEditDatabaseName.Text = coliDbHelperDbName;

            // The checks run in order and only the first failure is reported: empty name, then bad
            // characters, then a missing backup file.
            if (coliDbHelperDbName.Length == 0)
            {
                MessageBoxHelper.Instance.Warning("ENTER_DATABASE_NAME");
                this.textEditDatabaseName.Focus();
            }
            // 210423-15 Detect invalid name
            else if (Regex.IsMatch(coliDbHelperDbName, @"[\s\W]", RegexOptions.IgnoreCase)
                || Regex.IsMatch(coliDbHelperDbName, @"^[0-9]", RegexOptions.IgnoreCase))
            {
                MessageBoxHelper.Instance.Warning("ENTER_VALID_DATABASE_NAME");
                this.textEditDatabaseName.Focus();
            }
            else if (this.checkEditUseCBAK.Checked && !File.Exists(this.buttonEditBackupFile.Text))
            {
                MessageBoxHelper.Instance.Warning("ENTER_BACKUPFILE_NAME");
                this.textEditDatabaseName.Focus();
            }
            else
            {
                okToCreateDatabase = true;

                //block the cancel button
                this.btnCancel.Enabled = false;
            }

            // wait for the sub-process tasks that are required for login to finish
            var simpleAppState = ServiceLocator.ObjectFactory.Create<IApplicationRichClient>();
            if (simpleAppState.RequiredForLoginSubProcessTasks is not null)
            {
                Task.Run(() => simpleAppState.RequiredForLoginSubProcessTasks).Wait();
            }

            var newConnection = this.GetValidDbConnection(coliDbHelperDbName);
            // Casts EditValue to bool, so these checkboxes must hold a boolean value rather than
            // null.
            var withDemoData = (bool)this.checkWithDemoData.EditValue;
            var overWrite = (bool)this.checkOverWrite.EditValue;

            // Replication settings and the backup path are passed as null unless their checkboxes
            // are ticked, even if text remains in those fields.
            string? replicationPublisher = this.checkEditReplication.Checked ? this.textEditPublisher.Text : null;
            string? replicationPublicationName = this.checkEditReplication.Checked ? this.textEditPublication.Text : null;
            string? backupFile = this.checkEditUseCBAK.Checked ? this.buttonEditBackupFile.Text : null;
            this.ctrlDatabaseCreatorStarter.Init(okToCreateDatabase, withDemoData, overWrite, backupFile, replicationPublisher, replicationPublicationName, null, newConnection, DatabaseCreatorStarterMode.Creation);
        }

        /// <summary>
        /// Empty under Windows authentication, which sends GetValidDbConnection to its general
        /// branch with empty credentials.
        /// </summary>
        private string SqlUserId
        {
            get
            {
                return !this.checkEditUseSQLAuthentication.Checked ? "" : this.textEditUserIDsa.Text;
            }
        }

        private string SqlUserPassword
        {
            get
            {
                return !this.checkEditUseSQLAuthentication.Checked ? "" : this.textEditPassword.Text;
            }
        }

        private bool Encrypt
        {
            get
            {
                return this.checkEditEncryptConnection.Checked;
            }
        }
        
        private bool TrustServerCertificate
        {
            get
            {
                return this.checkEditTrustServerCertificate.Checked;
            }
        }

        /// <summary>
        /// A trusted connection is used exactly when SQL authentication is unchecked.
        /// </summary>
        private DatabaseConnectionTypeSafe ConnectionType
        {
            get
            {
                return DatabaseConnectionTypeSafe.FromIsTrusted(!this.checkEditUseSQLAuthentication.Checked);
            }
        }

        /// <summary>
        /// Forwards to the starter, so the value reflects only the starter's most recent run.
        /// </summary>
        public IReadonlyColibriDbConnection? LastCreatedConnection
        {
            get
            {
                return this.ctrlDatabaseCreatorStarter.LastCreatedConnection;
            }
        }

        private void btnCancel_Click(object? sender, EventArgs e)
        {
            if (this.OnCancel != null)
            {
                this.OnCancel(this, e);
            }
        }

        /// <summary>
        /// Clears the busy flag and re-enables cancel before notifying listeners, so a handler
        /// reading IsCreating sees false.
        /// </summary>
        private void CtrlDatabaseCreatorStarter_OnEndFailed(object? sender, EventArgs e)
        {
            this.btnCancel.Enabled = true;

            this.isWorking = false;
            if (this.OnFailed != null)
            {
                this.OnFailed(this, e);
            }
        }

        private void CtrlDatabaseCreatorStarter_OnEndSuccess(object? sender, EventArgs e)
        {
            this.btnCancel.Enabled = true;

            this.isWorking = false;
            if (this.OnSuccess != null)
            {
                this.OnSuccess(this, e);
            }
        }

        /// <summary>
        /// The filter combines both backup types, and FilterIndex 1 selects the first entry
        /// (WinForms filter indices start at 1).
        /// </summary>
        private void buttonEditBackupFile_ButtonClick(object? sender, ButtonPressedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = "";
            dialog.ValidateNames = true;
            dialog.Title = LiteralsResx.OPEN_BACKUP_FILE;
            dialog.Filter = BackupFileType.GetCombinedFileSelectionFilter([
                BackupFileType.ColibriBackup,
                BackupFileType.BacPacDataTierApplication
            ]);
            dialog.FilterIndex = 1;
            dialog.DefaultExt = "*" + BackupFileType.ColibriBackup.FileExtension;
            dialog.CheckPathExists = true;
            dialog.CheckFileExists = true;
            if (DialogResult.OK == dialog.ShowDialog(this))
            {
                this.buttonEditBackupFile.Text = dialog.FileName;
                // Ticking this box unchecks demo data through checkEditUseCBAK_CheckedChanged.
                this.checkEditUseCBAK.Checked = true;
                if (this.textEditDatabaseName.Text.Length == 0)
                {
                    // Fills an empty name field with the file name minus its extension, so a file
                    // named Shop with any extension yields "Shop".
                    this.textEditDatabaseName.Text = Path.GetFileNameWithoutExtension(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Demo data and restoring from a backup are kept mutually exclusive; each CheckedChanged
        /// handler clears the other box.
        /// </summary>
        private void checkWithDemoData_CheckedChanged(object? sender, EventArgs e)
        {
            if (this.checkWithDemoData.Checked)
            {
                this.checkEditUseCBAK.Checked = false;
            }
        }

        private void checkEditUseCBAK_CheckedChanged(object? sender, EventArgs e)
        {
            if (this.checkEditUseCBAK.Checked)
            {
                this.checkWithDemoData.Checked = false;
            }
        }

        private void checkEditUseSQLAuthentication_CheckedChanged(object? sender, EventArgs e)
        {
            this.textEditUserIDsa.Enabled = this.checkEditUseSQLAuthentication.Checked;
            this.textEditPassword.Enabled = this.checkEditUseSQLAuthentication.Checked;
        }

        private void checkEditReplication_CheckedChanged(object? sender, EventArgs e)
        {
            this.textEditPublisher.Enabled = this.checkEditReplication.Checked;
            this.textEditPublication.Enabled = this.checkEditReplication.Checked;
        }
        
        #endregion

        /// <summary>
        /// Requires the prompted password to equal the password field before it connects, and logs
        /// the Windows user for each attempt and outcome.
        /// </summary>
        private void simpleButtonDropDb_Click(object sender, EventArgs e)
        {
            try
            {
                var windowsUser = WindowsIdentity.GetCurrent().Name;

                var pp = new ProvidePassword();
                // A cancelled dialog with a matching password returns without logging; a mismatch
                // is logged whether or not the dialog was confirmed.
                if (pp.ShowDialog() != DialogResult.OK || pp.SaPassword != this.textEditPassword.Text)
                {
                    if (pp.SaPassword != this.textEditPassword.Text)
                    {
                        this.log?.Info("Windows user " + windowsUser + " failed to drop DB " + this.textEditDatabaseName.Text);
                    }

                    return;
                }

                // Always uses SQL authentication with the typed user, whatever the authentication
                // checkbox says.
                var conStr = new SqlConnectionStringBuilder();
                conStr.DataSource = this.lookUpEditDatabaseServer.Text;
                conStr.InitialCatalog = this.textEditDatabaseName.Text;
                conStr.Password = pp.SaPassword;
                conStr.UserID = this.textEditUserIDsa.Text;
                conStr.IntegratedSecurity = false;
            
                this.log?.Info("Windows user " + windowsUser + " starting to drop DB " + this.textEditDatabaseName.Text);
            
                using (var con = new SqlConnection(conStr.ConnectionString))
                {
                    con.Open();
                    // Switches to master, because a database cannot be dropped while the session
                    // is using it. SINGLE_USER WITH ROLLBACK IMMEDIATE ends other sessions so the
                    // DROP is not blocked, and QUOTENAME brackets the parameter value before it is
                    // placed in the dynamic SQL.
                    using (var scmd = new SqlCommand("USE master;\r\nDECLARE @closeConns nvarchar(max) =\r\n'ALTER DATABASE ' + QUOTENAME(@dbName) + ' SET SINGLE_USER WITH ROLLBACK IMMEDIATE;' \r\nEXEC (@closeConns)\r\n\r\nDECLARE @dropCommand nvarchar(max) = 'DROP DATABASE ' + QUOTENAME(@dbName);\r\nEXEC (@dropCommand)", con))
                    {
                        scmd.Parameters.Add(new SqlParameter("@dbName", this.textEditDatabaseName.Text));
                        scmd.ExecuteNonQuery();
                    
                        this.log?.Info("Windows user " + windowsUser + " dropped DB " + this.textEditDatabaseName.Text);
                    
                        MessageBoxHelper.Instance.Information("DB was dropped");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.Error("Drop of database failed." + Environment.NewLine + ex.Message);
                this.log?.Error(ex);
            }
        }
        
        /// <summary>
        /// When the credentials equal either preset pair, both the admin and client slots get the
        /// preset pairs. Otherwise the typed user and password fill both slots; under Windows
        /// authentication both are empty.
        /// </summary>
        private ColibriDatabaseConnection GetValidDbConnection(string dbName)
        {
            var datasetConnectionFactory = ServiceLocator.ObjectFactory.Create<IColibriDbConnectionFactory>();

            var serverName = this.lookUpEditDatabaseServer.Text;
            var sqlUserId = this.SqlUserId;
            var sqlUserPassword = this.SqlUserPassword;
            var connectionType = this.ConnectionType;

            var encrypt = this.Encrypt;
            var trustServerCertificate = this.TrustServerCertificate;
            if ((sqlUserId == "sa" && sqlUserPassword == "<sa-password>")
                || (sqlUserId == "ColibriClient" && sqlUserPassword == "<client-password>"))
            {
                return datasetConnectionFactory.Create(serverName, dbName, connectionType, "sa", "<sa-password>", "ColibriClient", "<client-password>", encrypt, trustServerCertificate, null, null, null);
            }

            return datasetConnectionFactory.Create(serverName, dbName, connectionType, sqlUserId, sqlUserPassword, sqlUserId, sqlUserPassword, encrypt, trustServerCertificate, null, null, null);
        }
        
        /// <summary>
        /// Disposes the designer container; the child controls are disposed through base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

         #region Designer Code

        #region Fields

        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl label1;
        protected DevExpress.XtraEditors.LookUpEdit lookUpEditDatabaseServer;
        private DevExpress.XtraEditors.TextEdit textEditDatabaseName;
        private DevExpress.XtraEditors.TextEdit textEditPassword;
        private DevExpress.XtraEditors.TextEdit textEditUserIDsa;
        /// <summary>
        /// Written by the worker thread and the ProcessNewValue handler, and read on the UI thread
        /// after the worker queues OnServerListChanged.
        /// </summary>
        private SqlServerListDS serverList;
        private DevExpress.XtraEditors.CheckEdit checkWithDemoData;
        private DevExpress.XtraEditors.CheckEdit checkOverWrite;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        /// <summary>
        /// Child control that performs the creation; its OnStart, OnEndSuccess and OnEndFailed
        /// events are wired to this control's handlers in InitializeComponent.
        /// </summary>
        private ctrlDatabaseCreatorStarter ctrlDatabaseCreatorStarter;
        private readonly System.ComponentModel.Container? components = null;
        private DevExpress.XtraEditors.CheckEdit checkEditUseCBAK;
        private DevExpress.XtraEditors.ButtonEdit buttonEditBackupFile;
        private DevExpress.XtraEditors.CheckEdit checkEditUseSQLAuthentication;
        private DevExpress.XtraEditors.CheckEdit checkEditReplication;
        private TextEdit textEditPublisher;
        private LabelControl labelControlPublisher;
        private LabelControl labelControlPublication;
        private TextEdit textEditPublication;
        private DevExpress.XtraEditors.SimpleButton simpleButtonDropDb;
        private DevExpress.XtraEditors.CheckEdit checkEditEncryptConnection;
        private DevExpress.XtraEditors.CheckEdit checkEditTrustServerCertificate;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraEditors.LabelControl labelNetProfilerMode;
        private DevExpress.XtraEditors.LabelControl labelFlashMode;
        private DevExpress.XtraEditors.LabelControl labelLensPosition;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        #endregion

        /// <summary>
        /// Designer layout. Beyond positioning, it wires the Load, CheckedChanged, ButtonClick,
        /// ProcessNewValue and starter event handlers that drive this control. BeginInit/EndInit
        /// and Suspend/ResumeLayout bracket the property changes so they are applied as one batch.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlDatabaseCreator));
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.lookUpEditDatabaseServer = new DevExpress.XtraEditors.LookUpEdit();
            this.textEditDatabaseName = new DevExpress.XtraEditors.TextEdit();
            this.textEditPassword = new DevExpress.XtraEditors.TextEdit();
            this.textEditUserIDsa = new DevExpress.XtraEditors.TextEdit();
            this.checkWithDemoData = new DevExpress.XtraEditors.CheckEdit();
            this.checkOverWrite = new DevExpress.XtraEditors.CheckEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditUseCBAK = new DevExpress.XtraEditors.CheckEdit();
            this.buttonEditBackupFile = new DevExpress.XtraEditors.ButtonEdit();
            this.checkEditUseSQLAuthentication = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditReplication = new DevExpress.XtraEditors.CheckEdit();
            this.textEditPublisher = new DevExpress.XtraEditors.TextEdit();
            this.labelControlPublisher = new DevExpress.XtraEditors.LabelControl();
            this.labelControlPublication = new DevExpress.XtraEditors.LabelControl();
            this.textEditPublication = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonDropDb = new DevExpress.XtraEditors.SimpleButton();
            this.ctrlDatabaseCreatorStarter = new Selratia.Database.ctrlDatabaseCreatorStarter();
            this.checkEditEncryptConnection = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditTrustServerCertificate = new DevExpress.XtraEditors.CheckEdit();
            this.xtraTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.labelNetProfilerMode = new DevExpress.XtraEditors.LabelControl();
            this.labelFlashMode = new DevExpress.XtraEditors.LabelControl();
            this.labelLensPosition = new DevExpress.XtraEditors.LabelControl();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditDatabaseServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDatabaseName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserIDsa.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWithDemoData.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkOverWrite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseCBAK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditBackupFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseSQLAuthentication.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditReplication.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPublisher.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPublication.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEncryptConnection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditTrustServerCertificate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).BeginInit();
            this.xtraTabControl.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.xtraTabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lookUpEditDatabaseServer
            // 
            resources.ApplyResources(this.lookUpEditDatabaseServer, "lookUpEditDatabaseServer");
            this.lookUpEditDatabaseServer.Name = "lookUpEditDatabaseServer";
            this.lookUpEditDatabaseServer.Properties.AccessibleDescription = resources.GetString("lookUpEditDatabaseServer.Properties.AccessibleDescription");
            this.lookUpEditDatabaseServer.Properties.AccessibleName = resources.GetString("lookUpEditDatabaseServer.Properties.AccessibleName");
            this.lookUpEditDatabaseServer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditDatabaseServer.Properties.Buttons"))))}
            );
            this.lookUpEditDatabaseServer.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEditDatabaseServer.Properties.Columns"), resources.GetString("lookUpEditDatabaseServer.Properties.Columns1")),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEditDatabaseServer.Properties.Columns2"), resources.GetString("lookUpEditDatabaseServer.Properties.Columns3"))});
            this.lookUpEditDatabaseServer.Properties.NullText = resources.GetString("lookUpEditDatabaseServer.Properties.NullText");
            this.lookUpEditDatabaseServer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.lookUpEditDatabaseServer.Properties.ValidateOnEnterKey = true;
            this.lookUpEditDatabaseServer.ProcessNewValue += new DevExpress.XtraEditors.Controls.ProcessNewValueEventHandler(this.lookUpEditDatabaseServer_ProcessNewValue);
            // 
            // textEditDatabaseName
            // 
            resources.ApplyResources(this.textEditDatabaseName, "textEditDatabaseName");
            this.textEditDatabaseName.Name = "textEditDatabaseName";
            this.textEditDatabaseName.Properties.AccessibleDescription = resources.GetString("textEditDatabaseName.Properties.AccessibleDescription");
            this.textEditDatabaseName.Properties.AccessibleName = resources.GetString("textEditDatabaseName.Properties.AccessibleName");
            // 
            // textEditPassword
            // 
            resources.ApplyResources(this.textEditPassword, "textEditPassword");
            this.textEditPassword.Name = "textEditPassword";
            this.textEditPassword.Properties.AccessibleDescription = resources.GetString("textEditPassword.Properties.AccessibleDescription");
            this.textEditPassword.Properties.AccessibleName = resources.GetString("textEditPassword.Properties.AccessibleName");
            this.textEditPassword.Properties.PasswordChar = '*';
            // 
            // textEditUserIDsa
            // 
            resources.ApplyResources(this.textEditUserIDsa, "textEditUserIDsa");
            this.textEditUserIDsa.Name = "textEditUserIDsa";
            this.textEditUserIDsa.Properties.AccessibleDescription = resources.GetString("textEditUserIDsa.Properties.AccessibleDescription");
            this.textEditUserIDsa.Properties.AccessibleName = resources.GetString("textEditUserIDsa.Properties.AccessibleName");
            // 
            // checkWithDemoData
            // 
            resources.ApplyResources(this.checkWithDemoData, "checkWithDemoData");
            this.checkWithDemoData.Name = "checkWithDemoData";
            this.checkWithDemoData.Properties.AccessibleDescription = resources.GetString("checkWithDemoData.Properties.AccessibleDescription");
            this.checkWithDemoData.Properties.AccessibleName = resources.GetString("checkWithDemoData.Properties.AccessibleName");
            this.checkWithDemoData.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.checkWithDemoData.Properties.Caption = resources.GetString("checkWithDemoData.Properties.Caption");
            this.checkWithDemoData.CheckedChanged += new System.EventHandler(this.checkWithDemoData_CheckedChanged);
            // 
            // checkOverWrite
            // 
            resources.ApplyResources(this.checkOverWrite, "checkOverWrite");
            this.checkOverWrite.Name = "checkOverWrite";
            this.checkOverWrite.Properties.AccessibleDescription = resources.GetString("checkOverWrite.Properties.AccessibleDescription");
            this.checkOverWrite.Properties.AccessibleName = resources.GetString("checkOverWrite.Properties.AccessibleName");
            this.checkOverWrite.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.checkOverWrite.Properties.Caption = resources.GetString("checkOverWrite.Properties.Caption");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // checkEditUseCBAK
            // 
            resources.ApplyResources(this.checkEditUseCBAK, "checkEditUseCBAK");
            this.checkEditUseCBAK.Name = "checkEditUseCBAK";
            this.checkEditUseCBAK.Properties.AccessibleDescription = resources.GetString("checkEditUseCBAK.Properties.AccessibleDescription");
            this.checkEditUseCBAK.Properties.AccessibleName = resources.GetString("checkEditUseCBAK.Properties.AccessibleName");
            this.checkEditUseCBAK.Properties.Caption = resources.GetString("checkEditUseCBAK.Properties.Caption");
            this.checkEditUseCBAK.CheckedChanged += new System.EventHandler(this.checkEditUseCBAK_CheckedChanged);
            // 
            // buttonEditBackupFile
            // 
            resources.ApplyResources(this.buttonEditBackupFile, "buttonEditBackupFile");
            this.buttonEditBackupFile.Name = "buttonEditBackupFile";
            this.buttonEditBackupFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditBackupFile.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.buttonEditBackupFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditBackupFile_ButtonClick);
            // 
            // checkEditUseSQLAuthentication
            // 
            resources.ApplyResources(this.checkEditUseSQLAuthentication, "checkEditUseSQLAuthentication");
            this.checkEditUseSQLAuthentication.Name = "checkEditUseSQLAuthentication";
            this.checkEditUseSQLAuthentication.Properties.AccessibleDescription = resources.GetString("checkEditUseSQLAuthentication.Properties.AccessibleDescription");
            this.checkEditUseSQLAuthentication.Properties.AccessibleName = resources.GetString("checkEditUseSQLAuthentication.Properties.AccessibleName");
            this.checkEditUseSQLAuthentication.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.checkEditUseSQLAuthentication.Properties.Caption = resources.GetString("checkEditUseSQLAuthentication.Properties.Caption");
            this.checkEditUseSQLAuthentication.CheckedChanged += new System.EventHandler(this.checkEditUseSQLAuthentication_CheckedChanged);
            // 
            // checkEditReplication
            // 
            resources.ApplyResources(this.checkEditReplication, "checkEditReplication");
            this.checkEditReplication.Name = "checkEditReplication";
            this.checkEditReplication.Properties.Caption = resources.GetString("checkEditReplication.Properties.Caption");
            this.checkEditReplication.CheckedChanged += new System.EventHandler(this.checkEditReplication_CheckedChanged);
            // 
            // textEditPublisher
            // 
            resources.ApplyResources(this.textEditPublisher, "textEditPublisher");
            this.textEditPublisher.Name = "textEditPublisher";
            // 
            // labelControlPublisher
            // 
            resources.ApplyResources(this.labelControlPublisher, "labelControlPublisher");
            this.labelControlPublisher.Name = "labelControlPublisher";
            // 
            // labelControlPublication
            // 
            resources.ApplyResources(this.labelControlPublication, "labelControlPublication");
            this.labelControlPublication.Name = "labelControlPublication";
            // 
            // textEditPublication
            // 
            resources.ApplyResources(this.textEditPublication, "textEditPublication");
            this.textEditPublication.Name = "textEditPublication";
            // 
            // simpleButtonDropDb
            // 
            resources.ApplyResources(this.simpleButtonDropDb, "simpleButtonDropDb");
            this.simpleButtonDropDb.Name = "simpleButtonDropDb";
            this.simpleButtonDropDb.Click += new System.EventHandler(this.simpleButtonDropDb_Click);
            // 
            // ctrlDatabaseCreatorStarter
            // 
            resources.ApplyResources(this.ctrlDatabaseCreatorStarter, "ctrlDatabaseCreatorStarter");
            this.ctrlDatabaseCreatorStarter.Name = "ctrlDatabaseCreatorStarter";
            this.ctrlDatabaseCreatorStarter.OnStart += new Selratia.Database.DatabaseCreatorEventHandler(this.ctrlDatabaseCreatorStarter1_OnStart);
            this.ctrlDatabaseCreatorStarter.OnEndSuccess += new Selratia.Database.DatabaseCreatorEventHandler(this.CtrlDatabaseCreatorStarter_OnEndSuccess);
            this.ctrlDatabaseCreatorStarter.OnEndFailed += new Selratia.Database.DatabaseCreatorEventHandler(this.CtrlDatabaseCreatorStarter_OnEndFailed);
            // 
            // checkEditEncryptConnection
            // 
            resources.ApplyResources(this.checkEditEncryptConnection, "checkEditEncryptConnection");
            this.checkEditEncryptConnection.Name = "checkEditEncryptConnection";
            this.checkEditEncryptConnection.Properties.AccessibleDescription = resources.GetString("checkEditEncryptConnection.Properties.AccessibleDescription");
            this.checkEditEncryptConnection.Properties.AccessibleName = resources.GetString("checkEditEncryptConnection.Properties.AccessibleName");
            this.checkEditEncryptConnection.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.checkEditEncryptConnection.Properties.Caption = resources.GetString("checkEditEncryptConnection.Properties.Caption");
            // 
            // checkEditTrustServerCertificate
            // 
            resources.ApplyResources(this.checkEditTrustServerCertificate, "checkEditTrustServerCertificate");
            this.checkEditTrustServerCertificate.Name = "checkEditTrustServerCertificate";
            this.checkEditTrustServerCertificate.Properties.AccessibleDescription = resources.GetString("checkEditTrustServerCertificate.Properties.AccessibleDescription");
            this.checkEditTrustServerCertificate.Properties.AccessibleName = resources.GetString("checkEditTrustServerCertificate.Properties.AccessibleName");
            this.checkEditTrustServerCertificate.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.checkEditTrustServerCertificate.Properties.Caption = resources.GetString("checkEditTrustServerCertificate.Properties.Caption");
            // 
            // xtraTabControl
            // 
            resources.ApplyResources(this.xtraTabControl, "xtraTabControl");
            this.xtraTabControl.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.xtraTabControl.Appearance.Options.UseBackColor = true;
            this.xtraTabControl.Name = "xtraTabControl";
            this.xtraTabControl.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.labelNetProfilerMode);
            this.xtraTabPage1.Controls.Add(this.ctrlDatabaseCreatorStarter);
            this.xtraTabPage1.Controls.Add(this.simpleButtonDropDb);
            this.xtraTabPage1.Controls.Add(this.btnCancel);
            this.xtraTabPage1.Controls.Add(this.buttonEditBackupFile);
            this.xtraTabPage1.Controls.Add(this.labelFlashMode);
            this.xtraTabPage1.Controls.Add(this.checkEditUseCBAK);
            this.xtraTabPage1.Controls.Add(this.checkEditUseSQLAuthentication);
            this.xtraTabPage1.Controls.Add(this.labelLensPosition);
            this.xtraTabPage1.Controls.Add(this.label4);
            this.xtraTabPage1.Controls.Add(this.checkOverWrite);
            this.xtraTabPage1.Controls.Add(this.label1);
            this.xtraTabPage1.Controls.Add(this.checkWithDemoData);
            this.xtraTabPage1.Controls.Add(this.label2);
            this.xtraTabPage1.Controls.Add(this.label3);
            this.xtraTabPage1.Controls.Add(this.textEditUserIDsa);
            this.xtraTabPage1.Controls.Add(this.textEditPassword);
            this.xtraTabPage1.Controls.Add(this.lookUpEditDatabaseServer);
            this.xtraTabPage1.Controls.Add(this.textEditDatabaseName);
            this.xtraTabPage1.Name = "xtraTabPage1";
            resources.ApplyResources(this.xtraTabPage1, "xtraTabPage1");
            //
            // labelNetProfilerMode
            // 
            resources.ApplyResources(this.labelNetProfilerMode, "labelNetProfilerMode");
            this.labelNetProfilerMode.Name = "labelNetProfilerMode";
            // 
            // labelFlashMode
            // 
            resources.ApplyResources(this.labelFlashMode, "labelFlashMode");
            this.labelFlashMode.Name = "labelFlashMode";
            // 
            // labelLensPosition
            // 
            resources.ApplyResources(this.labelLensPosition, "labelLensPosition");
            this.labelLensPosition.Name = "labelLensPosition";                       
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.checkEditEncryptConnection);
            this.xtraTabPage2.Controls.Add(this.checkEditTrustServerCertificate);
            this.xtraTabPage2.Controls.Add(this.labelControlPublication);
            this.xtraTabPage2.Controls.Add(this.checkEditReplication);
            this.xtraTabPage2.Controls.Add(this.textEditPublication);
            this.xtraTabPage2.Controls.Add(this.textEditPublisher);
            this.xtraTabPage2.Controls.Add(this.labelControlPublisher);
            this.xtraTabPage2.Name = "xtraTabPage2";
            resources.ApplyResources(this.xtraTabPage2, "xtraTabPage2");
            // 
            // ctrlDatabaseCreator
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.xtraTabControl);
            this.Name = "ctrlDatabaseCreator";
            this.Load += new System.EventHandler(this.ctrlDatabaseCreator_Load);
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditDatabaseServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDatabaseName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserIDsa.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWithDemoData.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkOverWrite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseCBAK.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditBackupFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUseSQLAuthentication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditReplication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPublisher.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPublication.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditEncryptConnection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditTrustServerCertificate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl)).EndInit();
            this.xtraTabControl.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.xtraTabPage1.PerformLayout();
            this.xtraTabPage2.ResumeLayout(false);
            this.xtraTabPage2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
