using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Client.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;


namespace Selratia.Client.MenuCommands
{
    /// <summary>
    /// Menu command that opens user administration for users holding the admin user permission.
    /// </summary>
    public class UserAdminCommand : AbstractCommand
    {
        public override void Init()
        {
            this.IsVisible = this.HasAdminUserPermission();
            Log?.Debug($"UserAdminCommand.IsVisible = {this.IsVisible}");
        }


        public UserAdminCommand(State state, string key)
            : base(state, key)
        { }

        /// <summary>
        /// Intentionally empty; the form is opened through the overload taking task arguments.
        /// </summary>
        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        { }

        /// <summary>
        /// When showInTaskbar is true the form also gets a taskbar button; otherwise the form's own
        /// default applies.
        /// </summary>
        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            if (!this.HasAdminUserPermission()) { return ; }

            try
            {
                // Throws InvalidCastException if TaskArguments is not a TaskArgumentContainer; the
                // catch below reports it.
                TaskArgumentContainer container = (TaskArgumentContainer)args.TaskArguments;
                // The 'as' cast yields null instead of throwing when the parent controller is not
                // a MainController.
                UserAdministrationForm userAdministrationForm = new UserAdministrationForm(container.ParentController as MainController);
                if (showInTaskbar) { userAdministrationForm.ShowInTaskbar = true; }

                userAdministrationForm.Show();
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }

        private bool HasAdminUserPermission()
        {
            return ServiceLocator
                .ObjectFactory
                .Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.AdminUserAllowed);
        }

        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    }
}
