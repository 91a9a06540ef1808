/*
 * Adds a menu command that opens the export tools window, gated by the SelveRaExportAllowed
 * permission. Init sets only visibility and logs nothing. The parameterless Execute re-checks the
 * permission and opens the form modelessly.
 */
using System.Security.Claims;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Permissions;
using Selratia.Ui.ImportExport;

namespace Selratia.Client.MenuCommands
{
    public class MelvatiaExportCommand : AbstractCommand
    {
        /// <summary>
        /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
        /// no state change events.
        /// </summary>
        public MelvatiaExportCommand() : this(null, null)
        {
        }

        public MelvatiaExportCommand(State state, string key)
            : base(state, key)
        {
        }

        public override void Init()
        {
            // Only IsVisible is set here; IsEnabled keeps its existing value.
            IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SelveRaExportAllowed);
        }

        public override void Execute(ControllerBase controller, System.ComponentModel.BackgroundWorker worker)
        {
        }

        public void Execute()
        {
            // Returns silently when the permission is missing.
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SelveRaExportAllowed)) return;

            // The form is resolved through the object factory rather than constructed directly,
            // then shown without blocking.
            var form = ServiceLocator.ObjectFactory.Create<ExportToolsForm>();
            form.Show();
        }
    }
}
