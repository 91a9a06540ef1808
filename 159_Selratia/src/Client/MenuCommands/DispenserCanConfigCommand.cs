/*
 * Adds a menu command that opens the dispenser can configuration dialog for users with the
 * dispenser-configuration permission. Init sets visibility from that permission. The typed Execute
 * re-checks it and shows CanConfig modally, backed by a new CtrlDataBrowser.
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
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using IColibriLogger = Selratia.Framework.Interfaces.IColibriLogger;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class DispenserCanConfigCommand : AbstractCommand
    {
        /// <summary>
        /// Null when the object factory is unavailable at type initialization; logging is then
        /// skipped.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public DispenserCanConfigCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.DispenserConfigAllowed);
            Log?.Debug($"DispenserCanConfigCommand.IsVisible = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args)
        {
            // Returns silently when the permission is missing; no message is shown.
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.DispenserConfigAllowed)) return;

            // There is no try/catch here, so exceptions from constructing or showing the dialog
            // reach the caller.
            CanConfig f = new CanConfig(new CtrlDataBrowser());
            f.ShowDialog();
        }
    }
}
