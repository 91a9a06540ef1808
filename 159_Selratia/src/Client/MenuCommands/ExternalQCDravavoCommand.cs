/*
 * Menu command that starts the Dravavo external quality-control process against the application's
 * main controller. Visibility and execution both depend on ExternalQcDravavoAllowed. A new
 * controller is created on each run and given the main controller cast to IMainController. A
 * UriFormatException is shown as the localized WRONG_WEBSERVICE_URL message; any other exception
 * goes to the fatal error dialog.
 */
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.ExternalQC;
using Selratia.ExternalQC.Dravavo.UI;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Permissions;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Menu command that starts the Dravavo external quality-control process.
  /// </summary>
  public class ExternalQCDravavoCommand : Selratia.Framework.AbstractCommand
  {
    /// <summary>
    /// Null when the object factory is missing at type initialization; the ?. call in Init then
    /// skips logging.
    /// </summary>
    private static readonly IColibriLogger log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    public ExternalQCDravavoCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      // Only the granted case is logged, so a denied user leaves no debug entry.
      if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalQcDravavoAllowed))
      {
        IsVisible = true;
        log?.Debug("ExternalQCDravavoCommand.IsVisible = " + IsVisible);
      }
      else
      {
        IsVisible = false;
      }
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    public void Execute()
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalQcDravavoAllowed))
      {
        return;
      }

      try
      {
        IExternalQCController exQcController = new ExternalQCDravavoController();
        // If the main controller does not implement IMainController, the cast throws
        // InvalidCastException. That exception lands in the fatal error branch below.
        exQcController.StartProcess((Selratia.Biz.Interfaces.IMainController)ColibriMainForm.GetMainController());
      }
      catch (Exception ex)
      {
        if (ex is UriFormatException)
        {
          MessageBoxHelper.Instance.Error(Literals.Instance.GetLiteral("WRONG_WEBSERVICE_URL"));
        }
        else
        {
          // Vi behöver hantera ett oväntat fel och meddela användaren
          MessageBoxHelper.Instance.FatalError(ex);
        }
      }
    }
  }
}
