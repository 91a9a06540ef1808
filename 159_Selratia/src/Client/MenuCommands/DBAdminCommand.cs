/*
 * Adds a menu command that opens the database administration window for users holding the
 * admin-database permission. Init sets visibility from that permission. The typed Execute
 * re-checks the permission before creating the form, and errors while opening are routed to the
 * fatal error message box.
 */
using System;
using System.Windows.Forms;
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
using IColibriLogger = Selratia.Framework.Interfaces.IColibriLogger;

namespace Selratia.Client.MenuCommands
{
    public class DBAdminCommand : AbstractCommand
    {
        /// <summary>
        /// Null when the object factory is unavailable at type initialization, which is why the log
        /// calls use the null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public DBAdminCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminDbAllowed);
            Log?.Debug($"DBAdminCommand.IsVisible = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, System.ComponentModel.BackgroundWorker worker)
        {
        }

        /// <summary>
        /// showInTaskbar defaults to false; in that case the form's own ShowInTaskbar setting is
        /// left unchanged.
        /// </summary>
        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminDbAllowed)) return;

            try
            {
                var f = new DatabaseAdministrationForm();
                if (showInTaskbar)
                {
                    f.ShowInTaskbar = true;
                }
                // Show opens the window modelessly and returns at once; the command keeps no
                // reference to the form.
                f.Show();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
    }
}
