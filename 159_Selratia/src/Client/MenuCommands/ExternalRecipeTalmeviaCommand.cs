/*
 * Menu command that starts the Talmevia external recipe process for users with
 * ExternalRecipeTalmeviaAllowed. Unlike the QC commands, it does not ask the main form for the
 * controller; it takes the parent controller out of the task arguments passed to Execute. A
 * UriFormatException gets the localized WRONG_WEBSERVICE_URL message, and all other exceptions go
 * to the fatal error dialog.
 */
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Permissions;
using ExternalRecipe.Talmevia.UI;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Menu command that starts the Talmevia external recipe process using the parent controller from
  /// the task arguments.
  /// </summary>
  public class ExternalRecipeTalmeviaCommand : Selratia.Framework.AbstractCommand
  {
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    public ExternalRecipeTalmeviaCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      // The debug entry is written only when the command becomes visible.
      if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalRecipeTalmeviaAllowed))
      {
        IsVisible = true;
        Log?.Debug("ExternalRecipeTalmeviaCommand.IsVisible = " + IsVisible);
      }
      else
      {
        IsVisible = false;
      }
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    public void Execute(TaskArgumentsHolder args)
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalRecipeTalmeviaAllowed))
      {
        return;
      }

      try
      {
        var exRecipeController = new ExternalRecipeTalmeviaController();
        // args.TaskArguments must be a TaskArgumentContainer whose ParentController is a
        // MainController. A null args or a wrong type throws inside the try and ends in the fatal
        // error dialog.
        Selratia.Biz.Interfaces.IMainController parentController = (MainController)((Selratia.Framework.TaskArgumentContainer)args.TaskArguments).ParentController;
        // The recipe controller is created fresh for each call and started with that parent.
        exRecipeController.StartProcess(parentController);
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
