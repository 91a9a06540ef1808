/*
 * Opens QTXImportForm for users who hold QtxImportAllowed. Init sets IsVisible from the permission
 * and logs it. The TaskArgumentsHolder overload checks the permission again, constructs the form
 * directly, puts it in the taskbar if asked, and shows it modelessly. Errors during construction
 * or display are shown through MessageBoxHelper.FatalError.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.DataImport.QTXConverter;
using Selratia.Permissions;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    public class QTXImportCommand : AbstractCommand
    {
        #region Constructors

        public QTXImportCommand(State state, string key) : base(state, key) { }

        #endregion

        #region Private Members

        /// <summary>
        /// Static and shared by all instances. It may be null, which is why every use goes through
        /// ?.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
        
        #endregion

        #region Public Methods

        [TaskMethod(TaskTypes.ExecuteAction, "QTXImportCommand.Execute")]
        public override void Init()
        {
            IsVisible = ObjectFactory.Create<IUserState>().Principal
                                     .HasColibriPermission(Permission.QtxImportAllowed);
            Log?.Debug("QTXImportCommand.IsVisible = " + IsVisible);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            // This second check guards direct calls. A caller without the right sees nothing
            // happen.
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.QtxImportAllowed))
                return;

            try
            {
                var form = new QTXImportForm();

                // Only ever set to true here. With false, the form keeps its own default.
                if (showInTaskbar)
                    form.ShowInTaskbar = true;

                form.Show();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
        #endregion
    }
}
