/*
 * Lets a user holding both the report-template edit and recipe report permissions choose a recipe
 * report template and open its configuration form. Init and Execute both require the two
 * permissions together, and Execute returns silently if either is missing. The selection form is
 * modal and limited to recipe report templates. Only an OK result with at least one selected row
 * leads on: the first row is wrapped in a settings object for the modeless configuration form.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Report;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class EditRecipeReportTemplateCommand : AbstractCommand
    {
        public EditRecipeReportTemplateCommand(State state, string key) : base(state, key)
        {
        }

        /// <summary>
        /// Resolved once per type; calls use Log?. so nothing is logged when the factory yields
        /// null.
        /// </summary>
        static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

        public override void Init()
        {
            var userState = ObjectFactory.Create<IUserState>();
            // Both permissions are required; ReportTemplateEdit without RecipeReport, for example,
            // hides the item.
            IsVisible = (userState.Principal).HasColibriPermission(Permission.ReportTemplateEdit) && (userState.Principal).HasColibriPermission(Permission.RecipeReport);

            Log?.Debug($"{nameof(EditRecipeReportTemplateCommand)}.{nameof(IsVisible)} = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            var userState = ObjectFactory.Create<IUserState>();
            if (!userState.Principal.HasColibriPermission(Permission.ReportTemplateEdit) || !userState.Principal.HasColibriPermission(Permission.RecipeReport))
            {
                return;
            }

            try
            {
                var selectionForm = new ReportSettingsSelectionForm();

                // Of the six browse flags only the plain recipe report template is enabled;
                // advanced recipe templates and all job and standard templates are excluded from
                // the list.
                selectionForm.BrowseAdvancedJobReportTemplate = false;
                selectionForm.BrowseJobReportTemplate = false;
                selectionForm.BrowseStandardReportTemplate = false;
                selectionForm.BrowseAdvancedStandardReportTemplate = false;
                selectionForm.BrowseRecipeReportTemplate = true;
                selectionForm.BrowseAdvancedRecipeReportTemplate = false;
                // ShowInTaskbar is set only when asked for; otherwise the form keeps its own
                // default.
                if (showInTaskbar)
                {
                    selectionForm.ShowInTaskbar = true;
                }

                // The short-circuit order checks the array for null before reading Length. Cancel,
                // a null array or an empty selection all skip the configuration form.
                if (selectionForm.ShowDialog() == System.Windows.Forms.DialogResult.OK
                    && selectionForm.ReportSettingsRows != null
                    && selectionForm.ReportSettingsRows.Length > 0)
                {
                    // If several rows come back, only the first is used.
                    var reportConfiguration = new RecipeReportConfigurationForm(new RecipeReportSettingsImpl(selectionForm.ReportSettingsRows[0]));
                    if (showInTaskbar)
                    {
                        reportConfiguration.ShowInTaskbar = true;
                    }
                    reportConfiguration.Show();
                }
            }
            catch (Exception exception)
            {
                MessageBoxHelper.Instance.FatalError(exception);
            }
        }
    }
}
