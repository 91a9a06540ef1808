/*
 * Menu command that opens the menu-shortcut editor for users allowed either to calculate recipes
 * from templates or to create jobs from templates. Init and Execute check the same pair of
 * permissions, and either one is enough. Execute takes the parent controller from the task
 * arguments and gives it to the editor before showing it modeless; exceptions become fatal-error
 * messages.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

namespace Selratia.Client.MenuCommands
{
    public class EditShortcutsCommand : AbstractCommand
    {
        static readonly IColibriLogger log = ObjectFactory?.Create<IColibriLogger>();

        public EditShortcutsCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            var userState = ObjectFactory.Create<IUserState>();
            // Either permission suffices; the item is hidden only when both are missing.
            IsVisible = (userState.Principal).HasColibriPermission(Permission.RecipeCalculationFromTemplateAllowed)
                     || userState.Principal.HasColibriPermission(Permission.JobCreateFromTemplate);
            log?.Debug($"{nameof(EditShortcutsCommand)}.{nameof(IsVisible)} = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args)
        {
            var userState = ObjectFactory.Create<IUserState>();
            // Returns silently only when both permissions are missing, mirroring Init.
            if (!userState.Principal.HasColibriPermission(Permission.RecipeCalculationFromTemplateAllowed)
                && !userState.Principal.HasColibriPermission(Permission.JobCreateFromTemplate))
            {
                return;
            }

            try
            {
                // With as, TaskArguments that are not a TaskArgumentContainer give null, and
                // reading ParentController then throws NullReferenceException, handled by the
                // catch below.
                var tarArgs = args.TaskArguments as TaskArgumentContainer;
                // A parent controller of another type becomes null here, and that null is what the
                // form receives.
                var controller = tarArgs.ParentController as MainController;

                // The controller is assigned in the initializer, so the form has it before Show
                // runs.
                var form = new UI.EditMenuShortcutsForm() { MainController = controller };
                form.Show();
            }
            catch (Exception exception)
            {
                MessageBoxHelper.Instance.FatalError(exception);
            }
        }

    }
}
