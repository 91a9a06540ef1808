/*
 * Adds a menu command that starts dispenser maintenance on the default machine. Visibility follows
 * the tinting permission. The enabled state also requires maintenance to be available for the
 * machine returned by DispenserUI.DefaultMachineOid. Execute gets the DispenserUI instance,
 * attaches the main window to it and starts maintenance, or disables the command when maintenance
 * is not available.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.LocalSettings;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Dispenser;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;

using IColibriLogger = Selratia.Framework.Interfaces.IColibriLogger;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class DispenserMaintenanceCommand : AbstractCommand
    {
        public DispenserMaintenanceCommand(State state, string key) : base(state, key)
        {
        }

        /// <summary>
        /// Shared by Init and Execute so that both read the same tinting permission.
        /// </summary>
        private bool HasTintingPermission()
        {
            return ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.TintingAllowed);
        }

        public override void Init()
        {
            var hasPermission = HasTintingPermission();
            IsVisible = hasPermission;
            // The machine lookup runs only for permitted users. Without the permission, the
            // command is hidden and disabled without calling into DispenserUI.
            if (hasPermission)
            {
                Guid machineOid = DispenserUI.DefaultMachineOid();
                IsEnabled = DispenserUI.IsMaintenanceAvailable(machineOid);
            }
            else
            {
                IsEnabled = false;
            }
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(MainController mainController, TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            // The permission gate applies only once SelratiaPersistenceManager is initialized;
            // before that, execution goes ahead without the check.
            if (SelratiaPersistenceManager.IsInitialized && !HasTintingPermission()) return;

            try
            {
                DispenserUI dialog = DispenserUI.InitAndReturnInstance();
                // The cast throws if ParentForm is not a RootForm, and that exception falls into
                // the catch below.
                dialog.SelratiaMainWindow = (RootForm)mainController.ParentForm;

                Guid machineOid = DispenserUI.DefaultMachineOid();
                if (showInTaskbar)
                {
                    dialog.ShowInTaskbar = true;
                }

                // Availability is read again here rather than relying on the IsEnabled value that
                // Init set earlier.
                if (DispenserUI.IsMaintenanceAvailable(machineOid))
                {
                    dialog.Maintenance(DispenserUI.DefaultMachineOid());
                }
                else
                {
                    // When maintenance is unavailable, no dialog opens; the command only disables
                    // itself.
                    IsEnabled = false;
                }
                
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
    }
}
