/*
 * Lets a user holding both the report-template edit and standard report permissions choose a
 * standard report template and open its configuration form. Init and Execute both require the two
 * permissions together, and Execute returns silently if either is missing. The modal selection
 * form lists standard and advanced standard templates only. An OK result with at least one row
 * wraps the first row in standard report settings for the modeless configuration form; exceptions
 * become fatal-error messages.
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
    public class EditStandardReportTemplateCommand : AbstractCommand
    {
        public EditStandardReportTemplateCommand(State state, string key) : base(state, key)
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
            // Both permissions are required; either one alone hides the item.
            IsVisible = (userState.Principal).HasColibriPermission(Permission.ReportTemplateEdit) && (userState.Principal).HasColibriPermission(Permission.StandardReport);

            Log?.Debug($"{nameof(EditStandardReportTemplateCommand)}.{nameof(IsVisible)} = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            var userState = ObjectFactory.Create<IUserState>();
            if (!userState.Principal.HasColibriPermission(Permission.ReportTemplateEdit) || !userState.Principal.HasColibriPermission(Permission.StandardReport))
            {
                return;
            }

            try
            {
                var selectionForm = new ReportSettingsSelectionForm();

                // Two of the six browse flags are on, plain and advanced standard report
                // templates; job and recipe templates are excluded.
                selectionForm.BrowseAdvancedJobReportTemplate = false;
                selectionForm.BrowseJobReportTemplate = false;
                selectionForm.BrowseStandardReportTemplate = true;
                selectionForm.BrowseAdvancedStandardReportTemplate = true;
                selectionForm.BrowseRecipeReportTemplate = false;
                selectionForm.BrowseAdvancedRecipeReportTemplate = false;
                // ShowInTaskbar is set only when asked for; otherwise the form keeps its own
                // default.
                if (showInTaskbar)
                {
                    selectionForm.ShowInTaskbar = true;
                }

                // The null check runs before Length through short-circuit evaluation. Cancel, a
                // null array or an empty selection skip the configuration form.
                if (selectionForm.ShowDialog() == System.Windows.Forms.DialogResult.OK
                    && selectionForm.ReportSettingsRows != null
                    && selectionForm.ReportSettingsRows.Length > 0)
                {
                    // If several rows come back, only the first is used.
                    var reportConfiguration = new StandardReportConfigurationForm(new StandardReportSettingsImpl(selectionForm.ReportSettingsRows[0]));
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
