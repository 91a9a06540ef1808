using System;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Class NewColorantSetCommand.
  /// </summary>
  /// <seealso cref="Colibri.Framework.AbstractCommand" />
  public class NewColorantSetCommand : Selratia.Framework.AbstractCommand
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
    public NewColorantSetCommand(State state, string key)
        : base(state, key)
    {
    }

    /// <summary>
    /// Handles the initialisation of the command.
    /// — runs BEFORE Execute(Controller, Worker)
    /// </summary>
    public override void Init()
    {
      // AdminColorantsetAllowed alone decides visibility, evaluated once in Init.
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.AdminColorantsetAllowed);
      Log?.Debug("NewColorantSetCommand.IsVisible = " + IsVisible);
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
    /// Starts the data administration task for a new colorant set.
    /// </summary>
    /// <param name="args">The task arguments.</param>
    public void Execute(TaskArgumentsHolder args)
    {
      // The permission is rechecked for direct callers; without it the call returns silently.
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.AdminColorantsetAllowed))
        return;

      try
      {
        // Guid.Empty is passed as the task id here, unlike the recipe commands, which generate a
        // new GUID on each launch.
        UIPManager.StartUserControlsTask("ColibriDataAdministrationTask", Guid.Empty, args);
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
