/*
 * Opens the batch calculator form for users holding BatchRecipeAllowed. Init sets menu visibility
 * from that permission. The TaskArgumentsHolder overload rechecks it, initializes the form with
 * the task arguments and shows it modelessly, reporting any failure through a fatal error box.
 */
using System;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BatchCalculator;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;


namespace Selratia.Client.MenuCommands
{
	public class BatchRecipeCalculationCommand : AbstractCommand
	{
		private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

		public BatchRecipeCalculationCommand(State state, string key) : base(state, key)
		{
		}

		public override void Init()
		{
			IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BatchRecipeAllowed);

			Log?.Debug("BatchRecipeCalculationCommand.IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{
		}

		public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
		{
			// Init only controls visibility, so a direct call is filtered here; without the
			// permission the call does nothing.
			if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BatchRecipeAllowed))
				return;

			try
			{
				BatchCalculatorForm frm = new BatchCalculatorForm();
				// Initialize runs before Show so the form has its arguments when it first appears;
				// the second argument is passed as null.
				frm.Initialize(args, null);
				// Only a true flag is assigned; false keeps the form's own ShowInTaskbar setting.
				if (showInTaskbar) frm.ShowInTaskbar = showInTaskbar;
				frm.Show();
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}
	}
}
