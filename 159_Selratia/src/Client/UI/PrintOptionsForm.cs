/*
 * A tabbed dialog for editing print options for recipe, standard and QC reports, plus report and
 * QC printer settings. Its constructor builds the controls and zeroes two scroll minimums when the
 * persistence manager is not initialized. On Load, the two printer settings tabs are shown or
 * hidden by user permission. OK first accepts both printer settings controls, then validates the
 * three option controls in a fixed order and stays open on the first one that fails. Cancel only
 * closes and disposes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.Client.UI;

public class PrintOptionsForm : Selratia.Controls.UI.RootForm2
{
    public PrintOptionsForm()
    {
        InitializeComponent();
        Icon = Selratia.Images.ImageLoader.Instance.GetPrinterIcon();

        // Without an initialized persistence manager, the recipe and standard option controls drop
        // their 250x491 designer minimum scroll size to 0x0. The QC option control keeps its
        // minimum.
        if (!BusinessLayer.SelratiaPersistenceManager.IsInitialized)
        {
            recipeReportPrintOptionsControl.MinimumScrollSize = new Size(0, 0);
            standardReportPrintOptionsControl.MinimumScrollSize = new Size(0, 0);
        }
    }

    private void simpleButtonClose_Click(object sender, EventArgs e)
    {
        // These two results are not checked, and the calls come before the validation chain, so
        // they run even when a later option tab fails.
        reportPrinterSettingsControl.AcceptData();
        qcPrinterSettingsControl.AcceptData();

        // Validation runs recipe, then standard, then QC. The first control that returns false has
        // its tab selected and the dialog stays open, so the controls after it are not checked in
        // that click.
        if (!recipeReportPrintOptionsControl.AcceptData())
        {
            tabControl.SelectedTabPage = xtraTabPageRecipePrintOptions;
            return;
        }

        if (!standardReportPrintOptionsControl.AcceptData())
        {
            tabControl.SelectedTabPage = xtraTabPageStandardPrintOptions;
            return;
        }

        if (!qcReportPrintOptionsControl.AcceptData())
        {
            tabControl.SelectedTabPage = xtraTabPageQcPrintOptions;
            return;
        }

        // OK is set here because simpleButtonOK has DialogResult.None. A button with a
        // DialogResult would close the modal form before these checks ran.
        DialogResult = DialogResult.OK;
        Close();
        Dispose();
    }

    private void simpleButtonCancel_Click(object sender, EventArgs e)
    {
        Close();
        Dispose();
    }

    #region "Form Events..."

    private void PrintOptionsForm_Load(object sender, EventArgs e)
    {
        // tabPage1 holds the report printer settings and tabPage2 the QC printer settings. Each is
        // kept only if the current user's principal has the matching permission.
        AddRemoveTabPageAccordingToPermission(Permissions.Permission.PrintRecipe, tabPage1);
        AddRemoveTabPageAccordingToPermission(Permissions.Permission.PrintQc, tabPage2);
    }

    /// <summary>
    /// The Contains checks keep the call repeatable: a permitted page already present is not added
    /// a second time, and a denied page is removed only if present.
    /// </summary>
    private void AddRemoveTabPageAccordingToPermission(Permissions.Permission permission, DevExpress.XtraTab.XtraTabPage tabPage)
    {
        if (Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(permission))
        {
            if (!tabControl.TabPages.Contains(tabPage))
            {
                tabControl.TabPages.Add(tabPage);
            }
        }
        else
        {
            if (tabControl.TabPages.Contains(tabPage))
            {
                tabControl.TabPages.Remove(tabPage);
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintOptionsForm));
        recipeReportPrintOptionsControl = new Report.RecipeReportPrintOptionsControl();
        standardReportPrintOptionsControl = new Report.StandardReportPrintOptionsControl();
        qcReportPrintOptionsControl = new Report.QcReportPrintOptionsControl();
        tabControl = new DevExpress.XtraTab.XtraTabControl();
        xtraTabPageRecipePrintOptions = new DevExpress.XtraTab.XtraTabPage();
        xtraTabPageQcPrintOptions = new DevExpress.XtraTab.XtraTabPage();
        xtraTabPageStandardPrintOptions = new DevExpress.XtraTab.XtraTabPage();
        tabPage1 = new DevExpress.XtraTab.XtraTabPage();
        reportPrinterSettingsControl = new Report.ReportPrinterSettingsControl();
        tabPage2 = new DevExpress.XtraTab.XtraTabPage();
        qcPrinterSettingsControl = new Report.QCPrinterSettingsControl();
        simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
        simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
        ((System.ComponentModel.ISupportInitialize)recipeReportPrintOptionsControl).BeginInit();
        ((System.ComponentModel.ISupportInitialize)recipeReportPrintOptionsControl.ScrollableArea).BeginInit();
        ((System.ComponentModel.ISupportInitialize)standardReportPrintOptionsControl).BeginInit();
        ((System.ComponentModel.ISupportInitialize)standardReportPrintOptionsControl.ScrollableArea).BeginInit();
        ((System.ComponentModel.ISupportInitialize)qcReportPrintOptionsControl).BeginInit();
        ((System.ComponentModel.ISupportInitialize)qcReportPrintOptionsControl.ScrollableArea).BeginInit();
        ((System.ComponentModel.ISupportInitialize)tabControl).BeginInit();
        tabControl.SuspendLayout();
        xtraTabPageRecipePrintOptions.SuspendLayout();
        xtraTabPageQcPrintOptions.SuspendLayout();
        xtraTabPageStandardPrintOptions.SuspendLayout();
        tabPage1.SuspendLayout();
        tabPage2.SuspendLayout();
        SuspendLayout();
        // 
        // recipeReportPrintOptionsControl
        // 
        resources.ApplyResources(recipeReportPrintOptionsControl, "recipeReportPrintOptionsControl");
        recipeReportPrintOptionsControl.MinimumScrollSize = new Size(250, 491);
        recipeReportPrintOptionsControl.Name = "recipeReportPrintOptionsControl";
        // 
        // recipeReportPrintOptionsControl.ScrollableArea
        // 
        recipeReportPrintOptionsControl.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        resources.ApplyResources(recipeReportPrintOptionsControl.ScrollableArea, "recipeReportPrintOptionsControl.ScrollableArea");
        recipeReportPrintOptionsControl.ScrollableArea.Name = "ScrollableArea";
        // 
        // standardReportPrintOptionsControl
        // 
        resources.ApplyResources(standardReportPrintOptionsControl, "standardReportPrintOptionsControl");
        standardReportPrintOptionsControl.MinimumScrollSize = new Size(250, 491);
        standardReportPrintOptionsControl.Name = "standardReportPrintOptionsControl";
        // 
        // standardReportPrintOptionsControl.ScrollableArea
        // 
        standardReportPrintOptionsControl.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        resources.ApplyResources(standardReportPrintOptionsControl.ScrollableArea, "standardReportPrintOptionsControl.ScrollableArea");
        standardReportPrintOptionsControl.ScrollableArea.Name = "ScrollableArea";
        // 
        // qcReportPrintOptionsControl
        // 
        resources.ApplyResources(qcReportPrintOptionsControl, "qcReportPrintOptionsControl");
        qcReportPrintOptionsControl.MinimumScrollSize = new Size(250, 491);
        qcReportPrintOptionsControl.Name = "qcReportPrintOptionsControl";
        // 
        // qcReportPrintOptionsControl.ScrollableArea
        // 
        qcReportPrintOptionsControl.ScrollableArea.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        resources.ApplyResources(qcReportPrintOptionsControl.ScrollableArea, "qcReportPrintOptionsControl.ScrollableArea");
        qcReportPrintOptionsControl.ScrollableArea.Name = "ScrollableArea";
        // 
        // tabControl
        // 
        resources.ApplyResources(tabControl, "tabControl");
        tabControl.Name = "tabControl";
        tabControl.SelectedTabPage = xtraTabPageRecipePrintOptions;
        tabControl.TabPages.AddRange([
            xtraTabPageRecipePrintOptions,
            xtraTabPageQcPrintOptions,
            xtraTabPageStandardPrintOptions,
            tabPage1,
            tabPage2]);
        // 
        // xtraTabPageRecipePrintOptions
        // 
        xtraTabPageRecipePrintOptions.Controls.Add(recipeReportPrintOptionsControl);
        xtraTabPageRecipePrintOptions.Name = "xtraTabPageRecipePrintOptions";
        resources.ApplyResources(xtraTabPageRecipePrintOptions, "xtraTabPageRecipePrintOptions");
        // 
        // xtraTabPageQcPrintOptions
        // 
        xtraTabPageQcPrintOptions.Controls.Add(qcReportPrintOptionsControl);
        xtraTabPageQcPrintOptions.Name = "xtraTabPageQcPrintOptions";
        resources.ApplyResources(xtraTabPageQcPrintOptions, "xtraTabPageQcPrintOptions");
        // 
        // xtraTabPageStandardPrintOptions
        // 
        xtraTabPageStandardPrintOptions.Controls.Add(standardReportPrintOptionsControl);
        xtraTabPageStandardPrintOptions.Name = "xtraTabPageStandardPrintOptions";
        resources.ApplyResources(xtraTabPageStandardPrintOptions, "xtraTabPageStandardPrintOptions");
        // 
        // tabPage1
        // 
        tabPage1.Controls.Add(reportPrinterSettingsControl);
        tabPage1.Name = "tabPage1";
        resources.ApplyResources(tabPage1, "tabPage1");
        // 
        // reportPrinterSettingsControl
        // 
        resources.ApplyResources(reportPrinterSettingsControl, "reportPrinterSettingsControl");
        reportPrinterSettingsControl.Name = "reportPrinterSettingsControl";
        // 
        // tabPage2
        // 
        tabPage2.Controls.Add(qcPrinterSettingsControl);
        tabPage2.Name = "tabPage2";
        resources.ApplyResources(tabPage2, "tabPage2");
        // 
        // qcPrinterSettingsControl
        // 
        resources.ApplyResources(qcPrinterSettingsControl, "qcPrinterSettingsControl");
        qcPrinterSettingsControl.Name = "qcPrinterSettingsControl";
        // 
        // simpleButtonOK
        // 
        resources.ApplyResources(simpleButtonOK, "simpleButtonOK");
        simpleButtonOK.DialogResult = DialogResult.None;
        simpleButtonOK.Name = "simpleButtonOK";
        simpleButtonOK.Click += simpleButtonClose_Click;
        // 
        // simpleButtonCancel
        // 
        resources.ApplyResources(simpleButtonCancel, "simpleButtonCancel");
        simpleButtonCancel.DialogResult = DialogResult.Cancel;
        simpleButtonCancel.Name = "simpleButtonCancel";
        simpleButtonCancel.Click += simpleButtonCancel_Click;
        // 
        // PrintOptionsForm
        // 
        AcceptButton = simpleButtonOK;
        Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = simpleButtonCancel;
        Controls.Add(simpleButtonCancel);
        Controls.Add(simpleButtonOK);
        Controls.Add(tabControl);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "PrintOptionsForm";
        ShowInTaskbar = false;
        SizeGripStyle = SizeGripStyle.Show;
        Load += PrintOptionsForm_Load;
        ((System.ComponentModel.ISupportInitialize)recipeReportPrintOptionsControl.ScrollableArea).EndInit();
        ((System.ComponentModel.ISupportInitialize)recipeReportPrintOptionsControl).EndInit();
        ((System.ComponentModel.ISupportInitialize)standardReportPrintOptionsControl.ScrollableArea).EndInit();
        ((System.ComponentModel.ISupportInitialize)standardReportPrintOptionsControl).EndInit();
        ((System.ComponentModel.ISupportInitialize)qcReportPrintOptionsControl.ScrollableArea).EndInit();
        ((System.ComponentModel.ISupportInitialize)qcReportPrintOptionsControl).EndInit();
        ((System.ComponentModel.ISupportInitialize)tabControl).EndInit();
        tabControl.ResumeLayout(false);
        xtraTabPageRecipePrintOptions.ResumeLayout(false);
        xtraTabPageQcPrintOptions.ResumeLayout(false);
        xtraTabPageStandardPrintOptions.ResumeLayout(false);
        tabPage1.ResumeLayout(false);
        tabPage2.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
    private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
    private Report.QcReportPrintOptionsControl qcReportPrintOptionsControl;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageQcPrintOptions;
    private Report.RecipeReportPrintOptionsControl recipeReportPrintOptionsControl;
    private Report.StandardReportPrintOptionsControl standardReportPrintOptionsControl;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageRecipePrintOptions;
    private DevExpress.XtraTab.XtraTabPage xtraTabPageStandardPrintOptions;
    private Report.QCPrinterSettingsControl qcPrinterSettingsControl;
    private Report.ReportPrinterSettingsControl reportPrinterSettingsControl;
    /// <summary>
    /// Permission-gated page holding qcPrinterSettingsControl.
    /// </summary>
    private DevExpress.XtraTab.XtraTabPage tabPage2;
    private DevExpress.XtraTab.XtraTabPage tabPage1;
    private DevExpress.XtraTab.XtraTabControl tabControl;

    #endregion
}
