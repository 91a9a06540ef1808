/*
 * Shows the password change menu entry only to users with ChangePasswordAllowed. Through the
 * TaskArgumentsHolder overload it opens a non-modal ChangePasswordForm for the user name carried
 * in the task arguments; the controller-and-worker override does nothing.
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

public class ChangePasswordCommand : AbstractCommand
{
    public ChangePasswordCommand(State state, string key) : base(state, key)
    {
    }

    public override void Init()
    {
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ChangePasswordAllowed);

      Log?.Debug("ChangePasswordCommand.IsVisible = " + IsVisible);
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
    {
      // The permission is checked here as well as in Init; without it the method returns silently
      // and shows no message.
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ChangePasswordAllowed))
      {
        return;
      }

      try
      {
        // DataObject must be a string or null: a null passes through as a null user name, while
        // any other type throws InvalidCastException, which is caught below as a fatal error.
        string selectedUserName = (string)((TaskArgumentContainer)args.TaskArguments).DataObject!;

        var changePasswordForm = new ChangePasswordForm(selectedUserName);
        if (showInTaskbar)
        {
          changePasswordForm.ShowInTaskbar = true;
        }

        changePasswordForm.Show();
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }

    private static readonly IColibriLogger? Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
  }
