/*
 * Implements the data browser's menu commands for QC jobs and folders: cloning, deleting,
 * renaming, copying to the clipboard, building reports, exporting, and editing folder access. Most
 * classes derive from CommandQC and override Execute, which receives the grid view and the
 * selected tree node, reads the selected rows through GetJob or GetSelectedJobs, and reports its
 * outcome through its bool result. Multi-row and folder reports merge jobs into one combined job
 * with JobCreator, pass it to a report, and delete it afterwards. Most commands catch exceptions
 * and show them through MessageBoxHelper.Instance.FatalError instead of rethrowing. Permission
 * checks against the current user state gate several commands before any work starts.
 */
using System.ComponentModel;
using Selratia.Biz.Datasets;
using Selratia.Biz.Datasets.ReportSettingsDSTableAdapters;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Data;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Ui;
using Selratia.ExternalQC.Dravavo.Adapter;
using Selratia.Factory;
using Selratia.ImportExport;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.QC.Model;
using Selratia.Report;
using Selratia.Reporting;
using Selratia.Reporting.Reports;
using Selratia.Startup.Common.Abstractions;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Ui.Message.Windows;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraReports.UI;
using FolderAccessForm = Selratia.DataBrowser.FolderAccessForm;
using ReportFilterForm = Selratia.Report.ReportFilterForm;
using Selratia.Domain.AppState;
using SelratiaNode = Selratia.DataBrowser.SelratiaNode;
using Selratia.Domain.Constants;

namespace Selratia.DataBrowser.DataBrowserCommands;

/// <summary>
/// Clones selected QC jobs into their own parent folders and opens an editor for each saved clone.
/// </summary>
public class CommandCloneQC : CommandQC
{
    #region Constructors

    public CommandCloneQC(string name)
        : base(name) { }

    #endregion

    /// <summary>
    /// Requires the CloneQcJob permission; without it nothing is cloned and false is returned.
    /// Returns true once at least one clone has been saved, even if opening its editor failed
    /// afterwards.
    /// </summary>
    public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
    {
        if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CloneQcJob) == false)
            return false;

        bool folderCloned = false;
        int[] selectedRows = gv.GetSelectedRows();
        for (int idx = 0; idx < selectedRows.Length; idx++)
        {
            try
            {
                IJob original = GetJob(gv, idx);
                IJob clone = original.Clone();
                // The clone name is the localized COPY_OF literal, a space and the source name;
                // with a literal of "Copy of" and a job named "Batch 7" the clone is named "Copy
                // of Batch 7".
                clone.Name = Literals.Instance.GetLiteral("COPY_OF") + " " + original.Name;
                // Parent folder and inherited folder access are set before Save so they are part
                // of the stored clone.
                clone.ParentFolder_OID = original.ParentFolder.OID;
                clone.AddFolderAccessFromParentFolder();
                clone.Save();
                folderCloned = true;
                // A user holding none of JobEdit, JobView or JobQc gets no editor; the command
                // ends here with true.
                if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobEdit) == false &&
                    ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobView) == false &&
                    ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobQc) == false)
                    return true;
                // Editor failures are caught separately so a clone that was already saved still
                // counts as made.
                try
                {
                    IBOEditor controllerForm = SelratiaInstanceFactory.CreateInstanceQCMainForm();
                    controllerForm.BO = clone;
                    // In the Colibri application type the editor form is only made visible;
                    // otherwise it is shown through MyShow.
                    if (ServiceLocator.ObjectFactory.Create<IAppType>().IsColibri)
                    {
                        ((Form)controllerForm).Visible = true;
                    }
                    else
                    {
                        controllerForm.MyShow();
                    }
                }
                catch (Exception x)
                {
                    MessageBoxHelper.Instance.FatalError(x);
                }
            }
            catch (Exception x)
            {
                MessageBoxHelper.Instance.FatalError(x);
            }
        }
        return folderCloned;
    }
}

public class CommandDeleteQC : CommandQC
{
    #region Constructors

    public CommandDeleteQC(string name)
        : base(name) { }

    #endregion

    /// <summary>
    /// Requires JobDelete. One confirmation covers all selected rows; a delete that throws is
    /// reported and the loop continues with the next row. Returns true when the user confirmed and
    /// at least one row was processed.
    /// </summary>
    public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
    {
        if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobDelete) == false)
            return false;

        bool folderDeleted = false;
        if (MessageBoxHelper.Instance.YesNoQuestion(LiteralsResx.WantToDeleteRowPermamently) == DialogResult.Yes)
        {
            int[] selectedRows = gv.GetSelectedRows();
            for (int idx = 0; idx < selectedRows.Length; idx++)
            {
                try
                {
                    GetJob(gv, idx).Delete(true);
                }
                catch (Exception x)
                {
                    MessageBoxHelper.Instance.FatalError(x);
                }
                folderDeleted = true;
            }
        }
        return folderDeleted;
    }
}

public class CommandRenameQC : CommandQC
{
    #region Constructors

    public CommandRenameQC(string name)
        : base(name) { }

    #endregion

    /// <summary>
    /// Opens a name editor for each selected job in turn, owned by the grid's form. A job is saved
    /// only when the editor returns a non-null name that differs from the current one; the result
    /// is true if any job was saved with a new name.
    /// </summary>
    public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
    {
        bool folderRenamed = false;
        int[] selectedRows = gv.GetSelectedRows();
        for (int idx = 0; idx < selectedRows.Length; idx++)
        {
            try
            {
                JobImpl job = (JobImpl)GetJob(gv, idx);
                Selratia.Controls.UI.NameEditForm nameEditForm = new(job.ResultBO, job.Name, job.OID);
                nameEditForm.ShowDialog(gv.GridControl.FindForm());
                if (nameEditForm.NewName is not null && nameEditForm.NewName != job.Name)
                {
                    job.Name = nameEditForm.NewName;
                    job.Save();
                    folderRenamed = true;
                }
                nameEditForm.Dispose();
            }
            catch (Exception x)
            {
                MessageBoxHelper.Instance.FatalError(x);
            }
        }
        return folderRenamed;
    }
}

public class CommandCopyQC : CommandQC
{
    #region Constructors

    public CommandCopyQC(string name)
        : base(name) { }

    #endregion

    /// <summary>
    /// Serializes the selected jobs into one compressed XML payload and puts it on the clipboard as
    /// text of the form prefix|xml. The result is false on every path.
    /// </summary>
    public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
    {
        int[] selectedRows = gv.GetSelectedRows();
        ExportQCJob exportLimitClass = new();
        IJob job = null;
        for (int idx = 0; idx < selectedRows.Length; idx++)
        {
            try
            {
                job = GetJob(gv, idx);
                exportLimitClass.AddJob(job, false);
            }
            catch (Exception x)
            {
                // A job that cannot be read aborts the whole copy, so the clipboard is left
                // unchanged.
                MessageBoxHelper.Instance.FatalError(x);
                return false;
            }
        }
        if (job != null)
        {
            string compressedXml = exportLimitClass.CompressedXml;
            // The prefix is chosen by the last job read and marks the payload as template or job
            // data; CommandPasteQCTemplate uses the template prefix as its clipboard type.
            if (job.IsTemplate)
            {
                // Passing true keeps the data on the clipboard after the application exits.
                Clipboard.SetDataObject("{A256EC8A-55D2-4734-A945-95449DE7195C}|" + compressedXml, true);
            }
            else
            {
                Clipboard.SetDataObject("{94A0501C-74FA-4653-9084-8816E6542BAF}|" + compressedXml, true);
            }
        }
        return false;
    }
}

/// <summary>
/// Report command that prints the selected jobs with the PrintSettings instance fixed at
/// construction.
/// </summary>
public class CommandReportQC : CommandQC
{
    #region Constructors

    /// <summary>
    /// Defaults to the user's QC report print settings.
    /// </summary>
    public CommandReportQC(string name)
        : this(name, UserSettings.Instance.PrintSettingsQcReport) { }

    public CommandReportQC(string name, PrintSettings printSettings)
        : base(name)
    {
        this.printSettings = printSettings;
        Caption = LiteralsResx.REPORT;
        // Visible only when the object factory exists and the user has JobReport or
        // AdvancedJobReport; the null check keeps construction from calling Create on a missing
        // factory.
        Visible = ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobReport) ||
            ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedJobReport);
        if (printSettings is not null)
        {
            // The report option print settings put their own name on the menu item and hide it while they
            // are inactive.
            if (printSettings.PrintSettingsType == PrintSettingsType.PrintSettingsQcReportOption1 || printSettings.PrintSettingsType == PrintSettingsType.PrintSettingsQcReportOption2)
            {
                Caption = printSettings.Name;
                if (printSettings.Active == false)
                {
                    Visible = false;
                }
            }
        }
    }

    #endregion

    private readonly PrintSettings printSettings;

    /// <summary>
    /// Rows that fail to load are reported and left out of the list. A single selected row is
    /// reported directly; several are merged by JobCreator over the widest DateTime range into a
    /// combined job. Only that combined job is deleted after the report; a single job is left
    /// alone. Always returns false.
    /// </summary>
    public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
    {
        int[] selectedRows = gv.GetSelectedRows();
        IJob job;
        bool useCombine = false;
        DateTime start = DateTime.MinValue, end = DateTime.MaxValue;
        List<IJob> jobs = new();
        for (int idx = 0; idx < selectedRows.Length; idx++)
        {
            try
            {
                job = GetJob(gv, idx);
                jobs.Add(job);
            }
            catch (Exception x)
            {
                MessageBoxHelper.Instance.FatalError(x);
            }
        }
        if (selectedRows.Length <= 1)
        {
            job = GetJob(gv, 0);
        }
        else
        {
            job = JobCreator.GetMultiEntityJob(jobs, start, end);
            useCombine = true;
        }

        ReportCreator.CreateReport(job, printSettings);

        if (useCombine)
        {
            job.Delete(true);
        }

        return false;
    }
}

public class CommandReportQCFromTemplate : CommandQC
{
    #region Constructors

    public CommandReportQCFromTemplate(string name)
        : base(name) { }

    #endregion

    /// <summary>
    /// Lets the user pick a job or advanced job report template, optionally with a report filter,
    /// and builds that report from the selected jobs. Returns false in every case, including
    /// cancel.
    /// </summary>
    public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
    {
        int[] selectedRows = gv.GetSelectedRows();
        IJob job;
        bool useCombine = false;
        // Only the two job report template kinds are offered, together with the report filter
        // option.
        ReportSettingsSelectionForm reportSettingsSelectionForm = new();
        reportSettingsSelectionForm.BrowseAdvancedJobReportTemplate = true;
        reportSettingsSelectionForm.BrowseJobReportTemplate = true;
        reportSettingsSelectionForm.BrowseStandardReportTemplate = false;
        reportSettingsSelectionForm.BrowseAdvancedStandardReportTemplate = false;
        reportSettingsSelectionForm.BrowseRecipeReportTemplate = false;
        reportSettingsSelectionForm.BrowseAdvancedRecipeReportTemplate = false;
        reportSettingsSelectionForm.ShowReportFilterSelection = true;
        ReportSettingsDS.ReportSettingsRow reportSettings = null;
        bool reportFilter = false;
        DialogResult dlg = reportSettingsSelectionForm.ShowDialog();
        if (dlg == DialogResult.OK)
        {
            // Only the first chosen settings row is used; a cancelled dialog or an empty selection
            // leaves reportSettings null and ends the command.
            if (reportSettingsSelectionForm.ReportSettingsRows is not null && reportSettingsSelectionForm.ReportSettingsRows.Length > 0)
            {
                reportSettings = reportSettingsSelectionForm.ReportSettingsRows[0];
                reportFilter = reportSettingsSelectionForm.ReportFilter;
            }
        }
        reportSettingsSelectionForm.Close();

        if (reportSettings is null)
        {
            return false;
        }
        else
        {
            DateTime start = DateTime.MinValue, end = DateTime.MaxValue;
            ISet<Guid> standardOids = null;
            List<IJob> jobs = new();
            for (int idx = 0; idx < selectedRows.Length; idx++)
            {
                try
                {
                    job = GetJob(gv, idx);
                    jobs.Add(job);
                }
                catch (Exception x)
                {
                    MessageBoxHelper.Instance.FatalError(x);
                }
            }
            // A filter forces the combined path even for one row, because only the
            // GetMultiEntityJob call receives the filter's date range and standards.
            if (reportFilter == false && selectedRows.Length <= 1)
            {
                job = GetJob(gv, 0);
            }
            else
            {
                if (reportFilter)
                {
                    using ReportFilterForm reportFilterForm = new();
                    reportFilterForm.Jobs = jobs;
                    // If the filter dialog is cancelled, the widest DateTime range and a null
                    // standard set are passed on.
                    if (reportFilterForm.ShowDialog() == DialogResult.OK)
                    {
                        start = reportFilterForm.Start;
                        end = reportFilterForm.End;
                        standardOids = reportFilterForm.SelectedStandards;
                    }
                }
                useCombine = true;
                job = JobCreator.GetMultiEntityJob(jobs, start, end, standardOids);
            }

            QcData qcData = new(job);
            // A settings row of any other report type produces no report, but a combined job is
            // still deleted below.
            if (reportSettings.ReportType == (int)ReportTypeEnum.JobReport)
            {
                JobReportSettingsImpl jobReportSettings = new(reportSettings);
                JobReport report = new(qcData, jobReportSettings);
                report.CreateReport();
                ReportCreator.ShowReport(report, UserSettings.Instance.PrintSettingsQcReport);
            }
            else if (reportSettings.ReportType == (int)ReportTypeEnum.AdvancedJobReport)
            {
                ReportCreator.ShowReport(new AdvancedJobReport(qcData, reportSettings), UserSettings.Instance.PrintSettingsQcReport);
            }

            if (useCombine)
            {
                job.Delete(true);
            }
        }
        return false;
    }
}

public class CommandFolderReport : CommandQC
{
    #region Constructors

    public CommandFolderReport(string name)
        : base(name) { }

    #endregion

    /// <summary>
    /// Reports on every QC job folder under the selected tree node, child folders included, as one
    /// combined job. The combined job is deleted after the preview. Returns false only when an
    /// exception was reported.
    /// </summary>
    public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
    {
        try
        {
            FolderDS.FolderRow folderRow = actualNode.FolderRow;
            FolderDS folderDataSet = new FolderBO(folderRow.Table.DataSet as FolderDS).SelectFolderWithChildFolder(folderRow.Folder_OID);

            FolderDS foldersFromDataBase = new();
            FolderDO folderDealer = new();

            // Each folder in the node's subtree is queried in the database for QcJob folders, and
            // all results are collected into one FolderDS that feeds the combined job.
            foreach (FolderDS.FolderRow folder in folderDataSet.Folder)
            {
                folderDealer.GetFolders(folder.Folder_OID, foldersFromDataBase, true, FolderType.QcJob);
            }
            folderDealer.Dispose();

            IJob job = JobCreator.GetMultiEntityJob(foldersFromDataBase);
            QcData folderReport = new(job);
            // A standard JobReport is shown unless the job has only AdvancedJobReport settings.
            if (folderReport.Job.HasReportSettings(ReportTypeEnum.JobReport) || !folderReport.Job.HasReportSettings(ReportTypeEnum.AdvancedJobReport))
            {
                JobReport report = new(folderReport);
                report.CreateReport();
                report.ShowPreviewDialog();
            }
            else
            {
                AdvancedJobReport report = new(folderReport);
                report.ShowPreviewDialog();
            }
            job.Delete(true);
        }
        catch (Exception x)
        {
            MessageBoxHelper.Instance.FatalError(x);
            return false;
        }
        return true;
    }
}

public class CommandFolderReportFromTemplate : CommandQC
{
    #region Constructors

    public CommandFolderReportFromTemplate(string name)
        : base(name) { }

    #endregion

    /// <summary>
    /// Uses the same folder collection as CommandFolderReport, but the report layout comes from a
    /// template the user picks. The combined job is deleted whether a report was shown or the
    /// dialog was cancelled; returns true unless an exception occurred.
    /// </summary>
    public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
    {
        try
        {
            FolderDS.FolderRow folderRow = actualNode.FolderRow;
            FolderDS folderDataSet = new FolderBO(folderRow.Table.DataSet as FolderDS).SelectFolderWithChildFolder(folderRow.Folder_OID);

            FolderDS foldersFromDataBase = new();
            FolderDO folderDealer = new();

            foreach (FolderDS.FolderRow folder in folderDataSet.Folder)
            {
                folderDealer.GetFolders(folder.Folder_OID, foldersFromDataBase, true, FolderType.QcJob);
            }
            folderDealer.Dispose();

            IJob job = JobCreator.GetMultiEntityJob(foldersFromDataBase);
            QcData folderReport = new(job);

            // Unlike the per-job template command, no report filter option is offered here.
            ReportSettingsSelectionForm selectionForm = new();
            selectionForm.BrowseAdvancedJobReportTemplate = true;
            selectionForm.BrowseJobReportTemplate = true;
            selectionForm.BrowseStandardReportTemplate = false;
            selectionForm.BrowseAdvancedStandardReportTemplate = false;
            selectionForm.BrowseRecipeReportTemplate = false;
            selectionForm.BrowseAdvancedRecipeReportTemplate = false;
            if (selectionForm.ShowDialog() == DialogResult.OK)
            {
                if (selectionForm.ReportSettingsRows is not null && selectionForm.ReportSettingsRows.Length > 0)
                {
                    // Only the first chosen settings row counts; other report types show nothing.
                    if (selectionForm.ReportSettingsRows[0].ReportType == (int)ReportTypeEnum.JobReport)
                    {
                        JobReportSettingsImpl jobReportSettings = new(selectionForm.ReportSettingsRows[0]);
                        JobReport report = new(folderReport, jobReportSettings);
                        report.CreateReport();
                        report.ShowPreviewDialog();
                    }
                    else if (selectionForm.ReportSettingsRows[0].ReportType == (int)ReportTypeEnum.AdvancedJobReport)
                    {
                        AdvancedJobReport report = new(folderReport, selectionForm.ReportSettingsRows[0]);
                        report.ShowPreviewDialog();
                    }
                }
            }
            job.Delete(true);
        }
        catch (Exception x)
        {
            MessageBoxHelper.Instance.FatalError(x);
            return false;
        }
        return true;
    }
}

/// <summary>
/// Paste command limited to QC template folders; its clipboard type matches the prefix
/// CommandCopyQC writes for template jobs.
/// </summary>
public class CommandPasteQCTemplate : CommandPasteQC
{
    #region Constructors

    public CommandPasteQCTemplate(string name)
        : base(name)
    {
        folderType = Selratia.Domain.Constants.FolderType.QcTemplateFolder;
        clipboardType = "{A256EC8A-55D2-4734-A945-95449DE7195C}";
    }

    #endregion
}

public class CommandExportQCEnterprise : CommandQC
{
    #region Constructors

    public CommandExportQCEnterprise(string name)
        : base(name) { }

    #endregion

    #region Public Methods

    /// <summary>
    /// Needs EnterpriseExport; otherwise returns whatever the export of the selected jobs returns.
    /// </summary>
    public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
    {
        if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EnterpriseExport) is false)
        {
            return false;
        }

        ICollection<IJob> jobs = GetSelectedJobs(gv);
        ExportQCJobC1 export = new ();

        return export.Export(jobs);
    }

    #endregion
}

/// <summary>
/// Sends a single selected sample to the external QC adapter.
/// </summary>
public class CommandExternalSampleDravavoExport : CommandBase
{
    #region Constructors

    public CommandExternalSampleDravavoExport(string name)
        : base(name) { }

    #endregion

    private CtrlDataBrowser ctrlDataBrowser;

    /// <summary>
    /// Must be called before Execute, since the stored control is handed to the CommandSampleCopy
    /// used there.
    /// </summary>
    public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
    {
        ctrlDataBrowser = theCtrlDataBrowser;
    }

    /// <summary>
    /// Acts only when exactly one row is selected; any other selection still returns true without
    /// sending. Returns false only when an exception was reported.
    /// </summary>
    public override bool Execute(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
    {
        try
        {
            int[] selectedRows = gridView.GetSelectedRows();
            if (selectedRows.Length == 1)
            {
                SampleBO sample = new();
                // The selected row is cast to a SampleRow, so the grid must be showing samples;
                // the sample is loaded by its OID and merged into a new SampleBO.
                sample.Merge(BusinessLayer.Samples.GetSample(((SampleDS.SampleRow)gridView.GetDataRow(selectedRows[0])).Sample_OID));
                CommandSampleCopy command = new("SampleBlobCreater");
                command.UserInterface(ctrlDataBrowser);
                // The string returned by the sample copy command is passed to SendStandard
                // together with the sample.
                string guid = command.ExecuteString(gridView);
                DravavoExternalQCAdapter adapter = new (ServiceLocator.ObjectFactory.CreateLogger(typeof(DravavoExternalQCAdapter)));
                adapter.SendStandard(new SampleImpl(sample), guid);
            }
            return true;
        }
        catch (Exception x)
        {
            MessageBoxHelper.Instance.FatalError(x);
        }
        return false;
    }
}

/// <summary>
/// Opens folder access editing for a tree node or a folder data set after checking permissions;
/// both Execute overloads return an empty string.
/// </summary>
public class CommandFolderAccess : CommandBase
{
    /// <summary>
    /// Created once per command and reused to load user groups each time the access form opens.
    /// </summary>
    private readonly UserGroupDO userGroupDealer;

    public CommandFolderAccess(string name)
        : base(name)
    {
        userGroupDealer = new UserGroupDO();
    }

    /// <summary>
    /// Requires ChangeFolderAccess plus either permission for the node's folder type or a QcJob or
    /// QcTemplate folder.
    /// </summary>
    public string Execute(SelratiaNode actualNode)
    {
        try
        {
            IColibriClaimsPrincipalProvider claimsPrincipal = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>();
            if (claimsPrincipal.ClaimsPrincipal.HasColibriPermission(Permission.ChangeFolderAccess))
            {
                if (claimsPrincipal.ClaimsPrincipal.HasColibriPermissionForFolderType(actualNode.FolderType) || actualNode.FolderType == Selratia.Domain.Constants.FolderType.QcJob ||
                    actualNode.FolderType == Selratia.Domain.Constants.FolderType.QcTemplate)
                {
                    // The folder cache is cleared before and after the group access editor so no
                    // cached folder entries from before or during the edit remain.
                    FolderCache.Instance.ClearCache();
                    IMainControllerPoco launchForm = ServiceLocator.ObjectFactory.Create<IMainController>();
                    launchForm.ToEditGroupAccess(actualNode.FolderRow.Folder_OID);
                    FolderCache.Instance.ClearCache();
                }
            }
        }
        catch (Exception x)
        {
            MessageBoxHelper.Instance.FatalError(x);
        }
        return "";
    }

    /// <summary>
    /// Uses the same permission rule as the node overload, checked through IUserState. Changes are
    /// kept only when the access form returns OK: the form saves, the folder's modification date is
    /// set to the current UTC time, and the folder data set is persisted.
    /// </summary>
    public string Execute(FolderBO folderDataSet, IFolder folder)
    {
        try
        {
            IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();

            if (userState.Principal.HasColibriPermission(Permission.ChangeFolderAccess))
            {
                if (userState.HasColibriPermissionForFolderType(folder.FolderType) || folder.FolderType == Selratia.Domain.Constants.FolderType.QcJob || folder.FolderType == Selratia.Domain.Constants.FolderType.QcTemplate)
                {
                    foreach (FolderDS.FolderRow folderRow in folderDataSet.Folder)
                    {
                        foreach (FolderDS.UserGroup_FolderRow folderAccessRow in folderRow.GetUserGroup_FolderRows())
                        {
                            // Group names that are null or empty are filled in from the partner
                            // found by the row's user group OID.
                            if (folderAccessRow.IsGroupNameNull() || (folderAccessRow.IsGroupNameNull() == false && string.IsNullOrEmpty(folderAccessRow.GroupName)))
                            {
                                folderAccessRow.GroupName = ColibriBusinessObjectFactory.GetPartner(folderAccessRow.ColibriUserGroup_OID).Name;
                            }
                        }
                    }

                    UserGroupDS userGroupDataSetFromDataBase = new();
                    userGroupDealer.GetUserGroups(userGroupDataSetFromDataBase);
                    FolderAccessForm accessForm = new(folderDataSet, userGroupDataSetFromDataBase, folder);
                    if (DialogResult.OK == accessForm.ShowDialog())
                    {
                        accessForm.Save();
                        folder.ModificationDate = DateTime.UtcNow;
                        Selratia.Data.DataBrowser.Folders.SaveFolders(folderDataSet);
                    }
                    // The form is disposed whether or not the dialog was confirmed.
                    accessForm.Dispose();
                }
            }
        }
        catch (Exception x)
        {
            MessageBoxHelper.Instance.FatalError(x);
        }
        return "";
    }
}
