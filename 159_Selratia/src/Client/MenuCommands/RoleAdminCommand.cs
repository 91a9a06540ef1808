/*
 * Opens RoleAdministrationForm for users who hold AdminRoleAllowed. Init sets IsVisible from that
 * permission and logs it under the GroupRoleCommand name. Execute checks the permission again,
 * reads the parent controller from the task arguments, passes it to the form, and shows the form
 * modelessly. Errors, including a failed cast of the task arguments, go to
 * MessageBoxHelper.FatalError.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Client.UI;
using Selratia.Framework;
using Selratia.Permissions;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    public class RoleAdminCommand : AbstractCommand
    {
        #region Contructors

        public RoleAdminCommand(State state, string key) : base(state, key) { }

        #endregion

        #region Private Members

        /// <summary>
        /// Shared static logger. The ?. calls tolerate a null ObjectFactory or logger.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
        
        #endregion

        #region Public Methods
        
        [TaskMethod(TaskTypes.ExecuteAction, "GroupRoleCommand.Execute")]
        public override void Init()
        {
            IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminRoleAllowed);
            Log?.Debug("GroupRoleCommand.IsVisible = " + IsVisible);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            // Checked again on execution, so a direct call without the right returns silently.
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminRoleAllowed))
                return;

            try
            {
                // This is a hard cast, so args.TaskArguments must be a TaskArgumentContainer. Any
                // other type raises InvalidCastException, and a null args raises
                // NullReferenceException. The catch reports both.
                var taskContainer = (TaskArgumentContainer) args.TaskArguments;
                
                // The as-cast yields null when ParentController is not a MainController, so the
                // form then receives null instead of an exception being thrown.
                var adminRolesForm = new RoleAdministrationForm(taskContainer.ParentController as MainController);


                if (showInTaskbar)
                    adminRolesForm.ShowInTaskbar = true;
                
                adminRolesForm.Show();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
        
        #endregion
    }
}
