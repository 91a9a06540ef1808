using System;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.DataBrowser.SelectionForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Reporting.Reports;
using Selratia.Reporting.Windows.Reports;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Class NewAdvancedRecipeReportTemplateCommand.
  /// </summary>
  /// <seealso cref="Colibri.Framework.AbstractCommand" />
  public class NewAdvancedRecipeReportTemplateCommand : Selratia.Framework.AbstractCommand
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
    public NewAdvancedRecipeReportTemplateCommand(Microsoft.ApplicationBlocks.UIProcess.State state, string key)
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
      // hide or show the menu item until Init runs again.
      IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
      // Both permissions are required; holding only one of ReportTemplateEdit or
      // AdvancedRecipeReport keeps the item hidden.
      IsVisible = userState.Principal.HasColibriPermission(Permission.ReportTemplateEdit) &&
                  userState.Principal.HasColibriPermission(Permission.AdvancedRecipeReport);
      Log?.Debug("NewAdvancedRecipeReportTemplateCommand.IsVisible = " + IsVisible);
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
    /// Opens the designer for a new advanced recipe report template.
    /// </summary>
    /// <param name="args">The task arguments.</param>
    public void Execute(TaskArgumentsHolder args)
    {
      IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
      // The same two permissions are checked again because this overload can be called directly,
      // bypassing the menu visibility; the call returns without any message when either is
      // missing.
      if (!userState.Principal.HasColibriPermission(Permission.ReportTemplateEdit) ||
          !userState.Principal.HasColibriPermission(Permission.AdvancedRecipeReport))
        return;

      // Any failure while loading the settings or opening the designer is shown as a fatal error
      // instead of propagating to the caller.
      try
      {
        ResultImpl result = new ResultImpl(DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID);
        // The new template starts from the default colour-match template's settings when it has
        // any for this report type; otherwise the report's own defaults are used.
        if (result.HasReportSettings(ReportTypeEnum.AdvancedRecipeReport))
        {
          // The settings are cloned so that editing in the designer does not change the default
          // template's settings object.
          new AdvancedRecipeReport(result.ReportSettingsImpl.Clone(),
            WinFormsDataSourceProvider.Factory<IRecipeData>()).ShowCustomDesigner(new SaveReportTemplateForm());
        }
        else
        {
          new AdvancedRecipeReport(WinFormsDataSourceProvider.Factory<IRecipeData>()).ShowCustomDesigner(
            new SaveReportTemplateForm());
        }
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
