/*
 * Controls the menu entry for changing the default group and opens ChangeDefaultGroupForm. Init
 * sets IsVisible from the permissions of the principal read through IUserState. The public Execute
 * overload checks permissions again, then builds the form, attaches the parent MainController and
 * shows it non-modally. The override taking a controller and worker has an empty body, so the form
 * opens only through the TaskArgumentsHolder overload.
 */
using System.ComponentModel;
using Selratia.Client.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;

namespace Selratia.Client.MenuCommands;

public class ChangeDefaultGroupCommand : AbstractCommand
{
    public ChangeDefaultGroupCommand(State state, string key) : base(state, key)
    {
    }

    public override void Init()
    {
      var objectFactory = ServiceLocator.ObjectFactory;

      IsVisible = objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ChangeDefaultGroupAllowed);

      Log?.Debug("ChangeDefaultGroupCommand.IsVisible = " + IsVisible);

      IsVisible = objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ChangeDefaultGroupAllowed) ||
                  objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SwitchIngredientVisibilityGroup);

      Log?.DebugFormat("ChangeDefaultGroupCommand.IsVisible = {0}", IsVisible);

      // The assignments after the combined check replace its result, so once Init finishes
      // IsVisible depends only on ChangeDefaultGroupAllowed.
      IsVisible = objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ChangeDefaultGroupAllowed);

      IsVisible = objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ChangeDefaultGroupAllowed);

      Log?.Debug("ChangeDefaultGroupCommand.IsVisible = " + IsVisible);
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
    {
      var objectFactory = ServiceLocator.ObjectFactory;

      // Execute goes on when the user holds either ChangeDefaultGroupAllowed or
      // SwitchIngredientVisibilityGroup; with neither it returns without any message.
      if (!objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ChangeDefaultGroupAllowed) &&
          !objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SwitchIngredientVisibilityGroup))
      {
        return;
      }

      try
      {
        // A TaskArguments value of another type throws InvalidCastException here, and the catch
        // below reports it as a fatal error.
        TaskArgumentContainer container = (TaskArgumentContainer)args.TaskArguments;

        ChangeDefaultGroupForm form = new();
        // The as cast leaves MainController null when the parent controller is not a
        // MainController; no exception is raised.
        form.MainController = container.ParentController as MainController;
        if (showInTaskbar)
        {
          form.ShowInTaskbar = true;
        }

        ((Form)form).Show();
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }

    /// <summary>
    /// Resolved once for the type; if ObjectFactory is null, Log stays null and every Log?. call is
    /// skipped.
    /// </summary>
    private static readonly IColibriLogger? Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
  }
