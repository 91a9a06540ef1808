/*
 * Menu command that opens the iMatch import window for users holding ImatchImportAllowed. Init
 * derives visibility from the permission and logs it through DebugFormat. The TaskArgumentsHolder
 * overload of Execute re-checks the permission and shows a new iMatchImportForm without blocking.
 * Any exception is reported in the fatal-error message box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.DataImport.iMatchConverter;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using System;
using System.ComponentModel;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// Launches iMatchImportForm
	/// </summary>
	public class IMatchImportCommand : AbstractCommand
	{
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public IMatchImportCommand(State state, string key) : base(state, key)          
		{}

		public override void Init()
        {
            this.IsVisible = this.HasImatchImportPermission();
            Log?.DebugFormat("IMatchImportCommand.IsVisible = {0}", this.IsVisible);
        }

		/// <summary>
		/// Framework entry point left empty; invoking the command through it opens nothing.
		/// </summary>
		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{}

		public void Execute(TaskArgumentsHolder args)
        {
            // Without the permission at call time it returns quietly, and args stays unread.
            if (!this.HasImatchImportPermission()) { return ; }

            try
			{
                iMatchImportForm iMatchImportForm = new iMatchImportForm();
                iMatchImportForm.Show();
            }
			catch (Exception e)
			{
				MessageBoxHelper.Instance.FatalError(e);
			}
		}

        /// <summary>
        /// Resolves IUserState through the ServiceLocator on every call instead of caching the
        /// answer.
        /// </summary>
        private bool HasImatchImportPermission()
        {
            return ServiceLocator
                .ObjectFactory
                .Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.ImatchImportAllowed);
        }
    }
}
