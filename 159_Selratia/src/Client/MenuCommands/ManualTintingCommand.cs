/*
 * Menu command that opens the dispenser's manual dispense flow for users holding
 * TintingManualDispenseAllowed. The permission is read from the claims principal provider, and
 * Init makes both visibility and enablement follow it. Execute re-checks it, binds the dispenser
 * UI to the main controller's parent form and optionally shows it in the taskbar. It then runs the
 * manual dispense inside a ManualTintingContext, sending exceptions to the fatal-error message
 * box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
namespace Selratia.Client.MenuCommands
{
    public class ManualTintingCommand : AbstractCommand
    {
        public ManualTintingCommand(State state, string key)
            : base(state, key)
        { }

        private static bool HasTintingManualDispensePermission()
        {
            return ServiceLocator
                .ObjectFactory
                .Create<IColibriClaimsPrincipalProvider>()
                .ClaimsPrincipal
                .HasColibriPermission(Permission.TintingManualDispenseAllowed);
        }

        public override void Init()
        {
            this.IsVisible = HasTintingManualDispensePermission();
            this.IsEnabled = this.IsVisible;
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        { }

        public void Execute(MainController mainController, TaskArgumentsHolder args, bool showInTaskBar = false)
        {
            if (!HasTintingManualDispensePermission())
            {
                return;
            }

            try
            {
                var dispenserUI = Dispenser.DispenserUI.InitAndReturnInstance();
                // Throws InvalidCastException, caught below, when ParentForm is not a RootForm; a
                // null ParentForm passes the cast as null.
                dispenserUI.SelratiaMainWindow = (Selratia.Controls.UI.RootForm)mainController.ParentForm;

                if (showInTaskBar) { dispenserUI.ShowInTaskbar = true; }

                // The context is disposed when ManualDispense returns or throws.
                using (new ManualTintingContext())
                {
                    dispenserUI.ManualDispense();
                }
    }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }
    }
}
