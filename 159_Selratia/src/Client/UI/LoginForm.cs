/*
 * A login dialog: the user picks a database connection from a lookup, enters a user ID and
 * password or ticks directory login, and signs in through a static RichClientLoginViewModel.
 * Construction fills the connection list and preselects the most recently used entry. Shown then
 * reapplies the view model's stored connection and credentials and logs in at once if autoLogon is
 * set. OK validates the fields, locks the controls and blocks closing while DoLogin awaits
 * LoginCommand, and closes with DialogResult.OK only on success. On load, and after a failed
 * login, the user state's principal is reset to a null principal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Database;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;
using Selratia.Images;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Ui.MessageBox.DevExpressTranslation;
using Selratia.Ui.Forms.Login;
using Selratia.Ui.Login.ViewModels;
using Selratia.Ui.Message;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Ui.Validators;
using DevExpress.XtraEditors;

namespace Selratia.Client.UI
{
    public partial class LoginForm : RootForm
    {
        private readonly IColibriLogger log;
        /// <summary>
        /// Static, so every LoginForm instance shares the view model passed to the second
        /// constructor; the parameterless constructor leaves it unchanged.
        /// </summary>
        private static RichClientLoginViewModel loginViewModel;
        /// <summary>
        /// Filled from the trimmed text boxes just before LoginCommand runs.
        /// </summary>
        private string userName;
        private string password;

        private readonly ILicenseManager licenseManager =
            ServiceLocator.ObjectFactory?.Create<ILicenseManager>();

        private readonly IConfigReader configReader =
            ServiceLocator.ObjectFactory?.Create<IConfigReader>();

        /// <summary>
        /// Holds the connection view models bound to lookUpEditDatabase; UpdateDbListLookup
        /// rebuilds it whenever the list may have changed.
        /// </summary>
        private readonly DbConnectionDataSource dbConnectionDataSource = new();

        private bool autoLogon;

        internal ContainerValidator ContainerValidator;
        internal RequiredFieldValidator RequiredFieldDatabase;
        internal RequiredFieldValidator RequiredFieldUserId;
        internal RequiredFieldValidator RequiredFieldPassword;
        protected PictureEdit imageEdit;
        protected TextEdit textEditUserID;
        protected TextEdit textEditPassword;
        private LabelControl label1;
        private LabelControl label2;
        protected LookUpEdit lookUpEditDatabase;
        private LabelControl label3;
        private SimpleButton btnNew;
        private SimpleButton btnCancel;
        private SimpleButton btnOK;
        private SimpleButton btnDeleteSync;
        private CheckEdit checkADSConnect;
        private readonly Container components;
        private CheckEdit checkEditUseOfflineDb;

        public LoginForm()
        {
            log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(LoginForm));
            InitializeData();
        }

        public LoginForm(RichClientLoginViewModel loginViewModel)
        {
            LoginForm.loginViewModel = loginViewModel;
            log = ServiceLocator.ObjectFactory.CreateLogger(typeof(LoginForm));
            InitializeData();
        }

        private void InitializeData()
        {
            if (licenseManager == null)
            {
                return;
            }

            licenseManager.TryGetLicense(out ISelratiaDeviceLicense colibriDeviceLicense);
            InitializeComponent();
            LiteralsService.UntranslateLookUpEdits(this, lookUpEditDatabase);


            // The New button shows only when the license allows no connections at all; any allowed
            // connection hides it.
            btnNew.Visible = colibriDeviceLicense.AllowedDbConnections().ToList().Count == 0;


            UpdateDbListLookup();

            var imageLoader = ImageLoader.Instance;
            imageEdit.Image = imageLoader.GetLoginImage();
            Icon = imageLoader.GetColibriMainWindowIcon();
            IconOptions.ShowIcon = false;

            // Subscribes to a static event, so a connection created and saved through
            // CreateDatabaseForm refreshes this lookup.
            CreateDatabaseForm.OnCreationAndSaveDoneSuccess += DatabaseInfo_NewRowCreated;
            // The sync button and offline check box start hidden;
            // lookUpEditDatabase_EditValueChanged hides them again on every selection.
            btnDeleteSync?.Visible = false;
            checkEditUseOfflineDb?.Visible = false;
        }


        /// <summary>
        /// Rebuilds the lookup from the application's connections, tagging each with its
        /// last-connection time from the connection file. It then restores the previous selection
        /// by Oid or, when there was none, selects MostRecent.
        /// </summary>
        private void UpdateDbListLookup()
        {
            // Captured before the rebuild so the same connection can be found again by Oid
            // afterwards.
            var currentConnection = (lookUpEditDatabase.EditValue as DbConnectionDataSource.DbConnectionViewModel)?.Connection;
            lookUpEditDatabase.Properties
                .BeginUpdate();
            var connectionRepo = ServiceLocator.ObjectFactory.Create<IDbConnectionFileRepository>();
            // ToLookup tolerates duplicate Oids in the file; only the first entry for each Oid is
            // used below.
            var lookupByOid = connectionRepo.LoadConnections(CancellationToken.None)
                .ToLookup(c => c.Oid);

            dbConnectionDataSource.SetViewModels(
                ServiceLocator.ObjectFactory.Create<IApplication>().Connections,
                connection =>
                {
                    if (lookupByOid.Contains(connection.Oid))
                    {
                        var fileConnection = lookupByOid[connection.Oid]
                            .FirstOrDefault();
                        if (fileConnection != null)
                        {
                            return fileConnection.LastConnectionLocalDateTime;
                        }
                    }

                    // A connection with no file entry gets the type's default value instead of a
                    // recorded time.
                    return default;
                });

            lookUpEditDatabase.Properties.DataSource = dbConnectionDataSource.DataSource;
            // An empty ValueMember makes EditValue the whole DbConnectionViewModel row, which
            // DoLogin and the EditValueChanged handler rely on when they pattern-match it.
            lookUpEditDatabase.Properties.ValueMember = string.Empty;
            lookUpEditDatabase.Properties.DisplayMember = nameof(DbConnectionDataSource.DbConnectionViewModel.DisplayName);
            lookUpEditDatabase.Properties
                .EndUpdate();

            if (currentConnection == null)
            {
                if (dbConnectionDataSource.MostRecent is { } mostRecent)
                {
                    lookUpEditDatabase.EditValue = mostRecent;
                }
            }
            else
            {
                // If the previously selected connection is no longer in the rebuilt list,
                // EditValue is left as it was.
                if(dbConnectionDataSource.TryGetViewModelByConnectionOid(currentConnection.Oid, out var viewModel))
                {
                    lookUpEditDatabase.EditValue = viewModel;
                }
            }
        }

        /// <summary>
        /// Called from LoginForm_Shown. Selecting the stored connection raises EditValueChanged
        /// when the value differs, and that handler also reloads the credentials.
        /// </summary>
        protected virtual void SetDefaultValue() {
            if (dbConnectionDataSource.TryGetViewModelByConnectionOid(loginViewModel.SelectedDatabaseConnectionOid, out var viewModel))
            {
                lookUpEditDatabase.EditValue = viewModel;
            }
            SetUserCredentialsFromViewModel();
        }

        protected virtual void LoginForm_Load(object sender, EventArgs e)
        {
            // Resets both the thread principal and the user state's principal to a null principal
            // before any login is attempted.
            SplashScreen.CloseForm(ParentForm);

            var nullPrincipal = ServiceLocator.ObjectFactory
                .Create<INullPrincipalFactory>()
                .CreateNullPrincipal();
            Thread.CurrentPrincipal = nullPrincipal;
            ServiceLocator.ObjectFactory
                .Create<IUserState>()
                .Principal = nullPrincipal;
        }

        /// <summary>
        /// Target of the OK button's async click lambda; the catch keeps an exception from leaving
        /// that lambda, which has no caller to observe it.
        /// </summary>
        private async Task btnOK_Click()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                await Ok();
                Cursor = Cursors.Default;
            }
            catch
            {
                // If we have uncaught exceptions here, something has gone very wrong.
                log.Error("Uncaught exception in top-level event handler.");
            }
        }

        /// <summary>
        /// Validates the fields, then logs in. While the login runs the controls are disabled and
        /// the dialog cannot be closed; a successful login closes it with OK, a failed one leaves
        /// it open for another try.
        /// </summary>
        private async Task Ok()
        {
            if (!IsValid())
            {
                return;
            }

            bool success;
            DisableInteraction();
            FormClosing += DenyClosing;
            try
            {
                success = await DoLogin();
            }
            finally
            {
                // The handler must be removed before Close below, otherwise DenyClosing would also
                // cancel the close after a successful login.
                FormClosing -= DenyClosing;
                EnableInteraction();
            }

            if (success)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Builds a new array on each access; checkEditUseOfflineDb and btnDeleteSync are not in
        /// it, so their Enabled state is never changed here.
        /// </summary>
        private Control[] InteractiveControls => new Control[]
        {
            textEditUserID,
            textEditPassword,
            btnOK,
            btnCancel,
            btnNew,
            checkADSConnect,
            lookUpEditDatabase
        };

        private void DisableInteraction()
        {
            // This guard matters in Ok's finally, which runs after an await and may find the form
            // already disposed.
            if (IsDisposed)
            {
                return;
            }

            foreach (Control control in InteractiveControls)
            {
                control.Enabled = false;
            }
        }

        private void EnableInteraction()
        {
            if (IsDisposed)
            {
                return;
            }

            foreach (Control control in InteractiveControls)
            {
                control.Enabled = true;
            }
        }

        private void DenyClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        private async Task<bool> DoLogin()
        {
            try
            {
                // With nothing selected the user gets no message here, only the log entry.
                if(lookUpEditDatabase.EditValue == null)
                {
                    log.Error("No connection selected");
                    return false;
                }

                if(lookUpEditDatabase.EditValue is not DbConnectionDataSource.DbConnectionViewModel viewmodel)
                {
                    log.Error("Internal error: data binding of lookUpEditDatabase is not properly set up");
                    return false;
                }

                // Tells the view model which connection to use, by display name, before the
                // credentials are sent.
                loginViewModel.InitDatabaseConnections(viewmodel.Connection.DisplayName);
                // Both values are trimmed, so a password typed as " abc " is sent as "abc".
                userName = textEditUserID.Text.Trim();
                password = textEditPassword.Text.Trim();

                await loginViewModel
                    .LoginCommand(userName, password);

                // Reached only when LoginCommand did not throw, so command permissions are rebuilt
                // only after a login that completed.
                ColibriMainForm.GetMainController().InitCommandsWithPermissions();

                return true;
            }
            catch (Exception exception)
            {
                // Any failure, from the view model or the permission setup, resets the user
                // state's principal and shows the exception text as a warning; Ok then leaves the
                // dialog open.
                var nullPrincipal = ServiceLocator.ObjectFactory
                    .Create<INullPrincipalFactory>()
                    .CreateNullPrincipal();
                ServiceLocator.ObjectFactory
                    .Create<IUserState>()
                    .Principal = nullPrincipal;

                MessageBoxHelper.Instance.Warning(exception.Message, this);
                return false;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnDeleteSync_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the new-connection dialog modally and rebuilds the lookup only when that dialog
        /// returns OK.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            var form = new NewDbConnectionForm(configReader);
            if (form.ShowDialog() == DialogResult.OK)
            {
                UpdateDbListLookup();
            }
        }

        // return true if screen is passed validation
        public bool IsValid()
        {
            // Starts false, so with no validators the result is false. The loop stops at the first
            // failure: with three validators where the second fails, the third never runs and
            // false is returned.
            var isValid = false;
            ContainerValidator.HostingForm = this;
            var enumerator = ContainerValidator.GetValidators().GetEnumerator();
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Validate();
                isValid = enumerator.Current.IsValid;
                if (!isValid)
                {
                    break;
                }
            }

            return isValid;
        }

        private void SetUserCredentialsFromViewModel()
        {
            // Validation is switched off while the fields are filled in code, so assigning empty
            // values is not flagged; the finally switches it back on even if a setter throws.
            ContainerValidator.DisableValidation();
            try
            {
                textEditUserID.Text = loginViewModel.UserName;
                textEditPassword.Text = loginViewModel.Password;
                checkADSConnect.Checked = loginViewModel.IsActiveDirectoryLogin;
                UpdateUserPasswordEnable();
            }
            finally
            {
                ContainerValidator.EnableValidation(false);
            }
        }

        private void UpdateUserPasswordEnable()
        {
            // Both required-field validators are turned off first and turned back on only when
            // directory login is unchecked. With the box ticked, an empty user ID and password
            // pass IsValid.
            RequiredFieldUserId.DisableValidation();
            RequiredFieldPassword.DisableValidation();
            textEditUserID.Enabled = !checkADSConnect.Checked;
            textEditPassword.Enabled = !checkADSConnect.Checked;
            if (!checkADSConnect.Checked)
            {
                RequiredFieldUserId.EnableValidation();
                RequiredFieldPassword.EnableValidation();
            }
        }

        /// <summary>
        /// The form is recentred when it would overflow Parent: a 400x300 form at (500,0) in an
        /// 800x600 parent gives 900 &gt; 800, so it moves to (200,150). Being async void, the
        /// method logs errors itself.
        /// </summary>
        private async void LoginForm_Shown(object sender, EventArgs e)
        {
            try
            {
                if (Parent != null)
                {
                    if (Location.X + Width > Parent.Width ||
                        Location.Y + Height > Parent.Height)
                    {
                        Location = new Point(
                            Math.Max(0, Parent.Width - Width) / 2
                            , Math.Max(0, Parent.Height - Height) / 2);
                    }
                }

                SetDefaultValue();
                if (autoLogon)
                {
                    // Cleared before awaiting Ok, so the automatic login runs at most once.
                    autoLogon = false;
                    await Ok();
                }
            }
            catch (Exception ex)
            {
                log.Error("Error when " + GetType().Name + " shown", ex);
            }
        }

        private void checkADSConnect_CheckedChanged(object sender, EventArgs e)
        {
            log.Debug("ad changed");
            // Stores the tick in the view model, then updates which credential fields are enabled
            // and validated.
            loginViewModel.SetIsActiveDirectoryLogin(checkADSConnect.Checked);
            UpdateUserPasswordEnable();
        }

        private void lookUpEditDatabase_EditValueChanged(object sender, EventArgs e)
        {
            // Each selection change first hides and unchecks the offline option and hides the sync
            // button.
            checkEditUseOfflineDb.Visible = false;
            checkEditUseOfflineDb.Checked = false;
            btnDeleteSync.Visible = false;
            btnDeleteSync.Visible = false;
            log.Debug("db changed");
            // Returns early when EditValue is null or not a connection view model, for example
            // when the lookup is cleared.
            if (sender is not LookUpEdit { EditValue: DbConnectionDataSource.DbConnectionViewModel connectionViewModel })
            {
                log.Debug("sender is not a " + typeof(LookUpEdit).Name);
                return;
            }
                     
            var connection = connectionViewModel.Connection;
            
            // Recording the Oid lets SetDefaultValue reselect this connection later; the
            // credential fields are then reloaded from the view model.
            loginViewModel.SelectedDatabaseConnectionOid = connection.Oid;
            SetUserCredentialsFromViewModel();
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            // Also hands the selected connection to the current user's connection state.
            userState.GetCurrentUserDbConnection()
                .TrySetColibriDbConnection(connection);
        }

        private void DatabaseInfo_NewRowCreated(object sender, EventArgs e)
        {
            UpdateDbListLookup();
        }

        /// <summary>
        /// Disposes the components container only on explicit disposal, then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and validators, applies their resources and wires every handler,
        /// including the async OK lambda, Load, Shown and EditValueChanged. Initialization is
        /// bracketed by BeginInit/EndInit and layout stays suspended until all controls are added.
        /// OK is the AcceptButton and Cancel is the CancelButton with DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(LoginForm));
            imageEdit = new PictureEdit();
            textEditUserID = new TextEdit();
            textEditPassword = new TextEdit();
            label1 = new LabelControl();
            label2 = new LabelControl();
            lookUpEditDatabase = new LookUpEdit();
            label3 = new LabelControl();
            btnCancel = new SimpleButton();
            btnOK = new SimpleButton();
            btnDeleteSync = new SimpleButton();
            btnNew = new SimpleButton();
            RequiredFieldDatabase = new RequiredFieldValidator();
            ContainerValidator = new ContainerValidator();
            RequiredFieldUserId = new RequiredFieldValidator();
            RequiredFieldPassword = new RequiredFieldValidator();
            checkADSConnect = new CheckEdit();
            checkEditUseOfflineDb = new CheckEdit();
            ((ISupportInitialize)imageEdit.Properties).BeginInit();
            ((ISupportInitialize)textEditUserID.Properties).BeginInit();
            ((ISupportInitialize)textEditPassword.Properties).BeginInit();
            ((ISupportInitialize)lookUpEditDatabase.Properties).BeginInit();
            ((ISupportInitialize)RequiredFieldDatabase).BeginInit();
            ((ISupportInitialize)RequiredFieldUserId).BeginInit();
            ((ISupportInitialize)RequiredFieldPassword).BeginInit();
            ((ISupportInitialize)checkADSConnect.Properties).BeginInit();
            ((ISupportInitialize)checkEditUseOfflineDb.Properties).BeginInit();
            SuspendLayout();
            // 
            // imageEdit
            // 
            resources.ApplyResources(imageEdit, "imageEdit");
            imageEdit.Name = "imageEdit";
            imageEdit.Properties.AccessibleDescription = resources.GetString("imageEdit.Properties.AccessibleDescription");
            imageEdit.Properties.AccessibleName = resources.GetString("imageEdit.Properties.AccessibleName");
            imageEdit.Properties.AllowFocused = false;
            imageEdit.Properties.PictureAlignment = ContentAlignment.TopLeft;
            imageEdit.Properties.ReadOnly = true;
            imageEdit.Properties.ShowMenu = false;
            // 
            // textEditUserID
            // 
            resources.ApplyResources(textEditUserID, "textEditUserID");
            textEditUserID.Name = "textEditUserID";
            textEditUserID.Properties.AccessibleDescription = resources.GetString("textEditUserID.Properties.AccessibleDescription");
            textEditUserID.Properties.AccessibleName = resources.GetString("textEditUserID.Properties.AccessibleName");
            // 
            // textEditPassword
            // 
            resources.ApplyResources(textEditPassword, "textEditPassword");
            textEditPassword.Name = "textEditPassword";
            textEditPassword.Properties.AccessibleDescription = resources.GetString("textEditPassword.Properties.AccessibleDescription");
            textEditPassword.Properties.AccessibleName = resources.GetString("textEditPassword.Properties.AccessibleName");
            textEditPassword.Properties.PasswordChar = '*';
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // lookUpEditDatabase
            // 
            resources.ApplyResources(lookUpEditDatabase, "lookUpEditDatabase");
            lookUpEditDatabase.Name = "lookUpEditDatabase";
            lookUpEditDatabase.Properties.AccessibleDescription = resources.GetString("lookUpEditDatabase.Properties.AccessibleDescription");
            lookUpEditDatabase.Properties.AccessibleName = resources.GetString("lookUpEditDatabase.Properties.AccessibleName");
            lookUpEditDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
            {
                new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lookUpEditDatabase.Properties.Buttons"))
            });
            lookUpEditDatabase.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[]
            {
                new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEditDatabase.Properties.Columns"), resources.GetString("lookUpEditDatabase.Properties.Columns1")),
                new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEditDatabase.Properties.Columns2"), resources.GetString("lookUpEditDatabase.Properties.Columns3")),
                new DevExpress.XtraEditors.Controls.LookUpColumnInfo(
                    resources.GetString("lookUpEditDatabase.Properties.Columns4"),
                    resources.GetString("lookUpEditDatabase.Properties.Columns5"),
                    (int)resources.GetObject("lookUpEditDatabase.Properties.Columns6"),
                    (DevExpress.Utils.FormatType)resources.GetObject("lookUpEditDatabase.Properties.Columns7"),
                    resources.GetString("lookUpEditDatabase.Properties.Columns8"),
                    (bool)resources.GetObject("lookUpEditDatabase.Properties.Columns9"),
                    (DevExpress.Utils.HorzAlignment)resources.GetObject("lookUpEditDatabase.Properties.Columns10"))
            });
            lookUpEditDatabase.Properties.DropDownRows = 10;
            lookUpEditDatabase.Properties.NullText = resources.GetString("lookUpEditDatabase.Properties.NullText");
            lookUpEditDatabase.EditValueChanged += lookUpEditDatabase_EditValueChanged;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.Click += async (_, _) => await btnOK_Click();
            // 
            // btnDeleteSync
            // 
            resources.ApplyResources(btnDeleteSync, "btnDeleteSync");
            btnDeleteSync.Name = "btnDeleteSync";
            btnDeleteSync.Click += btnDeleteSync_Click;
            // 
            // btnNew
            // 
            resources.ApplyResources(btnNew, "btnNew");
            btnNew.Name = "btnNew";
            btnNew.Click += btnNew_Click;
            // 
            // RequiredFieldDatabase
            // 
            RequiredFieldDatabase.ControlToValidate = lookUpEditDatabase;
            resources.ApplyResources(RequiredFieldDatabase, "RequiredFieldDatabase");
            RequiredFieldDatabase.Icon = null;
            // 
            // ContainerValidator
            // 
            ContainerValidator.ContainerToValidate = this;
            ContainerValidator.HostingForm = this;
            // 
            // RequiredFieldUserId
            // 
            RequiredFieldUserId.ControlToValidate = textEditUserID;
            resources.ApplyResources(RequiredFieldUserId, "RequiredFieldUserId");
            RequiredFieldUserId.Icon = null;
            // 
            // RequiredFieldPassword
            // 
            RequiredFieldPassword.ControlToValidate = textEditPassword;
            resources.ApplyResources(RequiredFieldPassword, "RequiredFieldPassword");
            RequiredFieldPassword.Icon = null;
            // 
            // checkADSConnect
            // 
            resources.ApplyResources(checkADSConnect, "checkADSConnect");
            checkADSConnect.Name = "checkADSConnect";
            checkADSConnect.Properties.AccessibleDescription = resources.GetString("checkADSConnect.Properties.AccessibleDescription");
            checkADSConnect.Properties.AccessibleName = resources.GetString("checkADSConnect.Properties.AccessibleName");
            checkADSConnect.Properties.Caption = resources.GetString("checkADSConnect.Properties.Caption");
            checkADSConnect.CheckedChanged += checkADSConnect_CheckedChanged;
            // 
            // checkEditUseOfflineDb
            // 
            resources.ApplyResources(checkEditUseOfflineDb, "checkEditUseOfflineDb");
            checkEditUseOfflineDb.Name = "checkEditUseOfflineDb";
            checkEditUseOfflineDb.Properties.AccessibleDescription = resources.GetString("checkEdit1.Properties.AccessibleDescription");
            checkEditUseOfflineDb.Properties.AccessibleName = resources.GetString("checkEdit1.Properties.AccessibleName");
            checkEditUseOfflineDb.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
            // 
            // LoginForm
            // 
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            CancelButton = btnCancel;
            Controls.Add(checkEditUseOfflineDb);
            Controls.Add(checkADSConnect);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Controls.Add(btnDeleteSync);
            Controls.Add(label3);
            Controls.Add(lookUpEditDatabase);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(textEditPassword);
            Controls.Add(textEditUserID);
            Controls.Add(imageEdit);
            Controls.Add(btnNew);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LoginForm";
            ShowInTaskbar = false;
            TopMost = true;
            Load += LoginForm_Load;
            Shown += LoginForm_Shown;
            ((ISupportInitialize)imageEdit.Properties).EndInit();
            ((ISupportInitialize)textEditUserID.Properties).EndInit();
            ((ISupportInitialize)textEditPassword.Properties).EndInit();
            ((ISupportInitialize)lookUpEditDatabase.Properties).EndInit();
            ((ISupportInitialize)RequiredFieldDatabase).EndInit();
            ((ISupportInitialize)RequiredFieldUserId).EndInit();
            ((ISupportInitialize)RequiredFieldPassword).EndInit();
            ((ISupportInitialize)checkADSConnect.Properties).EndInit();
            ((ISupportInitialize)checkEditUseOfflineDb.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
