/*
 * Opens SpectraMagicNXImportForm for users who hold SpectramagicnxImportAllowed. Init sets
 * IsVisible from that permission and logs it. The overload that takes a TaskArgumentsHolder and an
 * IMainController checks the permission again, passes the controller into a new form, and shows it
 * modelessly. Exceptions from construction or display are shown through
 * MessageBoxHelper.FatalError.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.DataImport.SpectraMagicNX;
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
    public class SpectraMagicNXImportCommand : AbstractCommand
    {
        #region Constructors

        public SpectraMagicNXImportCommand(State state, string key) : base(state, key) { }
        
        #endregion

        #region Private Members

        /// <summary>
        /// Shared static logger. The ?. calls keep Init working when it is null.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
        
        #endregion

        #region Public Methods

        [TaskMethod(TaskTypes.ExecuteAction, "SpectraMagicNXImportCommand.Execute")]
        public override void Init()
        {
            IsVisible = ObjectFactory.Create<IUserState>().Principal
                                     .HasColibriPermission(Permission.SpectramagicnxImportAllowed);
            Log?.Debug("SpectraMagicNXImportCommand.IsVisible = " + IsVisible);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        /// <summary>
        /// The caller supplies the main controller directly as a parameter. args is not read.
        /// </summary>
        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(TaskArgumentsHolder args, IMainController controller)
        {
            if(!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SpectramagicnxImportAllowed))
                return;

            try
            {
                // The controller is handed to the form as it is, so a null controller reaches the
                // form unchanged.
                var form = new SpectraMagicNXImportForm(controller);
                // The form is modeless, so Execute returns immediately. This overload has no
                // taskbar option.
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
