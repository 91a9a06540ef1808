/*
 * Menu command that shuts the application down through the main form's closing handler, guarded by
 * the ExitApplicationAllowed permission. Unlike the neighbouring menu commands, it reads the
 * principal from IColibriClaimsPrincipalProvider rather than IUserState. Init uses that check for
 * visibility, and both Execute overloads repeat it before closing.
 */
using Selratia.Permissions;
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
  public class ExitCommand : Selratia.Framework.AbstractCommand
  {
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    public ExitCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      IsVisible = HasColibriPermission();
      Log?.DebugFormat("ExitCommand.IsVisible = {0}", IsVisible);
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
      if (!HasColibriPermission())
      {
        return;
      }

      CloseColibri();
    }

    public void Execute(TaskArgumentsHolder args)
    {
      if (!HasColibriPermission())
      {
        return;
      }

      CloseColibri();
    }

    /// <summary>
    /// Shared by Init and both Execute overloads, so the visibility rule and the exit rule cannot
    /// drift apart.
    /// </summary>
    private static bool HasColibriPermission()
    {
      var claimsPrincipal = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal;
      return claimsPrincipal.HasColibriPermission(Permission.ExitApplicationAllowed);
    }

    private static void CloseColibri()
    {
      // Calls the main form's closing routine directly with CloseReason.UserClosing and Cancel set
      // to false, as if the user had closed the window.
      ColibriMainForm.ColibriMainForm_FormClosingInternal(ColibriMainForm.Instance, new FormClosingEventArgs(CloseReason.UserClosing, false));
    }
  }
}
