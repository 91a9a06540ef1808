/*
 * Lets a user who holds both the report-template-edit and advanced-standard-report permissions
 * open the custom designer for an advanced standard report template. Init sets menu visibility
 * from those two permissions, and each entry point checks them again before doing anything. The
 * Execute overload that takes task arguments shows a modal selection form limited to advanced
 * standard report templates. It wraps the first chosen settings row in ReportSettingsImpl and
 * passes it to ShowAdvancedJobReport. ShowAdvancedReport reaches the same designer from a settings
 * id instead of a form. Exceptions on the form path go to the fatal-error message box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.BusinessObject;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Reporting.Reports;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
    public class EditAdvancedStandardReportTemplateCommand : AbstractCommand
    {
        public EditAdvancedStandardReportTemplateCommand(State state, string key) : base(state, key)
        {

        }

        public override void Init()
        {
            // Both permissions are required. Because && short-circuits, the second lookup runs
            // only when the first permission is granted.
            IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateEdit) &&
            ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedStandardReport);
            Log?.Debug(nameof(EditAdvancedStandardReportTemplateCommand) + @".IsVisible = " + IsVisible);
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {

        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            // A hidden menu item does not stop direct callers of this public method, so the same
            // two permissions are checked again here. If either is missing, the method returns
            // without any message.
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateEdit)
                || !ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedStandardReport))
            {
                return;
            }
            try
            {
                // Only the advanced standard report flag is true, so the form lists just that one
                // template kind.
                ReportSettingsSelectionForm form = new ReportSettingsSelectionForm
                {
                    BrowseAdvancedJobReportTemplate = false,
                    BrowseJobReportTemplate = false,
                    BrowseStandardReportTemplate = false,
                    BrowseAdvancedStandardReportTemplate = true,
                    BrowseRecipeReportTemplate = false,
                    BrowseAdvancedRecipeReportTemplate = false
                };

                // The flag can only switch ShowInTaskbar on. Passing false leaves the form's own
                // default in place.
                if (showInTaskbar)
                {
                    form.ShowInTaskbar = true;
                }

                //show the form
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // ShowDialog blocks until the form closes, and only an OK result gets here.
                    // Even then, a null or empty row array ends the command quietly.
                    if (form.ReportSettingsRows == null || form.ReportSettingsRows.Length == 0)
                    {
                        return;
                    }

                    // Only the first row is used. Any other selected rows are ignored.
                    var selectedAdvancedStandardReportReportSettingsRow = form.ReportSettingsRows[0];
                    var advStandardReportSettings = new ReportSettingsImpl(selectedAdvancedStandardReportReportSettingsRow);

                    // Opens the designer for the chosen settings through the same helper that
                    // ShowAdvancedReport uses.
                    ShowAdvancedJobReport(advStandardReportSettings);
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown while building or showing the selection form, wrapping
                // the row, or opening the designer.
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }

        /// <summary>
        /// Shared by both entry points. It builds the report from the settings and opens its custom
        /// designer, passing in a fresh SaveReportTemplateForm. It catches nothing itself, so each
        /// caller decides how failures are handled.
        /// </summary>
        private static void ShowAdvancedJobReport(ReportSettingsImpl reportSettingsImpl)
        {
            var report = new AdvancedStandardReport(reportSettingsImpl);
            report.ShowCustomDesigner(new SaveReportTemplateForm());
        }

        /// <summary>
        /// Returns false and shows nothing when either permission is missing, and returns true once
        /// the designer call returns. There is no try/catch here, so exceptions from loading the
        /// settings by id or from the designer reach the caller.
        /// </summary>
        public bool ShowAdvancedReport(Guid reportSettingsOid)
        {
            if (!HasRequiredPermissions())
                return false;

            var advStandardReportSettings = new ReportSettingsImpl(reportSettingsOid);
            ShowAdvancedJobReport(advStandardReportSettings);
            return true;
        }

        /// <summary>
        /// Holds the same two-permission rule that Init and Execute write out inline. A change to
        /// the rule has to be made in all three places.
        /// </summary>
        private static bool HasRequiredPermissions()
        {
            return (ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateEdit) &&
                     ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdvancedStandardReport));
        }

        /// <summary>
        /// Created once when the type is initialized. The null-conditional leaves Log null if
        /// ObjectFactory is null, which is why Init logs through Log?.
        /// </summary>
        readonly static IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
    }
}
