/*
 * Starts a new QC job from the default job template for users who hold JobCreateFromDefault. Init
 * sets IsVisible from that permission and logs it. Execute checks the permission again, calls
 * CreateJobFromTemplate on the default template, creates the QC main form, binds the result to the
 * form as its BO, and shows it. A failure anywhere in this chain is reported through
 * MessageBoxHelper.FatalError.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using Selratia.Factory;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    public class QCLightCommand : AbstractCommand
    {
        #region Constructors

        public QCLightCommand(State state, string key) : base(state, key) { }

        #endregion

        #region Private Members

        /// <summary>
        /// Shared static logger that may be null. Every use goes through ?. so a missing logger
        /// never stops Init.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
        
        #endregion

        #region Public Methods
        [TaskMethod(TaskTypes.ExecuteAction, "QCLightCommand.Execute")]
        public override void Init()
        {
            IsVisible = ObjectFactory.Create<IUserState>().Principal
                                     .HasColibriPermission(Permission.JobCreateFromDefault);
            Log?.Debug("QCLightCommand.IsVisible = " + IsVisible);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobCreateFromDefault))
                return;

            try
            {
                // The form is bound to the result of CreateJobFromTemplate, not to the default
                // template itself. QcSettingsCommand binds the template directly instead.
                var job = ColibriBusinessObjectFactory.GetDefaultJobTemplate().CreateJobFromTemplate();
                var form = SelratiaInstanceFactory.CreateInstanceQCMainForm();
                // The cast throws InvalidCastException if the created job does not implement IBO.
                // That exception lands in the catch below.
                form.BO = (IBO) job;

                // Set only when requested. With false, the form keeps whatever taskbar setting the
                // factory gave it.
                if(showInTaskbar)
                    form.ShowInTaskbar = true;
               
                form.MyShow();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }

        #endregion
    }
}
