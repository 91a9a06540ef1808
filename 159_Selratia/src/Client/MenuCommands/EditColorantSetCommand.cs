/*
 * Offers a menu command, visible only with the colorant-set admin permission, that starts the data
 * administration UIP task by name and passes on the caller's task arguments. Execute checks the
 * permission again, and any failure to start the task goes to the fatal-error message box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
	public class EditColorantSetCommand : AbstractCommand
	{
		public EditColorantSetCommand(State state, string key) : base(state, key)
		{

		}

		public override void Init()
		{
			// Visibility depends only on the colorant-set admin permission. The result is logged
			// when a logger exists.
			IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminColorantsetAllowed);
            Log?.Debug(nameof(EditColorantSetCommand) + @".IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{

		}

		public void Execute(TaskArgumentsHolder args)
		{
			// A direct call without the permission returns silently and starts no task.
			if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminColorantsetAllowed))
			{
				return;
			}
			try
			{
				// The task is started by its string name. The caller's arguments are handed over
				// unchanged.
				UIPManager.StartUserControlsTask(@"ColibriDataAdministrationTask", Guid.Empty, args);
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}
		readonly static IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
	}
}
