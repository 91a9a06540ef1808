/*
 * Menu command that opens the enterprise configuration export/import form. The entry is visible
 * when the user holds either EnterpriseExport or EnterpriseImport, and the public Execute applies
 * the same either-one rule before creating the form. Exceptions while building or showing the form
 * go to the fatal error dialog instead of reaching the caller.
 */
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportUI;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Client.MenuCommands
{
  public class ExportImportSettingsCommand : Selratia.Framework.AbstractCommand
  {
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    public ExportImportSettingsCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      // Either permission is enough, and || stops at the first one granted. For example, a user
      // with export only still sees the entry.
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EnterpriseExport) ||
                  ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EnterpriseImport);
      Log?.Debug("ExportImportSettingsCommand.IsVisible = " + IsVisible);
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
    {
      // The negation of the Init test: it returns only when both permissions are missing.
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EnterpriseExport) &&
          !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EnterpriseImport))
      {
        return;
      }

      try
      {
        var form = new ExportImportConfigForm();

        if (showInTaskbar)
        {
          // Set only on request, so callers passing false keep the form's default.
          form.ShowInTaskbar = true;
        }

        form.Show();
      }
      catch (Exception ex)
      {
        // Vi behöver hantera ett oväntat fel och meddela användaren
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
