/*
 * Menu command that starts the Talmevia external quality-control process against the application's
 * main controller, guarded by ExternalQcTalmeviaAllowed. Init sets visibility from the permission
 * and Execute re-checks it. Each run creates a new Talmevia controller and hands it the main
 * controller cast to IMainController. A UriFormatException is shown as the localized
 * WRONG_WEBSERVICE_URL message; anything else goes to the fatal error dialog.
 */
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.ExternalQC;
using Selratia.ExternalQC.Talmevia.UI;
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
  /// Menu command that starts the Talmevia external quality-control process.
  /// </summary>
  public class ExternalQCTalmeviaCommand : Selratia.Framework.AbstractCommand
  {
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    public ExternalQCTalmeviaCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      // Only the granted branch writes a debug entry.
      if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalQcTalmeviaAllowed))
      {
        IsVisible = true;
        Log?.Debug("ExternalQCTalmeviaCommand.IsVisible = " + IsVisible);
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
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalQcTalmeviaAllowed))
      {
        return;
      }

      try
      {
        IExternalQCController exQcController = new ExternalQCTalmeviaController();
        // If the main controller is not an IMainController, this cast throws inside the try.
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
          // Anything other than a URI format error, including a failed controller cast, is
          // reported as fatal.
          MessageBoxHelper.Instance.FatalError(ex);
        }
      }
    }
  }
}
