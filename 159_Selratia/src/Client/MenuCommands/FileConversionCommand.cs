/*
 * Menu command that opens the file conversion window for users holding the FileconversionAllowed
 * permission. Init shows or hides the item from that permission and logs the result. The
 * TaskArgumentsHolder overload of Execute checks the permission again and then opens a new
 * FileConversionForm without blocking. Any exception while creating or showing the form goes to
 * the fatal-error message box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.DataImport.FileConversionUI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;


namespace Selratia.Client.MenuCommands
{
    public class FileConversionCommand : AbstractCommand
    {
        public override void Init()
        {
            this.IsVisible = this.HasFileconversionPermission();
            Log?.Debug($"FileConversionCommand.IsVisible = {this.IsVisible}");
        }

        public FileConversionCommand(State state, string key)
            : base(state, key)
        { }

        /// <summary>
        /// The framework entry point does nothing here; the form is opened only by the
        /// TaskArgumentsHolder overload.
        /// </summary>
        public override void Execute(ControllerBase controller, BackgroundWorker worker)
        { }

        public void Execute(TaskArgumentsHolder args)
        {
            // Returns silently, with no message, when the permission is absent at call time; args
            // is not read.
            if (!this.HasFileconversionPermission()) { return ; }

            try
            {
                FileConversionForm form = new FileConversionForm();
                form.Show();
            }
            catch (Exception e)
            {
                MessageBoxHelper.Instance.FatalError(e);
            }
        }

        private bool HasFileconversionPermission()
        {
            return ServiceLocator
                .ObjectFactory
                .Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.FileconversionAllowed);
        }

        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<Selratia.Framework.Interfaces.IColibriLogger>();


    }
}
