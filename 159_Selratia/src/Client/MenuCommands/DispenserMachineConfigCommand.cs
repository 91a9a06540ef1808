/*
 * Adds a menu command that opens the dispenser machine configuration dialog for users with the
 * dispenser-configuration permission. Init derives visibility from that permission. Execute
 * re-checks it, builds MachineConfig over a new CtrlDataBrowser and shows it modally, optionally
 * listed in the taskbar.
 */
using System.ComponentModel;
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
    public class DispenserMachineConfigCommand : AbstractCommand
    {
        /// <summary>
        /// Null when the object factory is unavailable at type initialization, so every use goes
        /// through the null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public DispenserMachineConfigCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.DispenserConfigAllowed);
            log?.Debug($"DispenserMachineConfigCommand.IsVisible = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.DispenserConfigAllowed)) return;

            var f = new MachineConfig(new CtrlDataBrowser());
            // Only a true argument changes the form; false leaves its default setting in place.
            if (showInTaskbar)
            {
                f.ShowInTaskbar = true;
            }
            // Blocks until the dialog closes; exceptions raised here are not caught in this
            // method.
            f.ShowDialog();
        }
    }
}
