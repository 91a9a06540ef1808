/*
 * Adds a menu command that opens the SelveRa import window for users with the DcImportAllowed
 * permission. Init sets visibility from that permission and logs it. The typed Execute re-checks
 * the permission, shows SelveRaImportForm modelessly and sends any exception raised while creating
 * or showing it to the fatal error box.
 */
using System;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportUI;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using IColibriLogger = Selratia.Framework.Interfaces.IColibriLogger;

namespace Selratia.Client.MenuCommands
{
    public class SelveRaImportCommand : AbstractCommand
    {
        /// <summary>
        /// Null when the object factory is unavailable at type initialization; the Debug call is
        /// then skipped.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        public SelveRaImportCommand(State state, string key) : base(state, key)
        {        
        }

        public override void Init()
        {
            IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.DcImportAllowed);
            Log?.Debug($"SelveRaImportCommand.IsVisible = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, System.ComponentModel.BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args)
        {
            // Returns silently when the permission is missing, even if Init left the command
            // visible.
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.DcImportAllowed)) return;

            try
            {
                SelveRaImportForm f = new SelveRaImportForm();
                // Show returns at once, so errors raised later inside the open form fall outside
                // this try block.
                f.Show();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
    }
}
