/*
 * Menu command that opens the Talmevia QC configuration form. It shows only when its key matches
 * one fixed key string and the user holds ExternalQcConfigurationTalmeviaAllowed. Execute
 * re-checks the permission but not the key.
 */
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.ExternalQC.Talmevia.UI;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Configuration command for Talmevia QC; visible only under one specific command key.
  /// </summary>
  public class ExternalQCTalmeviaConfigurationCommand : Selratia.Framework.AbstractCommand
  {
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();


    public ExternalQCTalmeviaConfigurationCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      // Defaults to hidden, so a failed key or permission test needs no else branch.
      IsVisible = false;
      // Both conditions are required. The key comparison is exact (ordinal, case-sensitive) and
      // runs first, so a mismatched key skips the IUserState lookup.
      if (Key == "{09E66407-5264-4200-A78A-668C52C4E86B}" &&
          ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission
            .ExternalQcConfigurationTalmeviaAllowed))
      {
        IsVisible = true;
        Log?.Debug("ExternalQCTalmeviaConfigurationCommand.IsVisible = " + IsVisible);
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
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalQcConfigurationTalmeviaAllowed))
      {
        return;
      }
      // A new form instance is created on every call, so repeated runs open separate windows.
      var exQcTalmeviaConfigurationForm = new ExternalQCTalmeviaConfigurationForm();
      exQcTalmeviaConfigurationForm.Show();
    }
  }
}
