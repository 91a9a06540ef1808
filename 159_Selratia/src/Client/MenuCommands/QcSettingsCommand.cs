/*
 * Lets users who hold EditDefaultQcTemplateAllowed edit the default QC job template. Init sets
 * IsVisible from that permission and logs it. Execute checks the permission again, fetches the
 * default job template, binds that template object to a new QC main form, and shows it.
 * QCLightCommand differs: it binds a job created from the template, whereas here the form works on
 * the template itself. Errors are reported through MessageBoxHelper.FatalError.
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
    public class QcSettingsCommand : AbstractCommand
    {
        #region Constructors

        public QcSettingsCommand(State state, string key) : base(state, key) { }

        #endregion

        #region Private Members

        /// <summary>
        /// Static logger shared across instances. It is null when ObjectFactory is unavailable, and
        /// the ?. calls handle that case.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
        
        #endregion

        #region Public Methods

        [TaskMethod(TaskTypes.ExecuteAction, "QcSettingsCommand.Execute")]
        public override void Init()
        {
            IsVisible = ObjectFactory.Create<IUserState>().Principal
                                     .HasColibriPermission(Permission.EditDefaultQcTemplateAllowed);
            Log?.Debug("QcSettingsCommand.IsVisible = " + IsVisible);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditDefaultQcTemplateAllowed))
                return;

            try
            {
                // There is no CreateJobFromTemplate call, so the form receives exactly what
                // GetDefaultJobTemplate returns.
                var job = ColibriBusinessObjectFactory.GetDefaultJobTemplate();
                var form = SelratiaInstanceFactory.CreateInstanceQCMainForm();
                // The cast throws if the template does not implement IBO, and the catch below
                // reports it.
                form.BO = (IBO) job;

                if (showInTaskbar)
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
