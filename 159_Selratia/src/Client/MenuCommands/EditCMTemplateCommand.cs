/*
 * Offers a menu command, visible only with the CM-template admin permission, that starts a UIP
 * user-controls task by name with the caller's task arguments. Execute checks the permission again
 * and reports any failure to start the task through the fatal-error message box.
 */
using Selratia.Auth.Infrastructure.Extensions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System;
using System.ComponentModel;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Client.MenuCommands
{
	public class EditCMTemplateCommand : AbstractCommand
	{
		public EditCMTemplateCommand(State state, string key) : base(state, key)
		{

		}

		public override void Init()
		{
			// Visibility depends only on the admin permission. The result is logged when a logger
			// is available.
			IsVisible = ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminCmTemplateAllowed);
            Log?.Debug(nameof(EditCMTemplateCommand) + @".IsVisible = " + IsVisible);
		}

		public override void Execute(ControllerBase controller, BackgroundWorker worker)
		{

		}

		public void Execute(TaskArgumentsHolder args)
		{
			// A direct call without the permission returns silently, and the task is not started.
			if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminCmTemplateAllowed))
			{
				return;
			}
			try
			{
				// A new sequential Guid is created on every call, so each launch is started under
				// its own task id.
				UIPManager.StartUserControlsTask(@"ColibriRecipeCalculationTask", SequentialGuidCreator.NewGuid(), args);
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
		}
		readonly static IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();
	}
}
