/*
 * Hosts the database administration control in a dialog. On load it passes the current user's
 * database connection to the control. Closing is refused while a backup, restore or delete is
 * still running, and a warning names the first of these that is active. When the control reports
 * that the connected database was deleted, the form asks its parent main form to disconnect
 * without showing errors.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Database;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.Interfaces;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;

namespace Selratia.Client.UI;

public class DatabaseAdministrationForm : RootForm2
{
    /// <summary>
    /// Stays null when ObjectFactory is null, so every logging call goes through the
    /// null-conditional operator.
    /// </summary>
    private static readonly IColibriLogger? Log = ObjectFactory?.Create<IColibriLogger>();
    private static readonly MessageBoxHelper Message = MessageBoxHelper.Instance;

    private ctrlDatabaseAdministration ctrlDatabaseAdministration1;

    private Panel panelImage;

    private SimpleButton btnClose;

    #region Constructors

    /// <summary>
    ///     Initializes a new instance of the <see cref="DatabaseAdministrationForm" /> class.
    /// </summary>
    public DatabaseAdministrationForm() : base()
    {
        InitializeComponent();
        ImageLoader imageLoader = ImageLoader.Instance;
        panelImage.BackgroundImage = imageLoader.GetAdministrationImage();
        Icon = imageLoader.GetAdministrationIcon();
        // Assigns the localized title from the resource literals after InitializeComponent has
        // run.
        Text = LiteralsResx.DATABASE_ADMINISTRATION;
    }

    #endregion

    /// <summary>
    /// Sealing the override means the Text assignment in the constructor cannot reach an override
    /// in a derived class; the property only forwards to the base.
    /// </summary>
    public sealed override string Text
    {
        get => base.Text;
        set => base.Text = value;
    }

    #region Operations

    private void DatabaseAdministrationForm_Load(object sender, EventArgs e)
    {
        // In the designer the service lookup and control initialisation are skipped and the
        // control stays uninitialised.
        if (DesignMode)
        {
            return;
        }

        IUserDbConnection service = ObjectFactory.Create<IUserDbConnection>();

        // The control works on the connection the user currently has open, read once when the form
        // loads.
        ctrlDatabaseAdministration1.Init(service.ReadonlyColibriDbConnection);
    }

    /// <summary>
    ///     Handles the Click event of the btnClose control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
    private void btnClose_Click_1(object? sender, EventArgs e)
    {
        Log?.Debug($"DatabaseAdministrationForm.btnClose_Click_1");
        Close();
    }

    private void ctrlDatabaseAdministration1_OnConnectedDatabaseIsDeleted()
    {
        // The explicit cast throws if the parent form is of another type. With no parent form, no
        // disconnect takes place.
        ColibriMainForm? mainForm = (ColibriMainForm?)ParentForm;
        if (mainForm != null)
        {
            mainForm.DbDisconnect(showErrors: false);
        }
    }

    /// <summary>
    /// Handles the FormClosing event of the DatabaseAdministrationForm control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
    private void DatabaseAdministrationForm_FormClosing(object? sender, FormClosingEventArgs e)
    {
        // The checks run in a fixed order: backup, then restore, then delete. Only the first
        // active operation is named in the warning, and closing is cancelled.
        if (ctrlDatabaseAdministration1.IsBackupWorking)
        {
            Message.Warning(LiteralsResx.BACKUP_IS_WORKING);
            e.Cancel = true;
        }
        else if (ctrlDatabaseAdministration1.IsRestoreWorking)
        {
            Message.Warning(LiteralsResx.RESTORE_IS_WORKING);
            e.Cancel = true;
        }
        else if (ctrlDatabaseAdministration1.IsDeleteWorking)
        {
            Message.Warning(LiteralsResx.DELETE_IS_WORKING);
            e.Cancel = true;
        }
    }

    #endregion

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Client.UI.DatabaseAdministrationForm));
        this.panelImage = new System.Windows.Forms.Panel();
        this.ctrlDatabaseAdministration1 = new Selratia.Database.ctrlDatabaseAdministration();
        this.btnClose = new DevExpress.XtraEditors.SimpleButton();
        this.SuspendLayout();
        // 
        // panelImage
        // 
        resources.ApplyResources(this.panelImage, "panelImage");
        this.panelImage.Name = "panelImage";
        // 
        // ctrlDatabaseAdministration1
        // 
        resources.ApplyResources(this.ctrlDatabaseAdministration1, "ctrlDatabaseAdministration1");
        this.ctrlDatabaseAdministration1.Name = "ctrlDatabaseAdministration1";
        this.ctrlDatabaseAdministration1.OnConnectedDatabaseIsDeleted += new Selratia.Database.ConnectedDatabaseDeletedEventHandler(this.ctrlDatabaseAdministration1_OnConnectedDatabaseIsDeleted);
        // 
        // btnClose
        // 
        resources.ApplyResources(this.btnClose, "btnClose");
        this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnClose.Name = "btnClose";
        this.btnClose.Click += new System.EventHandler(this.btnClose_Click_1);
        // 
        // DatabaseAdministrationForm
        // 
        resources.ApplyResources(this, "$this");
        this.CancelButton = this.btnClose;
        this.Controls.Add(this.btnClose);
        this.Controls.Add(this.ctrlDatabaseAdministration1);
        this.Controls.Add(this.panelImage);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "DatabaseAdministrationForm";
        this.ShowInTaskbar = false;
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DatabaseAdministrationForm_FormClosing);
        this.Load += new System.EventHandler(this.DatabaseAdministrationForm_Load);
        this.ResumeLayout(false);
    }
}
