/*
 * Dialog that changes a user's password. The user ID given to the constructor is kept only in
 * lblUserID, and btnOK_Click reads it back from there. On OK, the required fields are validated
 * and the old password is checked through GroupUserAdministration. A minimum length of 8 is
 * enforced unless the principal has SapqsisAllowed, and the confirmation must match. The encoded
 * new password is then written into the user's row and saved. Each rejection clears the affected
 * boxes, moves focus and shows a warning.
 */
using System;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.LocalSettings;
using Selratia.Client.UI;
using Selratia.Controls.UI;
using Selratia.Database;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Crypto;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;
using DevExpress.XtraEditors;
using Microsoft.ApplicationBlocks.UIProcess;
using ServiceLocator = Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Client.UI
{
    public class ChangePasswordForm : RootForm
    {
        #region DesignerDeclerations
        internal ContainerValidator containerValidator;
        internal RequiredFieldValidator requiredFieldOldPassword;
        internal RequiredFieldValidator requiredFieldNewPassword;
        internal RequiredFieldValidator requiredFieldConfirmPassword;
        #endregion

        protected string userID = null;
        protected bool autoLogon = false;
        protected PanelControl panel1;
        protected TextEdit textOldPassword;
        private LabelControl label1;
        private LabelControl label2;
        private SimpleButton btnCancel;
        private SimpleButton btnOK;
        /// <summary>
        /// Created in the constructor. It both checks the old password and holds the user data that
        /// is edited and saved.
        /// </summary>
        private GroupUserAdministration userAdminObj;
        private LabelControl lblUserID;
        private LabelControl label4;
        protected TextEdit textConfirmPassword;
        private LabelControl label3;
        protected TextEdit textNewPassword;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Passes null as the user ID.
        /// </summary>
        public ChangePasswordForm() : this(null)
        {
        }

        public ChangePasswordForm(string colibriUserID)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            var imageLoader = ImageLoader.Instance;
            panel1.ContentImage = imageLoader.GetAdministrationImage();            
            Icon = imageLoader.GetColibriMainWindowIcon();
            IconOptions.ShowIcon = false;

            // The label is the only place the user ID is kept; btnOK_Click reads it back from
            // here.
            this.lblUserID.Text = colibriUserID;

            this.textOldPassword.Focus();
            userAdminObj = new GroupUserAdministration();
        }

        /// <summary>
        /// Casts the base Controller, so it throws InvalidCastException if that controller is not a
        /// MainController.
        /// </summary>
        protected MainController TaskController
        {
            get { return (MainController) Controller; }
        }

        #region Ok & Cancel

        protected static readonly MessageBoxHelper message = MessageBoxHelper.Instance;

        /// <summary>
        /// Ignores the task arguments and view settings.
        /// </summary>
        public override void Initialize(TaskArgumentsHolder args, ViewSettings settings)
        {
        }

        protected virtual void btnOK_Click(object sender, EventArgs e)
        {
            // Validate must run before IsValid is read, since it evaluates the three
            // required-field validators on the form.
            containerValidator.Validate();
            if (containerValidator.IsValid)
            {
                Cursor = Cursors.WaitCursor;
                // The old password is trimmed before checking, so leading and trailing spaces are
                // ignored.
                if (userAdminObj.UserIdPasswordOk(lblUserID.Text, textOldPassword.Text.Trim()))
                {
                    bool sapqsisAllowed = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SapqsisAllowed);

                    // Length is measured after trimming. For example, "  abcdefg " trims to 7
                    // characters and is rejected unless SapqsisAllowed is held.
                    if (textNewPassword.Text.Trim().Length < 8 && !sapqsisAllowed)
                    {
                        textNewPassword.Text = "";
                        textConfirmPassword.Text = "";
                        textNewPassword.Focus();
                        message.Warning(LiteralsResx.PasswordLengthCannotBeLessThan8);
                    }
                    else
                    {
                        // Compares trimmed values with string.Equals, which is ordinal and
                        // case-sensitive, so "Secret1!" and "secret1!" do not match.
                        if (textNewPassword.Text.Trim().Equals(textConfirmPassword.Text.Trim()))
                        {
                            // The user's OID is looked up again with the ID and old password, and
                            // the matching row in ColibriUsers receives the new value.
                            System.Guid colibriUserOid = userAdminObj.GetColibriUser_OID(lblUserID.Text, textOldPassword.Text.Trim());
                            // What is stored is the output of a scoped IPasswordEncryptor, not the
                            // typed text.
                            userAdminObj.ColibriUsers.ColibriUser.FindByColibriUser_OID(colibriUserOid).Password = DiContainer.CreateScoped<IPasswordEncryptor>().EncodePassword(textNewPassword.Text.Trim());
                            userAdminObj.SaveUserAdministration();
                            message.Information(LiteralsResx.PASSWORD_CHANGE_SUCCESSFUL);
                            Close();
                        }
                        else
                        {
                            textNewPassword.Text = "";
                            textConfirmPassword.Text = "";
                            textNewPassword.Focus();
                            message.Warning(LiteralsResx.CONFIRMATION_FAILED);
                        }
                    }
                }
                else
                {
                    textOldPassword.Text = "";
                    textOldPassword.Focus();
                    message.Warning(LiteralsResx.WRONG_PASSWORD);
                }
                // Reset after every outcome of the old-password check, including after Close has
                // been called.
                Cursor = Cursors.Default;
            }
            else
            {
                // When both fields are empty, the old password gets focus last, so it wins. A
                // missing confirmation alone moves no focus.
                if (!requiredFieldNewPassword.IsValid)
                {
                    this.textNewPassword.Focus();
                }
                if (!requiredFieldOldPassword.IsValid)
                {
                    this.textOldPassword.Focus();
                }
            }
        }

        /// <summary>
        /// btnCancel also has DialogResult Cancel and is the form's CancelButton, so Escape closes
        /// the form as well.
        /// </summary>
        protected void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordForm));
            this.panel1 = new DevExpress.XtraEditors.PanelControl();
            this.textOldPassword = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.containerValidator = new Selratia.Ui.Validators.ContainerValidator();
            this.requiredFieldOldPassword = new Selratia.Ui.Validators.RequiredFieldValidator();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.textNewPassword = new DevExpress.XtraEditors.TextEdit();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.textConfirmPassword = new DevExpress.XtraEditors.TextEdit();
            this.lblUserID = new DevExpress.XtraEditors.LabelControl();
            this.requiredFieldNewPassword = new Selratia.Ui.Validators.RequiredFieldValidator();
            this.requiredFieldConfirmPassword = new Selratia.Ui.Validators.RequiredFieldValidator();
            ((System.ComponentModel.ISupportInitialize)(this.textOldPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldOldPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textNewPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textConfirmPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldNewPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldConfirmPassword)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // textOldPassword
            // 
            resources.ApplyResources(this.textOldPassword, "textOldPassword");
            this.textOldPassword.Name = "textOldPassword";
            this.textOldPassword.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.textOldPassword.Properties.PasswordChar = '*';
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnCancel
            // 
            this.btnCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabStop = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.TabStop = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // containerValidator
            // 
            this.containerValidator.ContainerToValidate = this;
            this.containerValidator.HostingForm = this;
            // 
            // requiredFieldOldPassword
            // 
            this.requiredFieldOldPassword.ControlToValidate = this.textOldPassword;
            resources.ApplyResources(this.requiredFieldOldPassword, "requiredFieldOldPassword");
            this.requiredFieldOldPassword.Icon = ((System.Drawing.Icon)(resources.GetObject("requiredFieldOldPassword.Icon")));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textNewPassword
            // 
            resources.ApplyResources(this.textNewPassword, "textNewPassword");
            this.textNewPassword.Name = "textNewPassword";
            this.textNewPassword.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.textNewPassword.Properties.PasswordChar = '*';
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textConfirmPassword
            // 
            resources.ApplyResources(this.textConfirmPassword, "textConfirmPassword");
            this.textConfirmPassword.Name = "textConfirmPassword";
            this.textConfirmPassword.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.textConfirmPassword.Properties.PasswordChar = '*';
            // 
            // lblUserID
            // 
            resources.ApplyResources(this.lblUserID, "lblUserID");
            this.lblUserID.Name = "lblUserID";
            // 
            // requiredFieldNewPassword
            // 
            this.requiredFieldNewPassword.ControlToValidate = this.textNewPassword;
            resources.ApplyResources(this.requiredFieldNewPassword, "requiredFieldNewPassword");
            this.requiredFieldNewPassword.Icon = ((System.Drawing.Icon)(resources.GetObject("requiredFieldNewPassword.Icon")));
            // 
            // requiredFieldConfirmPassword
            // 
            this.requiredFieldConfirmPassword.ControlToValidate = this.textConfirmPassword;
            resources.ApplyResources(this.requiredFieldConfirmPassword, "requiredFieldConfirmPassword");
            this.requiredFieldConfirmPassword.Icon = ((System.Drawing.Icon)(resources.GetObject("requiredFieldConfirmPassword.Icon")));
            // 
            // ChangePasswordForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblUserID);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textConfirmPassword);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textNewPassword);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textOldPassword);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePasswordForm";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.textOldPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldOldPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textNewPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textConfirmPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldNewPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldConfirmPassword)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
