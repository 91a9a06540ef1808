/*
 * Menu command that opens the generic configuration form on the Dravavo QC configuration. It is
 * visible only when its command key equals one fixed key string and the user holds
 * ExternalQcConfigurationDravavoAllowed. Execute checks the permission alone, not the key.
 */
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.ExternalQC.Dravavo.Biz;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Configuration command for Dravavo QC; visible only under one specific command key.
  /// </summary>
  public class ExternalQCDravavoConfigurationCommand : Selratia.Framework.AbstractCommand
  {
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    public ExternalQCDravavoConfigurationCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      // Reset first, so any path that fails either condition ends hidden.
      IsVisible = false;
      // String == is ordinal and case-sensitive. A key differing only in letter case, or a null
      // key, leaves the command hidden, and the permission lookup is skipped.
      if (Key == "{88440516-40B7-4DF7-93EE-E9CA0FC449FE}" &&
          ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission
            .ExternalQcConfigurationDravavoAllowed))
      {
        IsVisible = true;
        Log?.Debug("ExternalQCDravavoConfigurationCommand.IsVisible = " + IsVisible);
      }
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    public void Execute()
    {
      // Only the permission is re-checked here; the key test lives in Init alone.
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalQcConfigurationDravavoAllowed))
      {
        return;
      }
      // The generic configuration form edits the shared ExternalQCDravavoConfiguration.Instance.
      var config = new Selratia.Dialogs.ConfigurationForm(ExternalQCDravavoConfiguration.Instance);
      config.Show();
    }
  }
}
