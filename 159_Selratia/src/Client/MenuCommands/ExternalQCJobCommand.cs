/*
 * Menu command that opens the external QC job form for users with the SapqsisAllowed permission.
 * Init sets visibility from that permission, and the static Execute checks it again and then shows
 * the factory-built form. Exceptions are reported through the fatal error dialog.
 */
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Factory;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;
using Selratia.Permissions;
using System;
using System.ComponentModel;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
  public class ExternalQCJobCommand : Selratia.Framework.AbstractCommand
  {
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    public ExternalQCJobCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      // Logged on every Init, whether the result is true or false.
      IsVisible = (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SapqsisAllowed));
      Log?.Debug("ExternalQCJobCommand.IsVisible = " + IsVisible);
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    /// <summary>
    /// Static, so it uses no instance state and needs no command object. The permission is read
    /// from a fresh IUserState on each call.
    /// </summary>
    public static void Execute(TaskArgumentsHolder args)
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SapqsisAllowed))
      {
        return;
      }

      try
      {
        // The form is built by SelratiaInstanceFactory instead of a constructor call.
        var exJobQc = SelratiaInstanceFactory.CreateInstanceExternalQCJobForm();
        exJobQc.Show();
      }
      catch (Exception ex)
      {
        // Vi behöver hantera ett oväntat fel och meddela användaren
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
