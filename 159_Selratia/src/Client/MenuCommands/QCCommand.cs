/*
 * Opens the main QC form for users who hold JobCreateFromTemplate. Init derives IsVisible from
 * that permission and logs the value. The TaskArgumentsHolder overload checks the permission
 * again, creates the form through SelratiaInstanceFactory, and shows it while a
 * TemplateSelectionContext is open. Exceptions from creating or showing the form are reported
 * through MessageBoxHelper.FatalError.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using Selratia.Factory;
using Selratia.Framework;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    public class QCCommand : AbstractCommand
    {
        #region Constructors
        
        public QCCommand(State state, string key) : base(state, key) { }

        #endregion

        #region Private Members

        /// <summary>
        /// Static logger shared by all instances. The null-conditional operators here and at the
        /// log call let the class load and run with no logger when ObjectFactory or the created
        /// logger is null.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
        
        #endregion

        #region Public Methods

        [TaskMethod(TaskTypes.ExecuteAction, "QCCommand.Execute")]
        public override void Init()
        {
            IsVisible = ObjectFactory.Create<IUserState>().Principal
                                     .HasColibriPermission(Permission.JobCreateFromTemplate);
            Log?.DebugFormat("QCCommand.IsVisible = {0}", IsVisible);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        /// <summary>
        /// args is not read here. The form is chosen only by the permission check and the factory.
        /// </summary>
        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.JobCreateFromTemplate))
                return;

            try
            {
                var form = SelratiaInstanceFactory.CreateInstanceQCMainForm();

                if (showInTaskbar)
                    form.ShowInTaskbar = true;

                // The using block disposes the TemplateSelectionContext as soon as MyShow returns,
                // so the context covers only what runs during that call.
                using (new TemplateSelectionContext())
                {
                    form.MyShow();
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }

        #endregion
    }
}
