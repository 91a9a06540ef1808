/*
 * Menu command that opens the Largo recipe import window for holders of LmImportAllowed. Init sets
 * and logs visibility from that permission. The TaskArgumentsHolder overload of Execute re-checks
 * it, verifies the type of the task arguments and then shows a new LargoRecipeImportForm without
 * blocking. Exceptions go to the fatal-error message box.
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
	/// Launches LargoRecipeImportForm
	/// </summary>
	public class LargoRecipeImportCommand : AbstractCommand
	{
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        public LargoRecipeImportCommand(State state, string key) : base(state, key)          
		{}

		public override void Init()
        {
            this.IsVisible = this.HasLmImportPermission();
            Log?.Debug($"LargoRecipeImportCommand.IsVisible = {this.IsVisible}");
        }

        public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{}

		public void Execute(TaskArgumentsHolder args)
		{
            if (!this.HasLmImportPermission()) { return; }
            try
            {
                // The cast result is discarded. Its only effect is that a
                // non-TaskArgumentContainer argument throws InvalidCastException, and a null args
                // throws NullReferenceException, before the form is created; either ends in the
                // fatal-error box.
                _ = (TaskArgumentContainer)args.TaskArguments;
                LargoRecipeImportForm largoImportForm = new LargoRecipeImportForm();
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
