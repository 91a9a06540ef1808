/*
 * Adds a menu command that opens the dispenser site configuration dialog. Init sets both enabled
 * and visible from the dispenser-configuration permission. Execute re-checks that permission,
 * shows SiteConfig modally over a new CtrlDataBrowser and disposes it after the dialog closes.
 */
using System.ComponentModel;
using System.Security.Claims;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.DataBrowser;
using Selratia.Dispenser.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class DispenserSiteConfigCommand : AbstractCommand
    {
        /// <summary>
        /// Null when the object factory is unavailable at type initialization; DebugFormat is then
        /// skipped.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public DispenserSiteConfigCommand(State state, string key)
            : base(state, key)
        {
        }

        public override void Init()
        {
            // The principal is fetched once and queried twice with the same permission, so
            // IsEnabled and IsVisible always match.
            ClaimsPrincipal principal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;
            IsEnabled = principal.HasColibriPermission(Permission.DispenserConfigAllowed);
            IsVisible = principal.HasColibriPermission(Permission.DispenserConfigAllowed);
            Log?.DebugFormat("DispenserSiteConfigCommand.IsVisible = {0}", IsVisible);
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        /// <summary>
        /// With showInTaskbar true the modal dialog appears in the taskbar; false keeps the form's
        /// default.
        /// </summary>
        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.DispenserConfigAllowed)) return;

            var f = new SiteConfig(new CtrlDataBrowser());
            if (showInTaskbar)
            {
                f.ShowInTaskbar = true;
            }
            f.ShowDialog();
            // A WinForms form shown with ShowDialog is not disposed when it closes, so Dispose is
            // called here explicitly.
            f.Dispose();
        }
    }
}
