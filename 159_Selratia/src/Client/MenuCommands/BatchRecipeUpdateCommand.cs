/*
 * Opens the batch update form for users holding BatchUpdateAllowed. Init sets visibility from the
 * permission. The TaskArgumentsHolder overload rechecks it, initializes the form with the
 * arguments and shows it modelessly. Any exception is caught and shown through MessageBoxHelper.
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
	public class BatchRecipeUpdateCommand : AbstractCommand
	{
		private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

		public BatchRecipeUpdateCommand(State state, string key) : base(state, key)
		{
		}

		public override void Init()
		{
			IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BatchUpdateAllowed);

			Log?.Debug("BatchRecipeUpdateCommand.IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{
		}

		public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
		{
			// Rechecked because Init only controls menu visibility; without the permission the
			// call is a silent no-op.
			if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BatchUpdateAllowed))
				return;

			try
			{
				BatchUpdateForm frm = new BatchUpdateForm();
				frm.Initialize(args, null);
				// False is never written, so the form keeps its own setting unless the caller asks
				// for a taskbar entry.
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
