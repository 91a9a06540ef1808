/*
 * Adds a menu command that opens the label configuration window for dispenser setup, gated by the
 * dispenser-configuration permission. Init sets the enabled and visible flags together from the
 * same check. The parameterless constructor lets MainController keep the command outside UIP
 * State.
 */
using Selratia.Auth.Infrastructure.Extensions;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Tinting;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class DispenserLabelConfigCommand : AbstractCommand
    {
        /// <summary>
        /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
        /// no state change events.
        /// </summary>
        public DispenserLabelConfigCommand() : this(null, null)
        {
        }

        public DispenserLabelConfigCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            // One permission lookup drives both flags, so the command is either fully available or
            // both hidden and disabled.
            var mustShow = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.DispenserConfigAllowed);
            IsEnabled = mustShow;
            IsVisible = mustShow;
            
            // The logger is resolved on each Init call rather than held in a static field. If the
            // factory is null, nothing is logged.
            var log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
            log?.Debug($"DispenserLabelConfigCommand.IsVisible = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        /// <summary>
        /// Takes no arguments; the form is built without any data from the caller.
        /// </summary>
        public void Execute()
        {
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.DispenserConfigAllowed)) return;

            LabelConfigurationForm f = new LabelConfigurationForm();
            // Opened modelessly, so Execute returns immediately.
            f.Show();
        }
    }
}
