/*
 * Menu command that opens the import/export window built by an IImportExportFormFactory resolved
 * from the ServiceLocator. Init shows the item only with the IfsxImportAllowed permission and
 * writes no log line. The framework Execute and the bool overload share one path: the factory
 * creates the form, the taskbar flag is optionally set, and the form is shown without blocking.
 * Exceptions are sent to the fatal-error message box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Domain.WinForms.Windows.Interfaces.Ui;
using Selratia.Framework;
using Selratia.ImportExportUI;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Client.MenuCommands
{
    public  class ImportExportCommand : AbstractCommand
    {        
        #region constructor

        /// <summary>
        /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
        /// no state change events.
        /// </summary>
        public ImportExportCommand() : this(null, null)
        {
        }

        public ImportExportCommand(State state, string key)
            : base(state, key)          
        { }        

        #endregion
        
        #region methods
        public override void Init()
        {
            this.IsVisible = this.HasIfsxImportPermission();
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        {
            // The framework entry point opens the form with the taskbar flag left unset.
            Execute(false);
        }

        /// <summary>
        /// No permission check runs here; the only one in this class is in Init.
        /// </summary>
        public void Execute(bool showInTaskbar = false)
        {
            try
            {
                Form form = ServiceLocator.ObjectFactory.Create<IImportExportFormFactory>().CreateForm();
                if (showInTaskbar) form.ShowInTaskbar = true;
                form.Show();
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }

        private bool HasIfsxImportPermission()
        {
            return ServiceLocator
                .ObjectFactory
                .Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.IfsxImportAllowed);
        }
        #endregion
        
    }
}
