/*
 * Menu command that opens the Largo standard import window for users holding LmImportAllowed. Init
 * sets visibility from that permission and logs it. The TaskArgumentsHolder overload of Execute
 * re-checks it and shows a new LargoStandardImportForm without blocking. Any exception is caught
 * and shown in the fatal-error message box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.DataImport.LargoMatchConverter;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using System;
using System.ComponentModel;

namespace Selratia.Client.MenuCommands
{
	/// <summary>
	/// Launches LargoStandardImportForm
	/// </summary>
	public class LargoStandardImportCommand : AbstractCommand
	{
        /// <summary>
        /// Null when ObjectFactory is null at type initialization; the Log?. call then skips the
        /// debug line.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        public LargoStandardImportCommand(State state, string key) : base(state, key)          
		{}

		public override void Init()
		{
			this.IsVisible = this.HasLmImportPermission();
            Log?.Debug($"LargoStandardImportCommand.IsVisible = {this.IsVisible}");
        }

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{}

        public void Execute(TaskArgumentsHolder args)
        {
            // args is never read; a caller lacking the permission gets no form and no message.
            if (!this.HasLmImportPermission()) { return ; }

            try
			{
                LargoStandardImportForm largoImportForm = new LargoStandardImportForm();
                largoImportForm.Show();
            }
			catch (Exception e)
			{
				MessageBoxHelper.Instance.FatalError(e);
			}
		}

        private bool HasLmImportPermission()
        {
            return ServiceLocator
                .ObjectFactory
                .Create<IUserState>()
                .Principal
                .HasColibriPermission(Permission.LmImportAllowed);
        }
    }
}
