/*
 * Menu command that opens the extended recipe search form for users with SearchRecipeAllowed, with
 * an optional preselected folder. The two-argument Execute forwards to the folder overload with
 * Guid.Empty, which stands for no folder. The form is initialized with the task arguments before
 * it is shown, and the folder is applied only after Show. Errors go to the fatal error dialog.
 */
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Search.ExtendedSearch;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Client.MenuCommands
{
  public class ExtendedSearchCommand : Selratia.Framework.AbstractCommand
  {
    public ExtendedSearchCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      this.IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SearchRecipeAllowed);
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
    {
      // Guid.Empty turns the later SetFolder step into a no-op.
      Execute(args, Guid.Empty, showInTaskbar);
    }

    public void Execute(TaskArgumentsHolder args, Guid folderOid, bool showInTaskbar = false)
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SearchRecipeAllowed))
      {
        return;
      }

      try
      {
        var form = new ExtendedRecipeSearchForm();
        // Runs before Show, so the form already has its arguments when it first appears.
        form.Initialize(args, null);

        if (showInTaskbar)
        {
          form.ShowInTaskbar = true;
        }

        form.Show();

        // A folderOid of Guid.Empty skips SetFolder and leaves the folder untouched.
        if (folderOid != Guid.Empty)
        {
          form.SetFolder(folderOid);
        }
      }
      catch (Exception ex)
      {
        // Vi behöver hantera ett oväntat fel och meddela användaren
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
