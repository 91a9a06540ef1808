/*
 * Shows the CxF import menu entry only to users with CxfImportAllowed and, through the
 * TaskArgumentsHolder overload, opens a new non-modal CxFImportForm; the controller-and-worker
 * override has an empty body.
 */
using System.ComponentModel;
using Selratia.DataImport.CxFConverter;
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

public class CxFImportCommand : AbstractCommand
{
    public CxFImportCommand(State state, string key) : base(state, key)
    {
    }
    public override void Init()
    {
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CxfImportAllowed);

      Log?.Debug("CxFImportCommand.IsVisible = " + IsVisible);
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    /// <summary>
    /// args is not read; the permission is checked again, and a missing one makes the method return
    /// silently.
    /// </summary>
    public void Execute(TaskArgumentsHolder args)
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CxfImportAllowed))
      {
        return;
      }

      try
      {
        // Each call creates a separate form; errors from construction or Show are reported as
        // fatal errors.
        CxFImportForm form = new();
        ((Form)form).Show();
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }

    private static readonly IColibriLogger? Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
  }
