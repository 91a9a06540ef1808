/*
 * Adds a menu command for editing advanced job report templates; it requires both the
 * report-template-edit and advanced-job-report permissions. Execute lets the user pick from a
 * selection form restricted to advanced job templates, builds a ReportSettingsImpl from the first
 * selected row and opens the report's custom designer. ShowAdvancedReport reaches the same
 * designer directly from a report settings oid. Init and HasRequiredPermissions apply the same
 * two-permission rule, so visibility and execution agree.
 */
using System;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.DataBrowser;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Reporting.Reports;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using IColibriLogger = Selratia.Framework.Interfaces.IColibriLogger;

namespace Selratia.Client.MenuCommands
{
    public class EditAdvancedJobReportTemplateCommand : AbstractCommand
    {
        /// <summary>
        /// Null when the object factory is unavailable at type initialization; the Debug call is
        /// then skipped.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public EditAdvancedJobReportTemplateCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            // Both permissions are required; if the first is missing, && skips the second lookup.
            IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateEdit)
                && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedJobReport);
            Log?.Debug($"EditAdvancedJobReportTemplateCommand.IsVisible = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, System.ComponentModel.BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            // Returns silently, with no message, when either permission is missing.
            if (!HasRequiredPermissions()) return;

            try
            {
                ReportSettingsSelectionForm f = new ReportSettingsSelectionForm();
                // Every other template kind is switched off explicitly, leaving advanced job
                // templates as the only kind that can be browsed.
                f.BrowseAdvancedJobReportTemplate = true; // only advanced job reports templates
                f.BrowseJobReportTemplate = false;
                f.BrowseStandardReportTemplate = false;
                f.BrowseAdvancedStandardReportTemplate = false;
                f.BrowseRecipeReportTemplate = false;
                f.BrowseAdvancedRecipeReportTemplate = false;
                if (showInTaskbar)
                {
                    f.ShowInTaskbar = true;
                }

                // Cancel, or any result other than OK, ends the command without opening the
                // designer.
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // If several rows are selected, only the first is used; a null or empty
                    // selection opens nothing.
                    if (f.ReportSettingsRows != null && f.ReportSettingsRows.Length > 0)
                    {
                        ReportSettingsImpl rsImpl = new ReportSettingsImpl(f.ReportSettingsRows[0]);
                        ShowAdvancedJobReport(rsImpl);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }

        /// <summary>
        /// Builds an AdvancedJobReport from the settings and opens its custom designer, passing a
        /// SaveReportTemplateForm for saving the edited template.
        /// </summary>
        private static void ShowAdvancedJobReport(ReportSettingsImpl reportSettingsImpl)
        {
            AdvancedJobReport advancedJobReport = new AdvancedJobReport(reportSettingsImpl);
            advancedJobReport.ShowCustomDesigner(new SaveReportTemplateForm());
        }

        /// <summary>
        /// Returns false without opening anything when permissions are missing, and true once the
        /// designer call returns. Unlike Execute, this method does not catch exceptions, so they
        /// reach the caller.
        /// </summary>
        public bool ShowAdvancedReport(Guid reportSettingsOid)
        {
            if (!HasRequiredPermissions()) return false;

            ShowAdvancedJobReport(new ReportSettingsImpl(reportSettingsOid));
            return true;
        }

        /// <summary>
        /// Queried on every call rather than cached, so it uses whatever principal the user state
        /// holds at that moment.
        /// </summary>
        private static bool HasRequiredPermissions()
        {
            return ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateEdit)
                && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedJobReport);
        }
    }
}
