using System;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Report;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Class NewJobReportTemplateCommand.
  /// </summary>
  /// <seealso cref="Colibri.Framework.AbstractCommand" />
  public class NewJobReportTemplateCommand : Selratia.Framework.AbstractCommand
  {
    /// <summary>
    /// Logger
    /// </summary>
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="key">Key.</param>
    public NewJobReportTemplateCommand(State state, string key)
        : base(state, key)
    {
    }

    /// <summary>
    /// Handles the initialisation of the command.
    /// — runs BEFORE Execute(Controller, Worker)
    /// </summary>
    public override void Init()
    {
      // Visibility is computed once; both ReportTemplateEdit and JobReport are needed.
      IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
      IsVisible = userState.Principal.HasColibriPermission(Permission.ReportTemplateEdit) &&
                  userState.Principal.HasColibriPermission(Permission.JobReport);
      Log?.Debug("NewJobReportTemplateCommand.IsVisible = " + IsVisible);
    }

    /// <summary>
    /// Executes the specified controller.
    /// — runs AFTER Init()
    /// </summary>
    /// <param name="controller">Controller.</param>
    /// <param name="worker">The background worker used by the controller class to execute tasks asynchronously.</param>
    public override void Execute(Microsoft.ApplicationBlocks.UIProcess.WinForms.ControllerBase controller,
      BackgroundWorker worker)
    {
      // Not implemented & not used.
    }

    /// <summary>
    /// Opens the configuration form for a new job report template.
    /// </summary>
    /// <param name="args">The task arguments.</param>
    /// <param name="showInTaskbar">Whether the form is shown in the taskbar.</param>
    public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
    {
      IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
      // This repeats the Init check for direct callers and returns silently when either permission
      // is missing.
      if (!userState.Principal.HasColibriPermission(Permission.ReportTemplateEdit) ||
          !userState.Principal.HasColibriPermission(Permission.JobReport))
        return;

      // Any failure, including a failed cast of the default job template, is shown as a fatal
      // error.
      try
      {
        // The default job template's report settings are cloned and wrapped, so editing in the
        // form does not change the default template.
        JobReportConfigurationForm jobReportConfigurationForm = new JobReportConfigurationForm(
          new JobReportSettingsImpl(((ReportSettingsImpl)((JobImpl)ColibriBusinessObjectFactory.GetDefaultJobTemplate())
            .JobReportSettingsImpl).Clone()));

        // The form stays out of the taskbar unless the caller asks for it.
        if (showInTaskbar)
        {
          jobReportConfigurationForm.ShowInTaskbar = true;
        }

        // The form is shown non-modally and this method returns at once.
        jobReportConfigurationForm.Show();
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
