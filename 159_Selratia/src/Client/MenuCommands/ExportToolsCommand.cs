/*
 * Menu command that opens the export tools form when the user holds at least one of seven product
 * export permissions. Init computes visibility as the OR of those seven checks. Execute returns
 * early on the exact negation, where all seven are missing, so both lists must stay in step
 * whenever a permission is added or removed. The form is resolved through the object factory, and
 * holding Shift while the command runs turns on its advanced settings. This command has no
 * try/catch, so failures reach the caller.
 */
using Selratia.Permissions;
using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Ui.ImportExport;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
  public class ExportToolsCommand : Selratia.Framework.AbstractCommand
  {
    /// <summary>
    /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
    /// no state change events.
    /// </summary>
    public ExportToolsCommand() : this(null, null)
    {
    }

    public ExportToolsCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      // Each check creates its own IUserState through the factory, and evaluation stops at the
      // first granted permission.
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BelvitoShopExportAllowed) ||
                  ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SelveRaExportAllowed) ||
                  ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.HeroExportAllowed) ||
                  ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ItaltintoExportAllowed) ||
                  ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.LargoExportAllowed) ||
                  ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.PrismaProExportAllowed) ||
                  ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AlralioExportAllowed);
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    public void Execute()
    {
      // By De Morgan this matches the Init expression: it returns only if none of the seven
      // permissions is held.
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BelvitoShopExportAllowed) &&
          !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SelveRaExportAllowed) &&
          !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.HeroExportAllowed) &&
          !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ItaltintoExportAllowed) &&
          !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.LargoExportAllowed) &&
          !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.PrismaProExportAllowed) &&
          !ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AlralioExportAllowed))
      {
        return;
      }

      // Resolved through the object factory rather than constructed with new.
      var form = ServiceLocator.ObjectFactory.Create<ExportToolsForm>();
      // Control.ModifierKeys reads the keyboard state at this moment. Shift held while clicking
      // the menu item gives true; a plain click gives false.
      form.AdvancedSettingsEnabled = Control.ModifierKeys.HasFlag(Keys.Shift);
      form.Show();
    }
  }
}
