/*
 * Adds a menu command that opens the database creation dialog. The command is shown only to users
 * with the create-database permission, and only while no connection string value is set. Init
 * computes visibility once. The typed Execute overload re-checks the permission when it runs
 * rather than relying on the state Init left behind.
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
using Selratia.DataLayer;

namespace Selratia.Client.MenuCommands
{
    public class CreateDatabaseCommand : AbstractCommand
    {
        /// <summary>
        /// Resolved once, when the class is first used. If the object factory is null at that
        /// point, Log stays null and every log call is skipped through the null-conditional
        /// operator.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public CreateDatabaseCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CreateDbAllowed);

            // The &= narrows visibility: a permitted user still sees nothing once
            // ConnectionString.Instance.Value holds any non-null value.
            IsVisible &= ConnectionString.Instance.Value is null;
            Log?.Debug($"CreateDatabaseCommand.IsVisible = {IsVisible}");
        }

        /// <summary>
        /// Does nothing; the work is done in the overload below.
        /// </summary>
        public override void Execute(ControllerBase controller, System.ComponentModel.BackgroundWorker worker)
        {
        }

        public void Execute(MainController maincontroller, TaskArgumentsHolder args)
        {
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.CreateDbAllowed)) return;

            try
            {
                // The main controller is handed to the form as its TaskController.
                CreateDatabaseForm f = new CreateDatabaseForm
                {
                    TaskController = maincontroller
                };
                // ShowDialog blocks until the dialog closes, so Dispose runs only after the user
                // has finished with it.
                f.ShowDialog();
                f.Dispose();
            }
            catch (Exception ex)
            {
                // Any exception from creating or showing the form is reported through the fatal
                // error box instead of leaving this method.
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
    }
}
