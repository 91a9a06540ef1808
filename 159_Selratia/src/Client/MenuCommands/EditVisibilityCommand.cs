/*
 * Menu command that opens the ingredient visibility editor form for users who hold the
 * UseIngredientVisibilityEditor permission. Init sets IsVisible from that permission. Each Execute
 * path checks the permission again before creating the form, so a direct call cannot get past the
 * hidden menu entry. The framework overload always shows the form in the taskbar, while the public
 * overload lets the caller choose. Any exception raised while building or showing the form is
 * reported through the fatal error dialog.
 */
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Client.UI.IngredientVisibility;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Client.MenuCommands
{
  public class EditVisibilityCommand : Selratia.Framework.AbstractCommand
  {
    /// <summary>
    /// Null when the service locator has no object factory at type initialization; every log call
    /// uses ?. so logging is then skipped silently.
    /// </summary>
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    /// <summary>
    /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
    /// no state change events.
    /// </summary>
    public EditVisibilityCommand() : this(null, null)
    {
    }

    public EditVisibilityCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.UseIngredientVisibilityEditor);
      Log?.DebugFormat("EditTintStrengthsCommand.IsVisible = {0}", IsVisible);
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
      // Passes true so a form opened through the framework path always gets a taskbar entry.
      Execute(null, true);
    }

    public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.UseIngredientVisibilityEditor))
      {
        return;
      }

      try
      {
        var form = new IngredientVisibilityEditForm4();

        // Set only when requested, so passing false keeps the form's own default.
        if (showInTaskbar)
        {
          form.ShowInTaskbar = true;
        }

        // Show is modeless: Execute returns while the form stays open.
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
