/*
 * Edits one standard in a dialog whose pages are switched by a navigation bar. Assigning
 * StandardData checks the user's permissions for the sample type and group. It either stores the
 * data and fills every page, or fills the access-denied label and keeps the data out. OnLoad then
 * registers the pages with the navigation manager, applies the rules that force or lift read-only,
 * and pushes that state to every page through UpdateVisibility. Saving first validates the
 * editable pages through AcceptData, then opens a folder browser or checks the name and ID, and
 * finally calls standardData.Save. The fields readOnly, writePermission, accessDenied and
 * forceEdit are shared by all of these steps, so StandardData must be set before the form loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Security.Claims;
using System.Threading;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using Selratia.Specify.Domain;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.BusinessLayer;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Localization;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.EditSample.Model;
using Selratia.EditSample.Interfaces;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.DataBrowser;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Client.UI;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Controls.UI;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Reporting.Reports;
using Selratia.Ui.Message.Windows;
using Selratia.RecipeCalculation.VisibilityPopups;
using Selratia.Client;
using System.Linq;
using Selratia.Permissions;
using Selratia.Persistence.SqlServer;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.EditSample;

public partial class StandardDefForm : RootForm2, IStandardDataAccessor, ISampleEditor
{
    /// <summary>
    /// Fixed ids for the entries added to the export and change drop-down buttons. Each id belongs
    /// to exactly one menu entry and its click handler.
    /// </summary>
    static readonly Guid MenuIdReport = new Guid("{87D8E3A5-8649-4479-A254-D72D42BE44C7}");
    static readonly Guid MenuIdReportUser1 = new Guid("{A45F1A21-52AE-4A24-B44E-931D846479AE}");
    static readonly Guid MenuIdReportUser2 = new Guid("{33210EF3-2431-42D9-BA89-4E76AD50AC1F}");
    static readonly Guid MenuIdReportFromTemplate = new Guid("{FEE4514D-3CB7-4757-9BB5-9EEC669FB9FC}");
    static readonly Guid MenuIdSaveAsRecipe = new Guid("{EE892D2E-9C84-4A52-A3A6-E7B5143413CE}");
    static readonly Guid MenuIdSaveAs = new Guid("{00C0BDA4-8947-43F0-8880-35C7ED3C0A31}");
    static readonly Guid MenuIdChange = new Guid("{65EE7C34-C309-48EC-85EC-97D7B1F19624}");
    static readonly Guid MenuIdHistorize = new Guid("{4C7AFA49-F560-442B-807A-DCA29D6FCD6E}");

    /// <summary>
    /// Opens the form editable and with the change menu allowed, by chaining to the (false, true)
    /// constructor.
    /// </summary>
    public StandardDefForm() : this(false)
    {
    }

    /// <summary>
    /// Keeps the change menu allowed and passes only the read-only flag on.
    /// </summary>
    public StandardDefForm(bool readOnly) : this(readOnly, true)
    {
    }

    /// <summary>
    /// Pairs each bar button with the page it shows. Activate brings one registered page to the
    /// front, and the click handlers, OnLoad and AcceptData all go through it.
    /// </summary>
    private readonly NavigationBarManager barManager = new NavigationBarManager();
    /// <summary>
    /// The initializer is always overwritten by the three-argument constructor. It only matters as
    /// a default before that assignment runs.
    /// </summary>
    private readonly bool showChangeButton = true;

    /// <summary>
    /// InitializeComponent has to run first, because every control used below is created there.
    /// </summary>
    public StandardDefForm(bool readOnly, bool showChangeButton)
    {
        InitializeComponent();

        // Gives the colour page a reference back to this form.
        standardColorDefControl.StandardDefForm = this;
        this.readOnly = readOnly;
        this.showChangeButton = showChangeButton;

        // Menu entries are built only when a service factory exists. Without one, both drop-down
        // buttons get no entries from this constructor.
        if (ServiceLocator.ObjectFactory != null)
        {
            // Permissions are read once, at construction. Menu entries therefore reflect the user
            // as they were when the form was created.
            ClaimsPrincipal principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
            if (principal.HasColibriPermission(Permission.NewMasterstandardAllowed))
            {
                // Save As is offered only to users who may create new master standards.
                simpleDropDownButtonExport.AddMenuItem(MenuIdSaveAs, Literals.Instance["SAVE_AS"],
                    simpleButtonSaveAs_Click);
            }

            // Save-as-recipe is added for every user, as long as the factory exists.
            simpleDropDownButtonExport.AddMenuItem(MenuIdSaveAsRecipe, Literals.Instance["SAVE_RECIPE"],
                simpleButtonSaveAsRecipe_Click);
            if (principal.HasColibriPermission(Permission.StandardReport))
            {
                simpleDropDownButtonExport.AddMenuItem(MenuIdReport, Literals.Instance["REPORT"],
                    simpleButtonReport_Click);
            }
            // Report-from-template needs both the report permission and the template-use
            // permission.
            if (principal.HasColibriPermission(Permission.StandardReport)
                && principal.HasColibriPermission(Permission.ReportTemplateViewUse))
            {
                simpleDropDownButtonExport.AddMenuItem(MenuIdReportFromTemplate, Literals.Instance["REPORT_FROM_TEMPLATE"],
                    simpleButtonReportFromTemplate_Click);
            }
            if (principal.HasColibriPermission(Permission.StandardReport))
            {
                // The first user report option appears only if its stored print settings are
                // marked Active. The menu text is the stored Name, not a literal.
                PrintSettings usrSettingsPrintOption1 = UserSettings.Instance.GetPrintSettingsStandardReportOption1(SelratiaPersistenceManager.Instance.ConnectionString);
                if (usrSettingsPrintOption1.Active)
                {
                    simpleDropDownButtonExport.AddMenuItem(MenuIdReportUser1, usrSettingsPrintOption1.Name,
                        simpleButtonReportUser1_Click);
                }
            }
            if (principal.HasColibriPermission(Permission.StandardReport))
            {
                // Same rule as option 1, read from the second stored print setting.
                PrintSettings usrSettingsPrintOption2 = UserSettings.Instance.GetPrintSettingsStandardReportOption2(SelratiaPersistenceManager.Instance.ConnectionString);
                if (usrSettingsPrintOption2.Active)
                {
                    simpleDropDownButtonExport.AddMenuItem(MenuIdReportUser2, usrSettingsPrintOption2.Name,
                        simpleButtonReportUser2_Click);
                }
            }

            // Historize and Change go into the change drop-down. Whether that button shows at all
            // is decided later in UpdateVisibility, from readOnly, writePermission and
            // showChangeButton.
            if (principal.HasColibriPermission(Permission.SampleStatusHistorized))
            {
                simpleDropDownButtonChange.AddMenuItem(MenuIdHistorize, LiteralsResx.Historize, historizeButton_Click);
            }
            if (principal.HasColibriPermission(Permission.ChangeQcStandard))
            {
                simpleDropDownButtonChange.AddMenuItem(MenuIdChange, LiteralsResx.Change, changeButton_Click);
            }
        }

        // The 3D material page starts hidden and disabled. OnLoad re-enables it only for users
        // with the 3D viewer permission.
        matrialDefControl.Visible = false;
        matrialDefControl.Enabled = false;
        buttonMatrialDef.Enabled = false;
        buttonMatrialDef.Visibility = BarItemVisibility.Never;
    }

    /// <summary>
    /// Cancels the current spectrometer upload. A new source is created for each upload, and the
    /// old one is cancelled and disposed both before the next upload and on Dispose.
    /// </summary>
    CancellationTokenSource spectrometerCancellationTokenSource;

    /// <summary>
    /// Cancels the token source if it is still live, disposes it and clears the field. Any
    /// exception is swallowed so that neither Dispose nor a new upload fails here. With the field
    /// null, the call does nothing, so repeating it is harmless.
    /// </summary>
    private void CancelAndDisposeSpectrometerCancellationTokenSource()
    {
        try
        {
            // With a null source the comparison yields null rather than false, so Cancel is
            // skipped. Dispose is also skipped by its null-conditional.
            if (spectrometerCancellationTokenSource?.IsCancellationRequested == false)
            {
                spectrometerCancellationTokenSource?.Cancel();
            }

            spectrometerCancellationTokenSource?.Dispose();
        }
        catch (Exception) { }

        spectrometerCancellationTokenSource = null;
    }

    protected override void OnLoad(EventArgs e)
    {
        // Holding Ctrl+Shift+Alt while the form loads lets a user with write permission override
        // read-only. writePermission is set only by the StandardData setter, so this only works
        // when data was assigned before loading.
        if (writePermission &&
            (Control.ModifierKeys & Keys.Control) == Keys.Control &&
            (Control.ModifierKeys & Keys.Shift) == Keys.Shift &&
            (Control.ModifierKeys & Keys.Alt) == Keys.Alt)
        {
            forceEdit = true;
            readOnly = false;
        }

        ClaimsPrincipal principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
        // The default standard is always editable for users allowed to edit it, whatever the
        // permissions derived from the sample type.
        if (this.Standard != null && this.Standard.IsDefaultStandard && principal.HasColibriPermission(Permission.EditDefaultStandardAllowed))
        {
            forceEdit = true;
            readOnly = false;
        }

        // Page registration and event wiring run only at runtime, so the designer shows the raw
        // layout.
        if (!DesignMode)
        {
            // The colour, attributes, limits and formulation pages are always registered. Other
            // pages depend on permissions below.
            barManager.Add(buttonColorDef, standardColorDefControl, true);
            barManager.Add(buttonAttributes, standardAttributesControl, false);
            barManager.Add(buttonLimits, limitsControl, false);
            barManager.Add(buttonFormulation, formulationInputControl, false);

            // The dependent-standards page is registered either way, but its control and button
            // are disabled and hidden without the create-dependent-standard permission.
            if (principal.HasColibriPermission(Permission.CreateDependentStandard))
            {
                dependentStandardControl.Visible = true;
                dependentStandardControl.Enabled = true;
                buttonDependentStandards.Enabled = true;
                buttonDependentStandards.Visibility = BarItemVisibility.Always;
            }
            else
            {
                dependentStandardControl.Visible = false;
                dependentStandardControl.Enabled = false;
                buttonDependentStandards.Enabled = false;
                buttonDependentStandards.Visibility = BarItemVisibility.Never;
            }

            barManager.Add(buttonDependentStandards, dependentStandardControl, false);
            barManager.Add(buttonHistory, historyControl, false);

            if (principal.HasColibriPermission(Permission.ObjectViewer3D))
            {
                // With the 3D permission the page is enabled and registered. Its bar button still
                // keeps the Never visibility at this point.
                matrialDefControl.Visible = true;
                matrialDefControl.Enabled = true;
                buttonMatrialDef.Enabled = true;
                buttonMatrialDef.Visibility = BarItemVisibility.Never;

                barManager.Add(buttonMatrialDef, matrialDefControl, true);
            }

            // The change log fills the container whenever it is shown.
            changeLogControl.Dock = DockStyle.Fill;

            // The change log needs both the global change-log switch and the view permission.
            // Otherwise its button stays hidden and it is never registered.
            if (ColibriStatus.ChangeLogEnabled && principal.HasColibriPermission(Permission.ChangeLogView))
            {
                changeLogControl.Visible = true;
                changeLogControl.Enabled = true;
                barButtonItemChangeLog.Enabled = true;
                barButtonItemChangeLog.Visibility = BarItemVisibility.Always;

                barManager.Add(barButtonItemChangeLog, changeLogControl, false);
            }
            else
            {
                changeLogControl.Visible = false;
                changeLogControl.Enabled = false;
                barButtonItemChangeLog.Enabled = false;
                barButtonItemChangeLog.Visibility = BarItemVisibility.Never;
            }

            // Must come after every Add call, so that the container receives all registered pages.
            barManager.InitControls(panelStandardDefControlContainer);

            // The standard icon is set only when access was granted.
            if (!accessDenied)
            {
                Icon = ImageLoader.Instance.GetStandardIcon();
            }

            // KeyPreview lets the form see keys before the focused control does. Each handler is
            // removed before it is added, so a second run of OnLoad, as changeButton_Click
            // triggers, attaches it only once.
            this.KeyPreview = true;
            this.KeyDown -= StandardDefForm_KeyDown;
            this.KeyDown += StandardDefForm_KeyDown;

            FormClosing -= this.StandardDefForm_FormClosing;
            FormClosing += this.StandardDefForm_FormClosing;

            // Opens on the colour page unless ShowControls disabled its button. In that case it
            // opens on the attributes page.
            if (buttonColorDef.Enabled)
            {
                barManager.Activate(standardColorDefControl);
            }
            else
            {
                barManager.Activate(standardAttributesControl);
            }

            // The same key combination, plus the admin permission, also ticks "view all". The
            // checkbox handler turns that into IgnoreVisibility on the data.
            if (writePermission &&
                (Control.ModifierKeys & Keys.Control) == Keys.Control &&
                (Control.ModifierKeys & Keys.Shift) == Keys.Shift &&
                (Control.ModifierKeys & Keys.Alt) == Keys.Alt && principal.HasColibriPermission(Permission.AdminStandardAllowed))
            {
                checkEditViewAll.Checked = true;
            }

            // Unless editing is forced, the standard becomes read-only when it is used in a
            // result, historized or approved. This overrides a read-only state that came only from
            // permissions.
            if (!forceEdit)
            {
                if (SampleImpl.IsStandardOrDependentUsedInResult(this.Standard) || this.Standard?.IsHistorized == true || this.Standard?.Status == SampleLifeCycleStatus.Approved)
                {
                    readOnly = true;
                }
            }

            // Pushes the final readOnly value to every page and refreshes the buttons.
            this.UpdateVisibility();
        }

        // The base load runs after this setup, so base handlers already see the registered pages.
        base.OnLoad(e);

        // A denied form is centred on the primary screen. For example, a 1920×1080 screen and an
        // 800×600 form give Left 560 and Top 240.
        if(accessDenied)
        {
            Screen screen = Screen.PrimaryScreen;
            int screenHeight = screen.Bounds.Height;
            int screenWidth = screen.Bounds.Width;
            this.Left = (screenWidth - this.Width) / 2;
            this.Top = (screenHeight - this.Height) / 2;
        }
    }

    /// <summary>
    /// Decides the dialog result on every close, overriding the result set by any button. Changed
    /// data gives OK, so Edit returns true. Unchanged data is reloaded and gives Cancel.
    /// </summary>
    private void StandardDefForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (standardData != null)
        {
            if (standardData.HasChanged)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                standardData.Reload();
                this.DialogResult = DialogResult.Cancel;
            }
        }
    }

    /// <summary>
    /// Alt+D toggles "view all" for users with write permission. Every other key goes to the
    /// navigation manager, which may switch pages.
    /// </summary>
    private void StandardDefForm_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.D && e.Alt && writePermission)
        {
            checkEditViewAll.Checked = !checkEditViewAll.Checked;
            e.Handled = true;
        }
        else
        {
            barManager.HandleKeyEvent(e);
        }
    }

    /// <summary>
    /// Hands the same StandardData to each page and lets it refresh itself. Standard must not be
    /// null, because its Caption is read first.
    /// </summary>
    public void UpdateData()
    {
        Text = this.Standard.Caption;

        standardAttributesControl.StandardData = StandardData;
        standardAttributesControl.UpdateData();

        standardColorDefControl.StandardData = StandardData;
        standardColorDefControl.UpdateData();

        matrialDefControl.StandardData = StandardData;
        matrialDefControl.UpdateData();

        // The dependent page gets data only with the create permission. Otherwise it keeps
        // whatever it held before.
        if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CreateDependentStandard))
        {
            dependentStandardControl.StandardData = StandardData;
            dependentStandardControl.UpdateData();
        }

        formulationInputControl.StandardData = StandardData;
        formulationInputControl.UpdateData();

        limitsControl.StandardData = StandardData;
        limitsControl.UpdateData();

        historyControl.StandardData = StandardData;
        historyControl.UpdateData();

        // Template standards keep the previous change log, because their own log is never
        // assigned.
        if (StandardData != null && StandardData.Standard != null && !StandardData.Standard.IsStandardTemplate)
        {
            changeLogControl.ChangeLog = StandardData.Standard.ChangeLog;
        }

        // Runs last, so freshly loaded pages also receive the current read-only state.
        UpdateVisibility();
    }

    /// <summary>
    /// Brings the form in line with the read-only state: every page gets it, the save buttons show
    /// only while the standard can be edited (save-and-close only when SaveAndClose asks for it), the
    /// change menu (historize / change) only for a read-only standard the user may write, and the
    /// navigation buttons and the pages' own controls follow the visibility settings.
    /// </summary>
    private void UpdateVisibility()
    {
        // All eight pages are listed here. A new page must be added to this list to follow the
        // read-only state.
        foreach (IReadOnly page in new IReadOnly[]
                 {
                     standardColorDefControl, standardAttributesControl, limitsControl, formulationInputControl,
                     dependentStandardControl, historyControl, matrialDefControl, changeLogControl
                 })
        {
            page.ReadOnly = readOnly;
        }

        saveButton.Visible = !readOnly;
        saveAndCloseButton.Visible = !readOnly && saveAndClose;
        // Example: a read-only standard, a user with write permission and showChangeButton true
        // show the change drop-down. Making the standard editable hides it again.
        simpleDropDownButtonChange.Visible = readOnly && writePermission && showChangeButton;

        // Button visibility is set before each page applies its own visibility rules.
        UpdateNavigationButtonVisibility();
        foreach (INavigationBarControl page in new INavigationBarControl[]
                 {
                     standardColorDefControl, standardAttributesControl, limitsControl, formulationInputControl,
                     dependentStandardControl, historyControl, matrialDefControl, changeLogControl
                 })
        {
            page.UpdateVisibility();
        }
    }

    private void UpdateNavigationButtonVisibility()
    {
        // Null and default standards leave the buttons in their current state.
        if (this.Standard == null || this.Standard.IsDefaultStandard)
        {
            return;
        }

        IList<BarButtonItem> buttons = barManager.AllButtons;
        // With "view all" active, every button the manager returns is made visible. The visibility
        // table is not consulted.
        if (standardData.IgnoreVisibility)
        {
            foreach (BarButtonItem but in buttons)
            {
                but.Visibility = BarItemVisibility.Always;
            }
        }
        else
        {
            foreach (BarButtonItem but in buttons)
            {
                // Each button's visibility comes from the visibility table stored in the
                // standard's blob.
                VisibilityControl.ApplyDataTableToButton(this.Standard.BlobSampleDS.Visibility, but);
            }

            //Besondere Einschränkungen für Teiler und Substrat (auch für Kalibrier-Substrat).
            if (this.Standard.IsSubstrate)
            {
                // Example: a substrate hides limits, formulation and dependent standards. A tint
                // hides dependent standards, limits and history. A catalog shade hides only
                // dependent standards.
                buttonLimits.Visibility = BarItemVisibility.Never;
                buttonFormulation.Visibility = BarItemVisibility.Never;
                buttonDependentStandards.Visibility = BarItemVisibility.Never;
            }
            else if (this.Standard.SampleType == SAMPLE_TYPE.CatalogShade)
            {
                buttonDependentStandards.Visibility = BarItemVisibility.Never;
            }
            else if (this.Standard.SampleType == SAMPLE_TYPE.TINT)
            {
                buttonDependentStandards.Visibility = BarItemVisibility.Never;
                buttonLimits.Visibility = BarItemVisibility.Never;
                buttonHistory.Visibility = BarItemVisibility.Never;
            }

            if (!this.Standard.IsSubstrate) //Standard(mit Tönung) oder Teiler
            {
                // When the standard has a master, the dependent-standards button is relabelled
                // with the customised "Standard" literal plus a space.
                if (this.Standard.MasterStandard != null)
                {
                    buttonDependentStandards.Caption = CustomizedLiterals.Standard + " ";
                }
            }

            // Checked last, so the permission overrides whatever the visibility table allowed.
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CreateDependentStandard))
            {
                buttonDependentStandards.Visibility = BarItemVisibility.Never;
            }
        }
    }

    /// <summary>
    /// Enables or disables five of the navigation buttons. The attributes, material and change-log
    /// buttons are not touched. Called before loading, a disabled colour button makes OnLoad open
    /// on the attributes page.
    /// </summary>
    public void ShowControls(bool colorDef, bool limits, bool formulation, bool dependentStandards, bool history)
    {
        buttonColorDef.Enabled = colorDef;
        buttonLimits.Enabled = limits;
        buttonFormulation.Enabled = formulation;
        buttonDependentStandards.Enabled = dependentStandards;
        this.buttonHistory.Enabled = history;

        UpdateVisibility();
    }

    /// <summary>
    /// Each ItemClick handler only brings its own page to the front.
    /// </summary>
    private void buttonColorDef_ItemClick(object sender, EventArgs e)
    {
        barManager.Activate(standardColorDefControl);
    }

    private void buttonMatrialDef_ItemClick(object sender, EventArgs e)
    {
        barManager.Activate(matrialDefControl);
    }

    private void barButtonItemChangeLog_ItemClick(object sender, EventArgs e)
    {
        barManager.Activate(changeLogControl);
    }

    private void buttonLimits_ItemClick(object sender, EventArgs e)
    {
        barManager.Activate(limitsControl);
    }

    private void buttonFormulation_ItemClick(object sender, EventArgs e)
    {
        barManager.Activate(formulationInputControl);
    }

    private void buttonDependentStandards_ItemClick(object sender, EventArgs e)
    {
        barManager.Activate(dependentStandardControl);
    }

    /// <summary>
    /// value must not be null, since value.Standard is read immediately. The setter first decides
    /// access, then either stores the data or only fills the denial message.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public StandardData StandardData
    {
        get => standardData;
        set
        {
            var principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;

            // Collects one line per reason for the denial message.
            string insufficientPermissions = "";
            accessDenied = false;

            // For each listed sample type: no read or write permission means denied, read-only
            // permission sets readOnly, and write permission sets writePermission. Types without a
            // case leave these flags unchanged. Here readOnly and writePermission are only ever
            // set, never cleared.
            switch (value.Standard.SampleType)
            {
                case SAMPLE_TYPE.Backing:
                    if (!principal.HasColibriPermission(Permission.SubstrateW) &&
                        !principal.HasColibriPermission(Permission.SubstrateR))
                    {
                        insufficientPermissions += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") +
                                                   Environment.NewLine;
                        accessDenied = true;
                    }
                    else if (!principal.HasColibriPermission(Permission.SubstrateW) &&
                             principal.HasColibriPermission(Permission.SubstrateR))
                    {
                        readOnly = true;
                    }
                    else if (principal.HasColibriPermission(Permission.SubstrateW))
                    {
                        writePermission = true;
                    }

                    break;
                case SAMPLE_TYPE.Calibration_Backing:
                    if (!principal.HasColibriPermission(Permission.CalibrationSubstrateW) &&
                        !principal.HasColibriPermission(Permission.CalibrationSubstrateR))
                    {
                        insufficientPermissions += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") +
                                                   Environment.NewLine;
                        accessDenied = true;
                    }
                    else if (!principal.HasColibriPermission(Permission.CalibrationSubstrateW) &&
                             principal.HasColibriPermission(Permission.CalibrationSubstrateR))
                    {
                        readOnly = true;
                    }
                    else if (principal.HasColibriPermission(Permission.CalibrationSubstrateW))
                    {
                        writePermission = true;
                    }

                    break;
                case SAMPLE_TYPE.CatalogShade:
                    if (!principal.HasColibriPermission(Permission.CatalogW) &&
                        !principal.HasColibriPermission(Permission.CatalogR))
                    {
                        insufficientPermissions += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") +
                                                   Environment.NewLine;
                        accessDenied = true;
                    }
                    else if (!principal.HasColibriPermission(Permission.CatalogW) &&
                             principal.HasColibriPermission(Permission.CatalogR))
                    {
                        readOnly = true;
                    }
                    else if (principal.HasColibriPermission(Permission.CatalogW))
                    {
                        writePermission = true;
                    }

                    break;
                case SAMPLE_TYPE.Standard:
                    if (!principal.HasColibriPermission(Permission.StandardRw) &&
                        !principal.HasColibriPermission(Permission.StandardR))
                    {
                        insufficientPermissions += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") +
                                                   Environment.NewLine;
                        accessDenied = true;
                    }
                    else if (!principal.HasColibriPermission(Permission.StandardRw) &&
                             principal.HasColibriPermission(Permission.StandardR))
                    {
                        readOnly = true;
                    }
                    else if (principal.HasColibriPermission(Permission.StandardRw))
                    {
                        writePermission = true;
                    }

                    break;
                case SAMPLE_TYPE.StandardTemplate:
                    if (!principal.HasColibriPermission(Permission.StandardTemplateW) &&
                        !principal.HasColibriPermission(Permission.StandardTemplateR))
                    {
                        insufficientPermissions += Literals.Instance.GetLiteral("INSUFFICIENT_PERMISSIONS") +
                                                   Environment.NewLine;
                        accessDenied = true;
                    }
                    else if (!principal.HasColibriPermission(Permission.StandardTemplateW) &&
                             principal.HasColibriPermission(Permission.StandardTemplateR))
                    {
                        readOnly = true;
                    }
                    else if (principal.HasColibriPermission(Permission.StandardTemplateW))
                    {
                        writePermission = true;
                    }

                    break;
            }

            // Existing standards also need access through the user's group. New ones skip this
            // check.
            if (!value.Standard.IsNew && !value.Standard.HasCurrentUserGroupAccess)
            {
                insufficientPermissions += Literals.Instance.GetLiteral("INSUFFICIENT_GROUPACCESS") + Environment.NewLine;
                accessDenied = true;
            }

            if (accessDenied)
            {
                // Example: a standard type with neither permission and no group access produces
                // the denial header followed by two reason lines. standardData keeps its previous
                // value.
                labelAccessDenied.Text =
                    String.Format(Literals.Instance.GetLiteral("EDIT_SAMPLE_DENIED"),
                        Literals.Instance.GetLiteral("SAMPLE_TYPE_" + value.Standard.SampleType)) + Environment.NewLine +
                    insufficientPermissions;
            }
            else
            {
                this.standardData = value;
                // The default standard is always put into Development status while it is edited.
                if (standardData.Standard.IsDefaultStandard)
                {
                    standardData.Standard.Status = SampleLifeCycleStatus.Development;
                }
                UpdateData();

                UpdateNavigationButtonVisibility();
            }
        }
    }

    public IStandard Standard
    {
        get
        {
            // Null until StandardData has been accepted once.
            if (standardData != null)
            {
                return standardData.Standard;
            }
            else
            {
                return null;
            }
        }
    }

    private StandardData standardData;

    private void attributesBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
    {
        barManager.Activate(standardAttributesControl);
    }

    private void saveButton_Click(object sender, EventArgs e)
    {
        // The form closes through cancelButton_Click only when SaveWillCloseForm is set and the
        // save succeeded.
        this.Cursor = Cursors.WaitCursor;

        bool saveSuccess = Save();
        if (saveWillCloseForm && saveSuccess)
        {
            cancelButton_Click(sender, e);
        }

        this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Plain save: not a save-as, no previous ID, folder dialog allowed.
    /// </summary>
    internal bool Save()
    {
        return this.Save(false, null);
    }

    private bool Save(bool saveAs, string oldId)
    {
        return Save(saveAs, oldId, true);
    }

    /// <summary>
    /// Validates the pages, saves through standardData, and refreshes. It returns whether the save
    /// went ahead.
    /// </summary>
    private bool Save(bool saveAs, string oldId, bool saveToFolder)
    {
        this.Cursor = Cursors.WaitCursor;
        bool isSaved = true;

        if (standardData != null)
        {
            if (this.AcceptData())
            {
                IStandard standard = Standard;

                UpdatePreparation.UnchangeChanges(standard.SampleRow.Table.DataSet);

                // Warnings are only shown. They never stop the save.
                string allWarnings = standard.AllWarningsAsString;
                if (allWarnings != null)
                {
                    MessageBoxHelper.Instance.Warning(allWarnings);
                }

                var hasOpenFolderId = standard.FolderIDs.Count > 0;
                // New standards, except tints, always take the save-as path, so they get a folder.
                if (standard.SampleRow.RowState == DataRowState.Added || standard.IsNew)
                {
                    if (standard.SampleType != SAMPLE_TYPE.TINT)
                        saveAs = true;
                }

                // Example: FALSE never shows the browser. DONT_CARE shows it only for save-as.
                // TRUE also shows it when the standard is in no folder.
                if (saveToFolder && forceSelectTargetFolder != TRI_STATE_BOOL.FALSE &&
                    (saveAs || (forceSelectTargetFolder == TRI_STATE_BOOL.TRUE && !hasOpenFolderId)))
                {
                    FolderExplorerForm browser = new FolderExplorerForm();

                    // Substrate targets depend on write permissions. Without either permission the
                    // browser gets an empty node list.
                    if (standard.IsSubstrate)
                    {
                        var principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;

                        var explorerNodes = new List<Selratia.DataBrowser.Explorer.DataModel.ExplorerNode>();
                        if (principal.HasColibriPermission(Permission.CalibrationSubstrateW))
                        {
                            explorerNodes.Add(new DataBrowser.Explorer.DataModel.CalibrationSubstrateFolderNode());
                        }

                        if (principal.HasColibriPermission(Permission.SubstrateW))
                        {
                            explorerNodes.Add(new DataBrowser.Explorer.DataModel.SubstrateFolderNode());
                        }

                        browser.ExplorerNodes = explorerNodes.ToArray();
                    }
                    else if (standard.IsStandardTemplate)
                    {
                        browser.ExplorerNodes = new DataBrowser.Explorer.DataModel.ExplorerNode[]
                            { new DataBrowser.Explorer.DataModel.StandardTemplateFolderNode() };
                    }
                    else
                    {
                        browser.ExplorerNodes = new DataBrowser.Explorer.DataModel.ExplorerNode[]
                            { new DataBrowser.Explorer.DataModel.StandardFolderNode() };
                    }

                    // The browser opens with the current name and ID filled in, and the user may
                    // change both.
                    browser.SetForceSelectNode();
                    browser.ShowNameEdit = true;
                    browser.NameEditValue = standard.Name;
                    browser.ShowIDEdit = true;
                    browser.IDEditValue = standard.ID;
                    browser.Text = LiteralsResx.SELECT_FOLDER;
                    browser.EnableDetails = true;
                    // The dialog runs inside this context object, which is disposed when it
                    // closes.
                    using (new ClassicRepositoryLoadSampleForNavigationContext())
                    {
                        browser.ShowDialog();
                    }

                    // Only choosing a folder counts. Closing the browser any other way marks the
                    // save as failed and saves nothing.
                    if (browser.SelectedNode is DataBrowser.Explorer.DataModel.FolderNode)
                    {
                        standard.Name = browser.NameEditValue;
                        // Example: Save As from ID "A1" with the ID left at "A1" clears the ID, so
                        // the copy does not carry it.
                        if (oldId != null && oldId == browser.IDEditValue)
                        {
                            standard.ID = null;
                        }
                        else
                        {
                            standard.ID = browser.IDEditValue;
                        }

                        IFolder aFolder =
                            (browser.SelectedNode as DataBrowser.Explorer.DataModel.FolderNode).Folder;
                        // The standard ends up in exactly the chosen folder.
                        standard.RemoveFromAllFolders();
                        standard.AddToFolder(aFolder);
                        // A duplicate ID is saved only after the user confirms the question.
                        isSaved = standard.IsIdUnique;
                        if (isSaved)
                        {
                            standardData.Save();
                        }
                        else
                        {
                            if (MessageBoxHelper.Instance.YesNoQuestion(Literals.Instance.GetLiteral("ID_EXISTS")) ==
                                System.Windows.Forms.DialogResult.Yes)
                            {
                                standardData.Save();
                            }
                        }

                        // Remembers the folder and standard, so browsers can preselect them later.
                        OpenFoldersKeeper.Instance.SetLastSelectedItem(aFolder.OID, standardData.Standard.OID);
                    }
                    else
                    {
                        isSaved = false;
                    }

                    browser.Dispose();
                }
                else
                {
                    // Without the folder dialog, the name must be unique in the parent folders
                    // before the ID is checked at all.
                    isSaved = standard.IsNameUniqueInParentFolders;

                    if (isSaved)
                    {
                        isSaved = standard.IsIdUnique;

                        if (isSaved)
                        {
                            standardData.Save();
                        }
                        else
                        {
                            if (MessageBoxHelper.Instance.YesNoQuestion(Literals.Instance.GetLiteral("ID_EXISTS")) ==
                                System.Windows.Forms.DialogResult.Yes)
                            {
                                standardData.Save();
                            }
                        }
                    }
                    else
                    {
                        MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("NAME_EXISTS"));
                    }
                }

                // Refreshes every page after the save attempt, whatever its outcome.
                UpdateData();
            }
        }

        this.Cursor = Cursors.Default;

        return isSaved;
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
        this.Cursor = Cursors.WaitCursor;
        // FormClosing sets the final DialogResult.
        this.Close();
    }

    /// <summary>
    /// Validates the editable pages in a fixed order: colour, attributes, limits, formulation. It
    /// stops at the first page that rejects its input and shows that page. The dependent, history,
    /// 3D and change-log pages are not validated.
    /// </summary>
    public bool AcceptData()
    {
        if (!standardColorDefControl.AcceptData())
        {
            barManager.Activate(standardColorDefControl);
            return false;
        }

        if (!standardAttributesControl.AcceptData())
        {
            barManager.Activate(standardAttributesControl);
            return false;
        }

        if (!limitsControl.AcceptData())
        {
            barManager.Activate(limitsControl);
            return false;
        }

        if (!formulationInputControl.AcceptData())
        {
            barManager.Activate(formulationInputControl);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Controls when Save opens the folder browser; see the condition in Save.
    /// </summary>
    private TRI_STATE_BOOL forceSelectTargetFolder = TRI_STATE_BOOL.DONT_CARE;

    [DefaultValue(TRI_STATE_BOOL.DONT_CARE)]
    [Category("StandardDefForm")]
    public TRI_STATE_BOOL ForceSelectTargetFolder
    {
        [DebuggerStepThrough] get => forceSelectTargetFolder;

        [DebuggerStepThrough] set => forceSelectTargetFolder = value;
    }

    private bool saveWillCloseForm;

    [DefaultValue(false)]
    [Category("StandardDefForm")]
    public bool SaveWillCloseForm
    {
        [DebuggerStepThrough] get => saveWillCloseForm;

        // Also relabels the save button to match what it will do.
        set
        {
            saveWillCloseForm = value;
            saveButton.Text = Literals.Instance[saveWillCloseForm ? "SAVE_AND_CLOSE" : "SAVE"];
        }
    }

    /// <summary>
    /// True when the pages must not accept edits. Set by permissions, by the standard's status, or
    /// by forced edit; UpdateVisibility applies it.
    /// </summary>
    private bool readOnly;

    private bool saveAndClose;
    private bool accessDenied;
    private bool forceEdit;
    private bool writePermission;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool SaveAndClose
    {
        get => saveAndClose;

        // Refreshes the buttons at once, so save-and-close appears or disappears immediately.
        set
        {
            saveAndClose = value;
            UpdateVisibility();
        }
    }

    /// <summary>
    /// Modal edit. Assigning StandardData runs the permission check before the dialog opens. The
    /// result is true only when FormClosing found changed data.
    /// </summary>
    public bool Edit(ISample sample, TRI_STATE_BOOL theForceSelectTargetFolder)
    {
        ForceSelectTargetFolder = theForceSelectTargetFolder;
        this.StandardData = new StandardData((IStandard)sample);
        this.ShowDialog();
        return this.DialogResult == System.Windows.Forms.DialogResult.OK;
    }

    public bool Edit(Guid sampleOid)
    {
        // Loads the standard by its id and edits it modally, without forcing a folder choice.
        var standard = ColibriBusinessObjectFactory.GetDependentStandard(sampleOid);
        return this.Edit(standard, TRI_STATE_BOOL.DONT_CARE);
    }

    public void Edit(ISample sample, TRI_STATE_BOOL theForceSelectTargetFolder, Form parentForm)
    {
        // Without a parent form outside the Colibri application, the modal path is used; a missing
        // factory also leads there. Otherwise the form opens modeless, as an MDI child when the
        // parent is an MDI container.
        var appType = ServiceLocator.ObjectFactory?.Create<IAppType>();
        if (parentForm == null && (appType == null || !appType.IsColibri))
        {
            this.Edit(sample, theForceSelectTargetFolder);
        }
        else
        {
            ForceSelectTargetFolder = theForceSelectTargetFolder;
            this.StandardData = new StandardData((IStandard)sample);
            if (parentForm != null && parentForm.IsMdiContainer == true)
            {
                this.MdiParent = parentForm;
            }

            this.Show();
        }
    }

    public void Edit(Guid sampleOid, Form parentForm)
    {
        IDependentStandard standard = ColibriBusinessObjectFactory.GetDependentStandard(sampleOid);
        this.Edit(standard, TRI_STATE_BOOL.DONT_CARE, parentForm);
    }

    public void Edit(SampleBO sampleBo, SampleDS.SampleRow sampleRow, Form parentForm)
    {
        // Wraps an existing business object and row as a standard before editing it.
        IDependentStandard standard = new SampleImpl(sampleBo, sampleRow);
        this.Edit(standard, TRI_STATE_BOOL.DONT_CARE, parentForm);
    }

    #region button save as

    /// <summary>
    /// Save As copies the standard into a new editable one and saves it with the folder browser. If
    /// that save fails, the original standard and its read-only state come back.
    /// </summary>
    private void simpleButtonSaveAs_Click(object sender, EventArgs e)
    {
        this.Cursor = Cursors.WaitCursor;

        if (AcceptData())
        {
            var standard = Standard;
            bool tempReadOnly = readOnly;

            // Calibration bars are cloned without copying the master.
            bool copyMaster = Standard.SampleType != SAMPLE_TYPE.CALBAR;

            var newStandard = standard.Clone(false, true, true, false, copyMaster);

            newStandard.Status = SampleLifeCycleStatus.Development;

            // Reloads while standardData still holds the original, so its unsaved edits are
            // discarded before the copy takes its place.
            standardData.Reload();

            newStandard.RemoveFromAllFolders();
            standardData.Standard = (IStandard)newStandard;
            // The copy starts outside any folder and without a master standard.
            standardData.Standard.MasterStandard = null;
            readOnly = false;
            UpdateData();
            // Passes the original ID, so an unchanged ID is cleared in Save.
            if (!Save(true, standard.ID))
            {
                standardData.Standard = standard;
                readOnly = tempReadOnly;
                UpdateData();
            }

            UpdateVisibility();
        }

        this.Cursor = Cursors.Default;
    }

    #endregion

    private void visibilityButton_Click(object sender, EventArgs e)
    {
        // The dialog edits the visibility table in the standard's blob. Its changes are written
        // back only on OK, while the pages and buttons are refreshed in either case.
        VisibilityForm form = new VisibilityForm(barManager, this.Standard.BlobSampleDS.Visibility);

        if (form.ShowDialog(this) == DialogResult.OK)
        {
            foreach (VisibilityControl visibilityControl in form.VisibilityControls)
            {
                visibilityControl.ApplyStateToDataTable(this.Standard.BlobSampleDS.Visibility);

            }
        }

        ViewVisibility();

        form.Dispose();

        UpdateNavigationButtonVisibility();
    }

    /// <summary>
    /// Applies the visibility table to each registered page's controlled controls. Pages without
    /// such a list are skipped, and "view all" simply enables every listed control.
    /// </summary>
    private void ViewVisibility()
    {
        foreach (INavigationBarControl controls in barManager.AllNavigationBarControls)
        {
            IList<Control> controlList = controls.VisibilityControlledControls;

            if (controlList != null)
            {
                if (standardData.IgnoreVisibility)
                {
                    VisibilityControl.EnableControls(controlList);
                }
                else
                {
                    VisibilityControl.ApplyDataTableToControls(this.Standard.BlobSampleDS.Visibility, controlList, false);
                }
            }
        }
    }

    private void checkEditViewAll_CheckedChanged(object sender, EventArgs e)
    {
        // Feeds IgnoreVisibility, which both the control and the button visibility read.
        standardData.IgnoreVisibility = checkEditViewAll.Checked;
        ViewVisibility();
        UpdateNavigationButtonVisibility();
    }

    private void simpleButtonApplyVisibilitySettings_Click(object sender, EventArgs e)
    {
        this.Cursor = Cursors.WaitCursor;

        // Only a Yes replaces this standard's blob with the default standard's blob, which carries
        // its visibility table.
        DialogResult res = MessageBoxHelper.Instance.YesNoQuestion("APPLY_VISIBILITY_SETTINGS");
        if (res == DialogResult.Yes)
        {
            ((SampleImpl)Standard).Blob = ((SampleImpl)ColibriBusinessObjectFactory.GetDefaultStandard()).Blob;

            ViewVisibility();
            UpdateVisibility(); //Um 3D Button neu zu berechnen, falls kein 3D-Objekt uisprünglich vorhanden war.
        }

        this.Cursor = Cursors.Default;
    }

    private void simpleButtonSaveAsRecipe_Click(object sender, EventArgs e)
    {
        this.Cursor = Cursors.WaitCursor;

        // The validation result is ignored here, so the recipe is built from whatever the pages
        // hold.
        AcceptData();

        SaveRecipeForm form = new SaveRecipeForm();
        form.RecipeName = this.Standard.Name;

        if (form.ShowDialog(ColibriMainForm.Instance) == DialogResult.OK)
        {
            IRecipeResult recipeResult = this.Standard.GenerateRecipe();
            IFolder newFolder = ColibriBusinessObjectFactory.GetFolderIfExists(form.FolderOID);

            // A folder that no longer exists silently skips the save. The recipe is marked as
            // system generated before saving.
            if (newFolder != null)
            {
                recipeResult.Folder = newFolder;

                recipeResult.Name = form.RecipeName;

                recipeResult.LastResultSequence.ResultRow.RecipeType =
                    (int)RECIPE_TYPE.SYSTEM_GENERATED;

                recipeResult.Save();
            }
        }

        form.Dispose();

        this.Cursor = Cursors.Default;
    }

    private void historizeButton_Click(object sender, EventArgs e)
    {
        this.Cursor = Cursors.WaitCursor;

        AcceptData();

        // Historize yields a standard, which is set to Development, saved, and becomes the
        // standard being edited, now editable.
        var newestOldStandard = this.Standard.NewestStandard.Historize();
        newestOldStandard.Status = SampleLifeCycleStatus.Development;
        newestOldStandard.Save();

        standardData.Standard = newestOldStandard;
        readOnly = false;

        UpdateData();

        this.Cursor = Cursors.Default;
    }

    private void changeButton_Click(object sender, EventArgs e)
    {
        // Only users with write permission can unlock. OnLoad is run again to apply forced editing
        // to the layout and the pages.
        if (writePermission)
        {
            forceEdit = true;
            readOnly = false;
            this.OnLoad(null);
        }
    }

    private void buttonHistory_ItemClick(object sender, ItemClickEventArgs e)
    {
        barManager.Activate(historyControl);
    }

    private void saveAndCloseButton_Click(object sender, EventArgs e)
    {
        this.Cursor = Cursors.WaitCursor;
        // Saves without the folder browser and closes whether or not the save succeeded.
        Save(false, null, false);
        cancelButton_Click(sender, e);
        this.Cursor = Cursors.Default;
    }

    private void buttonUploadToSpectro_Click(object sender, EventArgs e)
    {
        // Cancels any earlier upload before starting a new one.
        CancelAndDisposeSpectrometerCancellationTokenSource();
        this.Cursor = Cursors.WaitCursor;
        ISpectroDriverV2 spectro = CurrentSpectroDriverHelperClass.GetCurrentDriver() as ISpectroDriverV2;

        var caps = spectro?.GetDeviceCapabilities();
        // Uploads only when the current driver reports the sample-upload capability. Otherwise
        // nothing happens apart from the cursor change.
        if (caps != null && caps.ContainsKey(DeviceCapability.UploadSamples))
        {
            SampleBO standard = ((SampleImpl)standardData.Standard).SingleSampleDS;
            spectro.Spectrum = new SpectrumBO();
            spectrometerCancellationTokenSource = new CancellationTokenSource();
            // The driver gets a fresh empty spectrum and the new token. The number of uploaded
            // standards it returns is shown to the user.
            int count = spectro.UploadSamples(standard, DeviceCapability.UploadSamples, false, spectrometerCancellationTokenSource.Token);
            MessageBoxHelper.Instance.Information("UPLOADED_STANDARDS", count.ToString(CultureInfo.CurrentCulture));
        }
        this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Builds the report type named in the standard's report settings and outputs it as the
    /// standard-report print settings say: preview, printer dialog, or direct print to the named
    /// printer.
    /// </summary>
    private void simpleButtonReport_Click(object sender, EventArgs e)
    {
        SampleImpl std = (SampleImpl)Standard;
        ReportSettingsImpl reportSetting = std.ReportSettingsImpl;

        XtraReport reportToShow;
        if (reportSetting.ReportType == ReportTypeEnum.AdvancedStandardReport)
        {
            reportToShow = new AdvancedStandardReport(new BindingList<IStandardData> { std }, reportSetting);
        }
        else
        {
            StandardReport report = new StandardReport(std, reportSetting);
            report.CreateReport();
            reportToShow = report;
        }

        PrintSettings printSettings = UserSettings.Instance.PrintSettingsStandardReport;
        if (printSettings.ShowPrintPreview)
        {
            reportToShow.ShowPreviewDialog();
        }
        else if (printSettings.ShowPrinterDialog)
        {
            reportToShow.PrintDialog();
        }
        else
        {
            reportToShow.Print(printSettings.PrinterName);
        }
    }

    private void simpleButtonReportUser1_Click(object sender, EventArgs e)
    {
        SampleImpl std = (SampleImpl)Standard;
        PrintSettings printSettings = UserSettings.Instance.GetPrintSettingsStandardReportOption1(SelratiaPersistenceManager.Instance.ConnectionString);
        // Uses the template stored in print option 1. When no settings are found for it, the
        // standard's own settings are used.
        ReportSettingsImpl reportSetting = ReportSettingsImpl.GetReportSettings(printSettings.ReportTemplateOid) ?? std.ReportSettingsImpl;

        XtraReport reportToShow;
        if (reportSetting.ReportType == ReportTypeEnum.AdvancedStandardReport)
        {
            reportToShow = new AdvancedStandardReport(new BindingList<IStandardData> { std }, reportSetting);
        }
        else
        {
            StandardReport report = new StandardReport(std, reportSetting);
            report.CreateReport();
            reportToShow = report;
        }

        if (printSettings.ShowPrintPreview)
        {
            reportToShow.ShowPreviewDialog();
        }
        else if (printSettings.ShowPrinterDialog)
        {
            reportToShow.PrintDialog();
        }
        else
        {
            reportToShow.Print(printSettings.PrinterName);
        }
    }

    private void simpleButtonReportUser2_Click(object sender, EventArgs e)
    {
        SampleImpl std = (SampleImpl)Standard;
        PrintSettings printSettings = UserSettings.Instance.GetPrintSettingsStandardReportOption2(SelratiaPersistenceManager.Instance.ConnectionString);
        // Same as option 1, read from the second stored print setting.
        ReportSettingsImpl reportSetting = ReportSettingsImpl.GetReportSettings(printSettings.ReportTemplateOid) ?? std.ReportSettingsImpl;

        XtraReport reportToShow;
        if (reportSetting.ReportType == ReportTypeEnum.AdvancedStandardReport)
        {
            reportToShow = new AdvancedStandardReport(new BindingList<IStandardData> { std }, reportSetting);
        }
        else
        {
            StandardReport report = new StandardReport(std, reportSetting);
            report.CreateReport();
            reportToShow = report;
        }

        if (printSettings.ShowPrintPreview)
        {
            reportToShow.ShowPreviewDialog();
        }
        else if (printSettings.ShowPrinterDialog)
        {
            reportToShow.PrintDialog();
        }
        else
        {
            reportToShow.Print(printSettings.PrinterName);
        }
    }

    private void simpleButtonReportFromTemplate_Click(object sender, EventArgs e)
    {
        ReportSettingsSelectionForm form = new ReportSettingsSelectionForm();

        // Only standard and advanced standard report templates can be picked.
        form.BrowseAdvancedJobReportTemplate = false;
        form.BrowseJobReportTemplate = false;
        form.BrowseStandardReportTemplate = true;
        form.BrowseAdvancedStandardReportTemplate = true;
        form.BrowseRecipeReportTemplate = false;
        form.BrowseAdvancedRecipeReportTemplate = false;

        if (form.ShowDialog() == DialogResult.OK &&
            form.ReportSettingsRows != null &&
            form.ReportSettingsRows.Length > 0)
        {
            // Only the first selected template is used. A job-report type builds a StandardReport;
            // any other type builds the advanced report.
            ReportSettingsDS.ReportSettingsRow row = form.ReportSettingsRows[0];

            XtraReport reportToShow;
            if (row.ReportType == (int)ReportTypeEnum.JobReport)
            {
                StandardReportSettingsImpl settings = new StandardReportSettingsImpl(form.ReportSettingsRows[0]);
                StandardReport report = new StandardReport(this.Standard, settings);
                report.CreateReport();
                reportToShow = report;
            }
            else
            {
                reportToShow = new AdvancedStandardReport(new BindingList<IStandardData> { (SampleImpl)this.Standard }, new ReportSettingsImpl(row));
            }

            var printSettings = UserSettings.Instance.PrintSettingsStandardReport;

            if (printSettings.ShowPrintPreview)
            {
                reportToShow.ShowPreviewDialog();
            }
            else if (printSettings.ShowPrinterDialog)
            {
                reportToShow.PrintDialog();
            }
            else
            {
                reportToShow.Print(printSettings.PrinterName);
            }
        }
    }

    #region ModifyUI

    /// <summary>
    /// Disables every page control. The navigation buttons stay enabled, so pages can still be
    /// switched.
    /// </summary>
    internal void LockTabs()
    {
        matrialDefControl.Enabled = false;
        changeLogControl.Enabled = false;
        historyControl.Enabled = false;
        dependentStandardControl.Enabled = false;
        limitsControl.Enabled = false;
        standardAttributesControl.Enabled = false;
        formulationInputControl.Enabled = false;
        standardColorDefControl.Enabled = false;
        dependentStandardControl.Enabled = false;
    }

    #endregion
}
