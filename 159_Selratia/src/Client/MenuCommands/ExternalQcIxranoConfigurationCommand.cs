using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;
using Selratia.Permissions;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Configuration command for Ixrano QC; shown only under one specific command key.
  /// </summary>
  public class ExternalQcIxranoConfigurationCommand : Selratia.Framework.AbstractCommand
  {
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    public ExternalQcIxranoConfigurationCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      IsVisible = false;
      // Key must match this exact string and the user needs the Ixrano configuration permission.
      if (Key == "{0F2E4E63-649B-4828-A8FF-FDAFBA2B26E0}" &&
          ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalQcConfigurationIxranoAllowed))
      {
        IsVisible = true;
        Log?.Debug("ExternalQcIxranoConfigurationCommand.IsVisible = " + IsVisible);
      }
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    /// <summary>
    /// Permission is checked again here because visibility set in Init does not stop a direct call.
    /// </summary>
    public void Execute()
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalQcConfigurationIxranoAllowed))
      {
        return;
      }
      var exQcIxranoConfiguration = new ExternalQcConfigurationIxrano();
      exQcIxranoConfiguration.Show();
    }
  }
}
