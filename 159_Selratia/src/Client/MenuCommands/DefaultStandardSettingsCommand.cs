/*
 * Adds a menu command for editing the default standard. It loads the default standard from the
 * business object factory, wraps it in StandardData and shows it in a modeless StandardDefForm.
 * Both visibility and execution depend on the edit-default-standard permission, checked in Init
 * and again at the start of Execute. Failures while loading or showing are reported through the
 * fatal error box.
 */
using System;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.EditSample;
using Selratia.EditSample.Model;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using IColibriLogger = Selratia.Framework.Interfaces.IColibriLogger;

namespace Selratia.Client.MenuCommands
{
    public class DefaultStandardSettingsCommand : AbstractCommand
    {
        /// <summary>
        /// Null when the object factory is unavailable at type initialization; the log call below
        /// is then skipped.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public DefaultStandardSettingsCommand(State state, string key) : base(state, key)
        {
        }

        public override void Init()
        {
            IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditDefaultStandardAllowed);
            Log?.Debug($"DefaultStandardSettingsCommand.IsVisible = {IsVisible}");
        }

        public override void Execute(ControllerBase controller, System.ComponentModel.BackgroundWorker worker)
        {
        }

        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditDefaultStandardAllowed)) return;

            try
            {
                // This call sits inside the try block, so an exception while fetching the default
                // standard is caught and reported the same way as a form error.
                IStandard standard = ColibriBusinessObjectFactory.GetDefaultStandard();
                StandardDefForm f = new StandardDefForm();
                // The form receives the standard wrapped in StandardData, and it is assigned
                // before the window is shown.
                f.StandardData = new StandardData(standard);
                if (showInTaskbar)
                {
                    f.ShowInTaskbar = true;
                }
                // Modeless: Execute returns while the form stays open.
                f.Show();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
    }
}
