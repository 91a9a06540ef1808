/*
 * Menu command that opens the Ifrx recipe import window for holders of IfrxImportAllowed. Init
 * sets visibility from that permission and logs it. Execute with a TaskArgumentsHolder checks the
 * permission again, then creates and shows an IfrxRecipeImportForm without blocking. Any exception
 * is routed to the fatal-error message box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.ImportExportUI;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using System;
using System.ComponentModel;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// Launches IfrxRecipeImportForm
	/// </summary>
	public class IfrxRecipeImportCommand : AbstractCommand
	{
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public IfrxRecipeImportCommand(State state, string key) : base(state, key)          
		{}

		public override void Init()
		{
			this.IsVisible = this.HasIfrxImportPermission();
            Log?.Debug($"IfrxRecipeImportCommand.IsVisible = {this.IsVisible}");
        }

		/// <summary>
		/// Does nothing; only the TaskArgumentsHolder overload opens the form.
		/// </summary>
		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{}

		public void Execute(TaskArgumentsHolder args)
        {
            // Returns without a message when the permission is missing at call time, so an item
            // that is hidden but still invoked opens nothing.
            if (!this.HasIfrxImportPermission()) { return ; }

            try
			{
                IfrxRecipeImportForm ifrxImportForm = new IfrxRecipeImportForm();
                ifrxImportForm.Show();
            }
			catch (Exception e)
			{
				MessageBoxHelper.Instance.FatalError(e);
			}
		}

        private bool HasIfrxImportPermission()
        {
            return ServiceLocator
                .ObjectFactory
                .Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.IfrxImportAllowed);
        }
    }
}
