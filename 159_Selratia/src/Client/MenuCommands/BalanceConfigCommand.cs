/*
 * Opens the balance configuration form as a modal dialog for users holding the UseBalances
 * permission. Init derives menu visibility from that permission. Within this class, only the
 * TaskArgumentsHolder overload opens the form, and it checks the permission again first.
 */
using System;
using System.ComponentModel;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;

using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Balances.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
	public class BalanceConfigCommand : AbstractCommand
	{
		private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

		public BalanceConfigCommand(State state, string key) : base(state, key)
		{
		}

		public override void Init()
		{
			IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.UseBalances);

			Log?.Debug("BalanceConfigCommand.IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{
		}

		public void Execute(TaskArgumentsHolder args)
		{

			// Visibility set in Init does not stop a direct call, so the permission is checked
			// again; without it the method returns silently.
			if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.UseBalances)) return;

			try
			{
				BalanceConfigurationForm cf = new BalanceConfigurationForm();
				cf.ShowDialog();

				// ShowDialog has returned by this point, and a form shown modally is not disposed
				// when it closes, so it is disposed explicitly.
				cf.Dispose();
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}
	}
}
