using System;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Reporting.Reports;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Class NewAdvancedStandardReportTemplateCommand.
  /// </summary>
  /// <seealso cref="Colibri.Framework.AbstractCommand" />
  public class NewAdvancedStandardReportTemplateCommand : Selratia.Framework.AbstractCommand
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
    public NewAdvancedStandardReportTemplateCommand(Microsoft.ApplicationBlocks.UIProcess.State state, string key)
        : base(state, key)
    {
    }

    /// <summary>
    /// Handles the initialisation of the command.
    /// — runs BEFORE Execute(Controller, Worker)
    /// </summary>
    public override void Init()
    {
      // Visibility is computed once here, so a permission change later in the session does not
      // take effect until Init runs again.
      IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
      // Both ReportTemplateEdit and AdvancedStandardReport are required for the item to be
      // visible.
      IsVisible = userState.Principal.HasColibriPermission(Permission.ReportTemplateEdit) &&
                  userState.Principal.HasColibriPermission(Permission.AdvancedStandardReport);
      Log?.Debug("NewAdvancedStandardReportTemplateCommand.IsVisible = " + IsVisible);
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
    /// Opens the designer for a new advanced standard report template.
    /// </summary>
    /// <param name="args">The task arguments.</param>
    public void Execute(TaskArgumentsHolder args)
    {
      IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
      // This repeats the Init check because this overload can be called without going through the
      // menu; it returns silently on failure.
      if (!userState.Principal.HasColibriPermission(Permission.ReportTemplateEdit) ||
          !userState.Principal.HasColibriPermission(Permission.AdvancedStandardReport))
        return;

      // Any failure is reported as a fatal error rather than being thrown to the caller.
      try
      {
        // The ColorFormulation report type is checked here, not an AdvancedStandard type, and only
        // then are the default standard's settings used as the starting point.
        if (((SampleImpl)ColibriBusinessObjectFactory.GetDefaultStandard()).HasReportSettings(ReportTypeEnum.AdvancedStandardReport))
        {
          // The default standard is fetched a second time and its settings are cloned, so the
          // designer never edits the default's own settings object.
          new AdvancedStandardReport(((SampleImpl)ColibriBusinessObjectFactory.GetDefaultStandard()).ReportSettingsImpl.Clone())
            .ShowCustomDesigner(new SaveReportTemplateForm());
        }
        else
        {
          // When the default standard has no settings of that type, the designer opens with the
          // report's built-in defaults.
          new AdvancedStandardReport().ShowCustomDesigner(new SaveReportTemplateForm());
        }
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
