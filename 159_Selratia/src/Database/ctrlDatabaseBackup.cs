/*
 * A WinForms user control that backs up the user's database to a file picked in a save dialog,
 * doing the work on a BackgroundWorker so the UI stays responsive. The click handler chooses the
 * file type and name and may first collect constraint violations; Backup then starts the worker.
 * DoWork chooses the BacPac runner or ColibriDatabase.Backup from the file's extension,
 * ProgressChanged updates the bar and label, and RunWorkerCompleted reports the outcome, raises
 * OnEndSuccess or OnEndFailed and re-enables the buttons. Init must be called before the backup
 * button is clicked, because the click handler reads the stored schema version.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Tuples;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Persistence.WinForms.Windows.BackupRestoreMigrate;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;

namespace Selratia.Database
{
    public class ctrlDatabaseBackup : DevExpress.XtraEditors.XtraUserControl
	{
        /// <summary>
        /// May be null when no object factory is available, so every call on it goes through the
        /// null-conditional operator.
        /// </summary>
        static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        readonly BackgroundWorker backupWorker;
        
        /// <summary>
        /// Set to true by Backup and back to false by RunWorkerCompleted or ResetUi; it is read
        /// through IsBackupWorking.
        /// </summary>
        bool backupIsWorking;
        string backupFileName;
        /// <summary>
        /// Text built by CheckDatabaseConstraints and passed to ColibriDatabase.Backup. It is null
        /// when the last check found no rows, and it keeps its earlier value when the check is
        /// skipped or fails early.
        /// </summary>
        string constraintsViolations;
        /// <summary>
        /// Set by Init. It picks the default file type, the order of the filters and whether the
        /// constraint check runs.
        /// </summary>
        private DboSchemaVersionInfo oldDatabaseVersion;
        
        /// <summary>
        /// All three events are raised with a null sender and null arguments.
        /// </summary>
        public event DatabaseBackupEventHandler OnStart;
        public event DatabaseBackupEventHandler OnEndSuccess;
        public event DatabaseBackupEventHandler OnEndFailed;
        
        public ctrlDatabaseBackup()
		{
			InitializeComponent();

			labelProgressInfo.Text = "";

            backupWorker = new BackgroundWorker();
            // Both flags are needed for the worker's progress reporting and CancelAsync to work.
            backupWorker.WorkerReportsProgress = true;
            backupWorker.WorkerSupportsCancellation = true;

            backupWorker.DoWork += backupWorker_DoWork;
            backupWorker.ProgressChanged += backupWorker_ProgressChanged;
            backupWorker.RunWorkerCompleted += backupWorker_RunWorkerCompleted;
        }

        public void Init(DboSchemaVersionInfo dboSchemaVersionInfo)
        {
            oldDatabaseVersion = dboSchemaVersionInfo;
        }

        #region worker

        public bool IsBackupWorking => backupIsWorking;

        private void btnBackup_Click(object sender, EventArgs e)
        {
            try
            {
                // This is an KIT-1104 ++(Update) Option to skip the backup.
                if (ModifierKeys == (Keys.Control | Keys.Shift))
                {
                    Log?.Debug("Skip backup");
                    //Reuse the RunWorkerCompleted (successful) to simulate the worker ending without messing with the design/UI:
                    backupWorker_RunWorkerCompleted(sender, new RunWorkerCompletedEventArgs(null, null, false));
                    // Returns before OnStart is raised, so listeners see only OnEndSuccess, and
                    // the success message is shown even though no file is written.
                    return;
                }

                // OnStart fires before the dialog opens; if the dialog is then dismissed, the
                // method returns without raising either end event.
                OnStart?.Invoke(null, null);
                Cursor = Cursors.WaitCursor;
                // The check runs only for schema version 122 or later when Shift is not held. For
                // example, version 121 skips it and constraintsViolations keeps its previous
                // value.
                if (oldDatabaseVersion.SchemaVersion >= 122 && (ModifierKeys & Keys.Shift) == 0)
                    CheckDatabaseConstraints(true);

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.ValidateNames = true;
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.Title = LiteralsResx.SAVE_BACKUP_FILE;
                // The default type is listed first in the filter, so FilterIndex 1 always matches
                // it.
                var defaultType = oldDatabaseVersion.IsLegacy ? BackupFileType.ColibriBackup : BackupFileType.BacPacDataTierApplication;
                saveFileDialog.DefaultExt = defaultType.FileExtension.TrimStart('.');
                var backupFileTypes = oldDatabaseVersion.IsLegacy
                    ? new[] { BackupFileType.ColibriBackup, BackupFileType.BacPacDataTierApplication }
                    : new[] { BackupFileType.BacPacDataTierApplication, BackupFileType.ColibriBackup };
                saveFileDialog.Filter = BackupFileType.GetCombinedFileSelectionFilter(backupFileTypes);
                var userDbConnection = GetReadonlyColibriDbConnection();
                // The suggested name is the connection's catalog name followed by the default
                // type's extension.
                saveFileDialog.FileName = userDbConnection.Catalog + defaultType.FileExtension;

                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                    return;

                var selectedFileName = saveFileDialog.FileName ?? "";
                var requestedExtension = Path.GetExtension(selectedFileName);
                var selectedFilterIndex = saveFileDialog.FilterIndex;
                // FilterIndex is 1-based, so index 2 selects the second type. An index outside the
                // array gives null from ElementAtOrDefault and falls back to the default type.
                var selectedBackupType = backupFileTypes.ElementAtOrDefault(selectedFilterIndex - 1) ?? defaultType;
                var selectedExtension = selectedBackupType.FileExtension;

                // The extension is made to match the chosen filter. A name typed as "data.txt"
                // with the second filter selected becomes "data" plus that type's extension, and a
                // name without an extension gets one too; the comparison ignores case.
                if (string.IsNullOrWhiteSpace(requestedExtension) || !string.Equals(requestedExtension, selectedExtension, StringComparison.OrdinalIgnoreCase))
                    selectedFileName = Path.ChangeExtension(selectedFileName, selectedExtension);

                backupFileName = selectedFileName;
                
                // Backup only starts the worker and returns, so the finally block sets the cursor
                // back to Arrow while the backup is still running.
                Backup();
            }
            catch (Exception exception)
            {
                // Catches failures from the dialog, the setup or RunWorkerAsync. Exceptions thrown
                // inside the worker do not arrive here; they reach RunWorkerCompleted as e.Error.
                MessageBoxHelper.Instance.FatalError(exception);
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

        private static IReadonlyColibriDbConnection GetReadonlyColibriDbConnection()
        {
            return ServiceLocator.ObjectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection;
        }

        private static Task<Tuple<bool, string>> BacPacBackupStaticAsync(string backupFileName, IReadonlyColibriDbConnection userDbConnection, BackgroundWorker backupWorker)
        {
            // The progress reporter and the cancellation source both come from the worker, so the
            // BacPac runner reports through ProgressChanged and the token is bound to that worker.
            var progress = backupWorker.TryGetProgress(ServiceLocator.ObjectFactory.CreateLogger<ctrlDatabaseBackup>());
            CancellationTokenSource cts = backupWorker.GetCancellationTokenSource();
            var backupRunner = ServiceLocator.ObjectFactory.Create<BacPacBackupRunner>();
            return backupRunner.DoBackupAsync(backupFileName, userDbConnection, progress, cts.Token);
        }
        
        private void backupWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on the worker thread, so the changes to buttons and the cursor are posted
            // to the UI thread. The same state is restored again in RunWorkerCompleted.
            void ResetUi()
            {
                BeginInvoke((Action)(() =>
                {
                    btnBackup.Enabled = true;
                    btnBackupCancel.Enabled = false;
                    backupIsWorking = false;
                    Cursor = Cursors.Arrow;
                }));
            }

            if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "BackupWorker";   // For easier debugging, so the thread get it's friendly name
            try
            {
                // The type is read from the file name, whose extension the click handler has
                // already matched to the selected filter.
                var backupFileType = BackupFileType.GetFromFileName(backupFileName);

                // A mismatch between database kind and file type is only logged; the backup still
                // runs with the chosen type. The && parts bind before the ||.
                if (!oldDatabaseVersion.IsLegacy && !backupFileType.IsBacPac() || oldDatabaseVersion.IsLegacy && backupFileType.IsBacPac())
                {
                    Log?.InfoFormat(
                        "Version '{0}' and back file type '{1}' are not compatible.",
                        oldDatabaseVersion, backupFileType);
                }

                if (backupFileType == BackupFileType.BacPacDataTierApplication)
                {
                    var userDbConnection = GetReadonlyColibriDbConnection();
                    (bool isSuccessful, var error) = Task.Run(() => BacPacBackupStaticAsync(backupFileName, userDbConnection, backupWorker)).Result;
                    // Result blocks the worker thread until the async backup finishes. The
                    // returned error text becomes the exception message, and BackgroundWorker
                    // hands that exception to RunWorkerCompleted.
                    if (!isSuccessful)
                    {
                        ResetUi();
                        throw new ApplicationException(error);
                    }
                }
                else
                {
                    // The legacy path receives the violation text, the worker and the DoWork
                    // arguments.
                    if (!ColibriDatabase.Backup(backupFileName, constraintsViolations, backupWorker, e))
                    {
                        ResetUi();
                        throw new ApplicationException("Database Backup failed.");
                    }
                }
            }
            catch (Exception)
            {
                // Rethrowing lets BackgroundWorker report the failure as e.Error. ResetUi can be
                // queued more than once on a failure path, and each call sets the same values.
                ResetUi();
                throw;
            }
        }

        private void backupWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises this on the UI thread, so the controls are updated directly.
            // The label is cleared when no UserState is sent.
            progressBarBackup.Position = e.ProgressPercentage;
            labelProgressInfo.Text = e.UserState?.ToString() ?? "";
        }

        private void backupWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error is checked before Cancelled. The skip path passes no error and Cancelled
            // false, so it ends in the success branch.
            if (e.Error != null)
            {
                MessageBoxHelper.Instance.Warning("BACKUP_FAILED");
                Log?.Fatal("Backup failed.", e.Error);
                OnEndFailed?.Invoke(null, null);
            }
            else if (e.Cancelled)
            {
                MessageBoxHelper.Instance.Information("BACKUP_CANCELED", ParentForm);
                OnEndFailed?.Invoke(null, null);
            }
            else
            {
                MessageBoxHelper.Instance.Information("BACKUP_SUCCESSFUL", ParentForm);
                OnEndSuccess?.Invoke(null, null);
            }

            // These lines run for every outcome, including the skip path, which never started the
            // worker.
            btnBackup.Enabled = true;
            btnBackupCancel.Enabled = false;
            backupIsWorking = false;
            Cursor = Cursors.Arrow;
        }

        private void btnBackupCancel_Click_1(object sender, EventArgs e)
        {
            // CancelAsync only sets CancellationPending; the backup stops only if the running code
            // checks for it.
            backupWorker.CancelAsync();
        }

        /// <summary>
        /// Hidden from designer serialization, so it is never written into InitializeComponent.
        /// Callers can set it before calling Backup directly.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string BackupFileName
        {
            get { return backupFileName; }
            set { backupFileName = value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Can be called without the click handler, but backupFileName must already be set.
        /// RunWorkerAsync throws if the worker is still busy, which is why the buttons are switched
        /// only after it starts.
        /// </summary>
        public void Backup()
        {
            Cursor = Cursors.WaitCursor;
            progressBarBackup.Position = 0;
            backupIsWorking = true;
            backupWorker.RunWorkerAsync();
            btnBackup.Enabled = false;
            btnBackupCancel.Enabled = true;
        }

        public void CheckDatabaseConstraints(bool showErrors)
        {
            try
            {
                using (DatabaseDO dataBase = new DatabaseDO())
                {
                    DataSet constraintsViolationSet = dataBase.CheckConstraints();
                    // Cleared before the table is read, so a check with no rows removes the text
                    // from an earlier run. An exception before this point leaves the old text in
                    // place.
                    constraintsViolations = null;
                    DataTable workTable = constraintsViolationSet.Tables[0];

                    if (workTable.Rows.Count > 0)
                    {
                        StringBuilder errormsg = new StringBuilder(workTable.Rows.Count * 50);

                        foreach (DataRow row in workTable.Rows)
                        {
                            foreach (DataColumn column in workTable.Columns)
                            {
                                // Each row becomes its column values, each followed by a space,
                                // with nulls shown as <Null> and a newline at the end; a row
                                // ("T1", null) gives "T1 <Null> \n".
                                errormsg.Append(row.IsNull(column) ? "<Null>" : row[column].ToString());
                                errormsg.AppendFormat(" ");
                            }
                            errormsg.AppendFormat("\n");
                        }

                        constraintsViolations = errormsg.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and shown as information but not rethrown, so the click
                // handler carries on to the save dialog.
                Log?.Error(ex);
                MessageBoxHelper.Instance.Information(ex.Message);
            }
        }

        #endregion

        #region overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            // The base class releases the child controls added in InitializeComponent.
            base.Dispose( disposing );
        }
        #endregion

        #region component
        readonly private System.ComponentModel.Container components = null;

        private DevExpress.XtraEditors.SimpleButton btnBackupCancel;
        private DevExpress.XtraEditors.ProgressBarControl progressBarBackup;
        private DevExpress.XtraEditors.SimpleButton btnBackup;
        private DevExpress.XtraEditors.LabelControl labelProgressInfo;

        #endregion

        #region Windows Form Designer generated designer code

        ///<summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlDatabaseBackup));
            this.btnBackupCancel = new DevExpress.XtraEditors.SimpleButton();
            this.progressBarBackup = new DevExpress.XtraEditors.ProgressBarControl();
            this.btnBackup = new DevExpress.XtraEditors.SimpleButton();
            this.labelProgressInfo = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarBackup.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnBackupCancel
            // 
            resources.ApplyResources(this.btnBackupCancel, "btnBackupCancel");
            this.btnBackupCancel.Name = "btnBackupCancel";
            this.btnBackupCancel.Click += new System.EventHandler(this.btnBackupCancel_Click_1);
            // 
            // progressBarBackup
            // 
            resources.ApplyResources(this.progressBarBackup, "progressBarBackup");
            this.progressBarBackup.Name = "progressBarBackup";
            this.progressBarBackup.Properties.AccessibleDescription = resources.GetString("progressBarBackup.Properties.AccessibleDescription");
            this.progressBarBackup.Properties.AccessibleName = resources.GetString("progressBarBackup.Properties.AccessibleName");
            this.progressBarBackup.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            // 
            // btnBackup
            // 
            resources.ApplyResources(this.btnBackup, "btnBackup");
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // 
            // labelProgressInfo
            // 
            resources.ApplyResources(this.labelProgressInfo, "labelProgressInfo");
            this.labelProgressInfo.Name = "labelProgressInfo";
            // 
            // ctrlDatabaseBackup
            // 
            this.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("ctrlDatabaseBackup.Appearance.BackColor")));
            this.Appearance.Options.UseBackColor = true;
            this.Controls.Add(this.labelProgressInfo);
            this.Controls.Add(this.btnBackupCancel);
            this.Controls.Add(this.progressBarBackup);
            this.Controls.Add(this.btnBackup);
            this.Name = "ctrlDatabaseBackup";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.progressBarBackup.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
