/*
 * Offers a connect menu entry to users with ConnectAllowed and opens a LoginForm for it. Besides
 * setting visibility, Init builds a login application model and keeps its root view model in a
 * field. Execute reuses that one view model for every form it creates, so Init has to run before
 * Execute.
 */
using System.ComponentModel;
using Selratia.Client.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Ui.Forms.Login;
using Selratia.Ui.Login;
using Selratia.Ui.Login.App;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;

namespace Selratia.Client.MenuCommands;

public class ConnectCommand : AbstractCommand
{
    private RichClientLoginViewModel? loginViewModel;

    public ConnectCommand(State state, string key) : base(state, key)
    {
    }
    public override void Init()
    {
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ConnectAllowed);

      Log?.DebugFormat("ConnectCommand.IsVisible = {0}", IsVisible);

      var loginApplicationModelFactory = ServiceLocator.ObjectFactory.Create<LoginApplicationModelFactory>();

      // If the default window model is not a LoginWindowModel, the as cast yields null despite the
      // null-forgiving operator, and the ?. below leaves loginViewModel null.
      LoginWindowModel windowViewModel = (loginApplicationModelFactory.CreateLoginApplicationModel().DefaultWindowModel as LoginWindowModel)!;
      loginViewModel = windowViewModel?.RootViewModel as RichClientLoginViewModel;

    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ConnectAllowed))
      {
        return;
      }

      try
      {
        // The form gets the view model captured in Init, which is null if Init never ran or found
        // no RichClientLoginViewModel.
        LoginForm form = new(loginViewModel);
        form.Initialize(null, null);
        form.Show();
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }

    private static readonly IColibriLogger? Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
  }
