/*
 * Lets a user with both the report-template-edit and job-report permissions choose a job report
 * template and open its configuration form. Execute shows a selection form, limited to job report
 * templates, modally. On OK it wraps the first selected settings row in JobReportSettingsImpl and
 * gives it to a non-modal JobReportConfigurationForm. The taskbar flag is applied to both forms,
 * and exceptions from either step go to the fatal-error box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.BusinessObject;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Report;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
    public class EditJobReportTemplateCommand : AbstractCommand
    {
        public EditJobReportTemplateCommand(State state, string key) : base(state, key)
        {

        }

        public override void Init()
        {
            // Both permissions are required for the menu entry. The second lookup runs only when
            // the first permission is granted.
            IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateEdit) &&
            ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobReport);
            Log?.Debug(nameof(EditJobReportTemplateCommand) + @".IsVisible = " + IsVisible);
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {

        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            // Direct callers are checked again with the same rule. If either permission is
            // missing, the method returns silently.
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ReportTemplateEdit)
                || !ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobReport))
            {
                return;
            }
            try
            {
                // Only the job report flag is true, so the form lists just job report templates.
                ReportSettingsSelectionForm form = new ReportSettingsSelectionForm
                {
                    BrowseAdvancedJobReportTemplate = false,
                    BrowseJobReportTemplate = true,
                    BrowseStandardReportTemplate = false,
                    BrowseAdvancedStandardReportTemplate = false,
                    BrowseRecipeReportTemplate = false,
                    BrowseAdvancedRecipeReportTemplate = false
                };
                // The flag can only switch ShowInTaskbar on. With false, the form's default stays.
                if (showInTaskbar)
                {
                    form.ShowInTaskbar = true;
                }

                //show the form
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Reached only after an OK result. An OK with a null or empty row array still
                    // ends without opening anything.
                    if (form.ReportSettingsRows == null || form.ReportSettingsRows.Length == 0)
                    {
                        return;
                    }

                    // Only the first selected row is used. Any extra rows are ignored.
                    var selectedJobReportReportSettingsRow = form.ReportSettingsRows[0];
                    var jobReportSettings = new JobReportSettingsImpl(selectedJobReportReportSettingsRow);
                    // The configuration form works on the settings object built from that row.
                    JobReportConfigurationForm configureForm = new JobReportConfigurationForm(jobReportSettings);
                    
                    // The second form follows the same taskbar flag as the selection form.
                    if (showInTaskbar)
                    {
                        configureForm.ShowInTaskbar = true;
                    }

                    //show the form
                    configureForm.Show();
                }
            }
            catch (Exception ex)
            {
                // Catches failures while building or showing either form and while wrapping the
                // row. Errors raised later inside the open configuration form are not caught here.
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
        readonly static IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
    }
}
