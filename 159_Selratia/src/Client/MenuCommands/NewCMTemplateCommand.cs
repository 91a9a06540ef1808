using System;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Class NewCMTemplateCommand.
  /// </summary>
  /// <seealso cref="Colibri.Framework.AbstractCommand" />
  public class NewCMTemplateCommand : Selratia.Framework.AbstractCommand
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
    public NewCMTemplateCommand(State state, string key)
        : base(state, key)
    {
    }

    /// <summary>
    /// Handles the initialisation of the command.
    /// — runs BEFORE Execute(Controller, Worker)
    /// </summary>
    public override void Init()
    {
      // AdminCmTemplateAllowed is the only permission that controls visibility, and it is read
      // once in Init.
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.AdminCmTemplateAllowed);
      Log?.Debug("NewCMTemplateCommand.IsVisible = " + IsVisible);
    }

    /// <summary>
    /// Executes the specified controller.
    /// — runs AFTER Init()
    /// </summary>
    /// <param name="controller">Controller.</param>
    /// <param name="worker">The background worker used by the controller class to execute tasks asynchronously.</param>
    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
      // Not implemented & not used.
    }

    /// <summary>
    /// Starts the recipe calculation task for a new colour-match template.
    /// </summary>
    /// <param name="args">The task arguments.</param>
    public void Execute(TaskArgumentsHolder args)
    {
      // Direct callers get the same permission gate; the call returns silently when the user lacks
      // it.
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.AdminCmTemplateAllowed))
        return;

      try
      {
        // A new sequential GUID gives each launch its own task instance, so repeated clicks open
        // separate recipe calculation tasks.
        UIPManager.StartUserControlsTask("ColibriRecipeCalculationTask", SequentialGuidCreator.NewGuid(), args);
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
