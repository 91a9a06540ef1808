/*
 * Opens the QC report main form for users who hold WriteQcResultAllowed. Init sets IsVisible from
 * that permission and logs the value. Execute checks the permission again, creates the form
 * through SelratiaInstanceFactory, and shows it modelessly. This command takes no showInTaskbar
 * flag, so the form keeps the taskbar setting the factory created it with. Errors go to
 * MessageBoxHelper.FatalError.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using Selratia.Factory;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    public class QCReportCommand : AbstractCommand
    {
        #region Constructors

        public QCReportCommand(State state, string key) : base(state, key) { }

        #endregion

        #region Private Members

        private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
        
        #endregion

        #region Public Methods

        [TaskMethod(TaskTypes.ExecuteAction, "QCReportCommand.Execute")]
        public override void Init()
        {
            IsVisible = ObjectFactory.Create<IUserState>().Principal
                                     .HasColibriPermission(Permission.WriteQcResultAllowed);
            Log?.DebugFormat("QCReportCommand.IsVisible = {0}", IsVisible);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        /// <summary>
        /// args is not read. The method depends only on the current principal's permission.
        /// </summary>
        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(TaskArgumentsHolder args)
        {
            // Checked again so that a call which bypasses the hidden menu item still does nothing
            // for a user without the right.
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.WriteQcResultAllowed))
                return;

            try
            {
                var qcReportMainForm = SelratiaInstanceFactory.CreateInstanceQCReportMainForm();
                // Show is modeless, so only failures during creation or display reach the catch
                // below.
                qcReportMainForm.Show();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
        
        #endregion
    }
}
