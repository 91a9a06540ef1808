/*
 * Shows the database creator control in a dialog and records each successful creation in the
 * recent connections file. The control's OnCancel event closes the form. Its OnSuccess event turns
 * LastCreatedConnection into a stored connection entry, inserts it at the top of the saved list,
 * writes the list back, and raises the static OnCreationAndSaveDoneSuccess event. While the
 * control reports IsCreating, any attempt to close is refused and an information message is shown.
 */
using Selratia.Controls.UI;
using Selratia.Database;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Images;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.UI;

public class CreateDatabaseForm : RootForm2
{
    #region Events

    // ReSharper disable once EventNeverSubscribedTo.Global
    /// <summary>
    ///     Occurs when [on creation and save done success].
    /// </summary>
    public static event DatabaseCreatorEventHandler? OnCreationAndSaveDoneSuccess;

    #endregion

    #region Constructors

    /// <summary>
    ///     Initializes a new instance of the <see cref="CreateDatabaseForm" /> class.
    /// </summary>
    public CreateDatabaseForm() : base()
    {
        InitializeComponent();
        // Escape is routed to the control's own close button, because the form has no close button
        // of its own.
        CancelButton = ctrlDatabaseCreator.CloseButton;
        ImageLoader imageLoader = ImageLoader.Instance;
        panelImage.BackgroundImage = imageLoader.GetAdministrationImage();
        Icon = imageLoader.GetAdministrationIcon();
    }

    #endregion

    #region Properties

    /// <summary>
    ///     Gets or sets the task controller.
    /// </summary>
    /// <value>The task controller.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal MainController TaskController { get; set; }

    #endregion

    private ctrlDatabaseCreator ctrlDatabaseCreator;

    #region Operations

    private void CtrlDatabaseCreator_OnCancel(object? sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// FormClosing covers every way of closing, including Escape, the cancel event and the window's
    /// close box, so none of them can interrupt a creation in progress.
    /// </summary>
    private void CreateDatabaseForm_Closing(object? sender, CancelEventArgs e)
    {
        if (ctrlDatabaseCreator.IsCreating)
        {
            MessageBoxHelper.Instance.Information(Literals.Instance.GetLiteral("DATABASE_CREATION_IS_WORKING"));
            e.Cancel = true;
        }
    }

    private void ctrlDatabaseCreator_OnSuccess(object? sender, EventArgs e)
    {
        // The control's read-only connection is wrapped by the connection factory before a stored
        // entry is built from it.
        ColibriDatabaseConnection ctrlLastCreatedConnection = ObjectFactory.Create<IColibriDbConnectionFactory>().Create(ctrlDatabaseCreator.LastCreatedConnection);

        IDbConnectionFileRepository fileRecentConnectionsRepository = ObjectFactory.Create<IDbConnectionFileRepository>();
        // The whole recent list is read, changed in memory and written back as one unit.
        IList<ColibriDbConnection> connections = fileRecentConnectionsRepository.LoadConnections(CancellationToken.None);
        ColibriDbConnection connection
            = ColibriDbConnectionDtoFactory.Create(ctrlLastCreatedConnection, "", "", true, true, DateTime.UtcNow, DateTime.Now);
        // Index 0 places the new database first. Existing entries are kept, and no check is made
        // for an entry that is already in the list.
        connections.Insert(0, connection);
        fileRecentConnectionsRepository.SaveConnections(connections, CancellationToken.None);

        // The event is static, so subscribers get it from any instance. Because both sender and
        // args are null, handlers cannot tell which form raised it.
        OnCreationAndSaveDoneSuccess?.Invoke(null, null);
    }

    /// <summary>
    /// Gets the last create db connection.
    /// </summary>
    /// <returns></returns>
    public IReadonlyColibriDbConnection GetLastCreateDbConnection()
    {
        // Lets the caller read the control's last created connection after the dialog has closed.
        return ctrlDatabaseCreator.LastCreatedConnection;
    }

    #endregion

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Client.UI.CreateDatabaseForm));
        this.panelImage = new System.Windows.Forms.Panel();
        this.ctrlDatabaseCreator = new Selratia.Database.ctrlDatabaseCreator();
        this.SuspendLayout();
        // 
        // panelImage
        // 
        resources.ApplyResources(this.panelImage, "panelImage");
        this.panelImage.Name = "panelImage";
        // 
        // ctrlDatabaseCreator
        // 
        resources.ApplyResources(this.ctrlDatabaseCreator, "ctrlDatabaseCreator");
        this.ctrlDatabaseCreator.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        this.ctrlDatabaseCreator.MinimumSize = new System.Drawing.Size(413, 326);
        this.ctrlDatabaseCreator.Name = "ctrlDatabaseCreator";
        this.ctrlDatabaseCreator.OnCancel += new Selratia.Database.DatabaseCreatorEventHandler(this.CtrlDatabaseCreator_OnCancel);
        this.ctrlDatabaseCreator.OnSuccess += new Selratia.Database.DatabaseCreatorEventHandler(this.ctrlDatabaseCreator_OnSuccess);
        // 
        // CreateDatabaseForm
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.ctrlDatabaseCreator);
        this.Controls.Add(this.panelImage);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "CreateDatabaseForm";
        this.ShowInTaskbar = false;
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CreateDatabaseForm_Closing);
        this.ResumeLayout(false);

    }

    private Panel panelImage;
}
