/*
 * Adds a menu command for editing advanced recipe report templates; it requires both the
 * report-template-edit and advanced-recipe-report permissions. Execute shows a selection form
 * limited to advanced recipe templates, turns the first selected row into a ReportSettingsImpl and
 * opens an AdvancedRecipeReport in its custom designer. ShowAdvancedReport opens the same designer
 * from a report settings oid. Init, Execute and HasRequiredPermissions all apply one rule: both
 * permissions, or nothing.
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
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Reporting.Windows.Reports;

namespace Selratia.Client.MenuCommands
{
    public class EditAdvancedRecipeReportTemplateCommand : AbstractCommand
    {
        /// <summary>
        /// Null when the object factory is unavailable at type initialization; logging is then
        /// skipped.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        public EditAdvancedRecipeReportTemplateCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            // Missing either permission hides the command; && skips the second lookup when the
            // first fails.
            IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateEdit)
                && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedRecipeReport);
            Log?.Debug($"EditAdvancedRecipeReportTemplateCommand.IsVisible = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, System.ComponentModel.BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            // This is the same rule as HasRequiredPermissions in negated form: the method returns
            // when either permission is absent.
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateEdit) ||
                !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedRecipeReport)) return;

            try
            {
                ReportSettingsSelectionForm f = new ReportSettingsSelectionForm();
                f.BrowseAdvancedJobReportTemplate = false;
                f.BrowseJobReportTemplate = false;
                f.BrowseStandardReportTemplate = false;
                f.BrowseAdvancedStandardReportTemplate = false;
                f.BrowseRecipeReportTemplate = false;
                // Only advanced recipe templates can be browsed; all five other kinds are set to
                // false above.
                f.BrowseAdvancedRecipeReportTemplate = true;
                if (showInTaskbar)
                {
                    f.ShowInTaskbar = true;
                }

                // Only OK continues; any other dialog result leaves without doing anything.
                if (f.ShowDialog() == DialogResult.OK)
                {
                    // Only the first row is used; a null or empty selection opens no designer.
                    if (f.ReportSettingsRows != null && f.ReportSettingsRows.Length > 0)
                    {
                        ReportSettingsImpl rsImpl = new ReportSettingsImpl(f.ReportSettingsRows[0]);
                        ShowAdvancedJobReport(rsImpl);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the selection form, from loading the settings or from the designer
                // are shown in the fatal error box.
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }

        /// <summary>
        /// Creates an AdvancedRecipeReport from the settings, with recipe data supplied by
        /// WinFormsDataSourceProvider.Factory&lt;IRecipeData&gt;(). It then opens the custom
        /// designer, passing a SaveReportTemplateForm for saving.
        /// </summary>
        private static void ShowAdvancedJobReport(ReportSettingsImpl reportSettingsImpl)
        {
            AdvancedRecipeReport advancedJobReport = new AdvancedRecipeReport(reportSettingsImpl, WinFormsDataSourceProvider.Factory<IRecipeData>());
            advancedJobReport.ShowCustomDesigner(new SaveReportTemplateForm());
        }

        /// <summary>
        /// Returns false when permissions are missing and true once the designer call returns.
        /// Exceptions from loading the settings or from the designer are not caught here.
        /// </summary>
        public bool ShowAdvancedReport(Guid reportSettingsOid)
        {
            if (!HasRequiredPermissions()) return false;

            ShowAdvancedJobReport(new ReportSettingsImpl(reportSettingsOid));
            return true;
        }

        /// <summary>
        /// Shared by ShowAdvancedReport; it reads the principal on each call, so the result
        /// reflects the current user state.
        /// </summary>
        private static bool HasRequiredPermissions()
        {
            return ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateEdit)
                && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedRecipeReport);
        }
    }
}
